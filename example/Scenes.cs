// The scenes of the game, built in code as the scene files would hold them (engine scenes are not
// written; art, sounds, fonts and GUI styles are blank placeholders named after what they stand for).
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.scenes[0] = SplashScene;
		Host.scenes[1] = MenuScene;
		for (int i = 2; i <= 14; i++) { int n = i; Host.scenes[i] = () => LevelScene(n); }
	}

	// Adds a component of type T to g (the engine's AddComponent, typed). Its Awake has run; its Start
	// runs in the next frame, so fields set right after this are in place for Start.
	public static T Add<T>(GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }

	// A new object named name, under parent (if any), at a local position.
	static GameObject Obj(string name, Transform parent, Vector3 pos)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = pos;
		return g;
	}

	// A prefab: an inactive object, as an asset is; Spawner makes active copies of it.
	static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	// Blank placeholders for art and sound.
	static Texture Tex(string name) { return new Texture { name = name }; }
	static Texture[] Texs(string name, int n) { Texture[] t = new Texture[n]; for (int i = 0; i < n; i++) t[i] = Tex(name + i); return t; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Font Fnt(string name) { return new Font { name = name }; }

	// The main camera.
	static GameObject MainCamera(Vector3 pos, Vector3 lookAt)
	{
		GameObject cam = Obj("Main Camera", null, pos);
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		cam.transform.LookAt(lookAt);
		return cam;
	}

	// 0: the splash screen.
	static void SplashScene()
	{
		Add<Splash>(new GameObject("Splash"));
	}

	// ---- 1: the main menu ----------------------------------------------------------------------------
	// A 3D menu button: a buttonControl on an object whose collider has its name; a tap presses it in
	// (0.1 away from the camera) and the press sends action to target. hide: where it slides when hidden.
	static buttonControl Btn(string name, Transform parent, Vector3 pos, float size, Vector3 hide, TapController tap, GameObject target, string action)
	{
		GameObject g = Obj(name, parent, pos);
		g.transform.localScale = Vector3.one * size;
		Add<Collider>(g);
		Add<Renderer>(g);
		buttonControl b = Add<buttonControl>(g);
		b.isChild = parent != null;
		b.DeplasareApasat = new Vector3(0, 0, 0.1f);
		b.DeplasareHide = hide;
		b.tapCtrl = tap;
		b.pressSignals.RegisterReceiver(target, action, 0, null);
		return b;
	}

	// A moving part without a tap (piston, panel): slides by hide when hidden.
	static labelControl Panel(string name, Vector3 pos, Vector3 hide)
	{
		labelControl l = Add<labelControl>(Obj(name, null, pos));
		l.DeplasareApasat = Vector3.zero;
		l.DeplasareHide = hide;
		return l;
	}

	static menuWheel Wheel(string name, Vector3 pos) { return Add<menuWheel>(Obj(name, null, pos)); }

	// The shop (the LAB) on the player object, with the slots, prices and free-gold rows it draws.
	static shop ShopOn(GameObject player)
	{
		shop s = Art(Add<shop>(player));
		s.posSlotMare0 = new Rect(100, 50, 150, 150);
		s.posSlotMare1 = new Rect(300, 50, 150, 150);
		s.posTitluGadgets = Rects(5, 100, 205, 200, 0, 150, 25);
		s.posposButBuyGadgets = Rects(5, 110, 290, 200, 0, 120, 40);
		s.posTexteFreeGB = Rects(5, 100, 40, 0, 50, 280, 40);
		s.posButFreeGB = Rects(7, 390, 40, 0, 50, 90, 40);
		s.levelIcons = Texs("nivelGadget", 5);
		s.iconPaintJobs = Texs("iconVopsea", 2);
		s.paintJobs = Texs("vopsea", 2);
		s.textPaintJobs = new[] { "S_SHOP_PAINT_TEXT_0", "S_SHOP_PAINT_TEXT_1" };
		return s;
	}

	static fadeinParams Fade(string name, float speed) { return new fadeinParams { fStyleName = name, texture = Tex(name), minAlpha = 0, maxAlpha = 1, speed = speed }; }

	// Components are added in the order their Starts must run: the player, the camera, the tap
	// controller, the buttons (each moves to its hidden place), the screens, then the menu controller.
	static void MenuScene()
	{
		GameObject player = Obj("Player", null, new Vector3(0, 0, 50));
		player.tag = "Player";
		Add<AudioSource>(player);
		Add<Renderer>(player);
		ShopOn(player);
		about ab = Art(Add<about>(player));
		ab.sfxTap = Clip("tap");
		ab.textHeaders = new[] { "CREDITS", "THANKS" };
		ab.pos_textHeaders = Rects(2, 10, 0, 0, 34, 400, 30);
		ab.textLabels = new[] { "Design, code, art and sound by the team", "To everyone who plays" };
		ab.pos_textLabels = Rects(2, 10, 70, 0, 34, 400, 30);

		GameObject cam = MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		GameObject fade = Obj("fadein", cam.transform, new Vector3(0, 0, 0.5f));
		Add<Renderer>(fade).material.SetFloat("_Fadein", 1);
		Add<fadein>(fade).styles = new[] { Fade("black", 1), Fade("white", 2), Fade("black", 2) };
		Add<camMenu>(cam);
		TapController tap = Add<TapController>(new GameObject("TapController"));

		GameObject ctrl = new GameObject("MainMenuController"), mainG = new GameObject("mainScreen"), levG = new GameObject("levelsScreen");
		GameObject aboutG = new GameObject("aboutScreen"), helpG = new GameObject("helpScreen");
		Vector3 down = new Vector3(0, -12, 0), back = new Vector3(0, 0, 1);

		// main screen: the buttons in the middle, the share links and the options on two pistons
		labelControl pShare = Panel("pistonShare", new Vector3(7.5f, 0, 0), new Vector3(8, 0, 0));
		labelControl pOpts = Panel("pistonOptions", new Vector3(-7.5f, 0, 0), new Vector3(-8, 0, 0));
		System.Collections.Generic.List<menuControl> mainButs = new System.Collections.Generic.List<menuControl> {
			Btn("butPlay", null, new Vector3(0, 2, 0), 2, down, tap, mainG, "doLevels"),
			Btn("butHelp", null, new Vector3(-2.5f, -1.5f, 0), 1, down, tap, mainG, "doHelp"),
			Btn("butAbout", null, new Vector3(2.5f, -1.5f, 0), 1, down, tap, mainG, "doAbout"),
			Btn("butAudio", null, new Vector3(-2.5f, -4, 0), 1, down, tap, mainG, "doToggleAudio"),
			Btn("butOptions", null, new Vector3(-5, -4, 0), 1, down, tap, mainG, "toggleOptions"),
			Btn("butShare", null, new Vector3(5, -4, 0), 1, down, tap, mainG, "toggleShare") };
		string[] share = { "butFB", "doFB", "butTW", "doTW", "butGoogPlus", "doGoogPlus", "butShareThis", "doShareThis", "butFBPage", "doFBShare", "butShareMenu", "displayShareMenu" };
		for (int i = 0; i < share.Length; i += 2) mainButs.Add(Btn(share[i], pShare.transform, new Vector3(0, 3 - 0.6f * i, 0), 1, back, tap, mainG, share[i + 1]));
		string[] opts = { "butScores", "doScores", "butAwards", "doAwards", "butProfile", "doOptions", "butRate", "doFacebook" };
		for (int i = 0; i < opts.Length; i += 2) mainButs.Add(Btn(opts[i], pOpts.transform, new Vector3(0, 2.4f - 0.6f * i, 0), 1, back, tap, mainG, opts[i + 1]));

		// level select: 3 carousel faces of 4 levels on wheels turning in the screen plane about a hub
		// 10 below (wheel y is the view axis): a turned face is off screen, hidden buttons sit above it.
		// newLevelsScreen.Start shows its buttons[0] at once: the frame, which does not move.
		System.Collections.Generic.List<menuControl> levButs = new System.Collections.Generic.List<menuControl> {
			Panel("levelsFrame", new Vector3(0, 4.5f, 2), Vector3.zero),
			Btn("butBack", null, new Vector3(-6, -4, 0), 1, down, tap, levG, "doBack"),
			Btn("butPrev", null, new Vector3(-6, 0, 0), 1, down, tap, levG, "doButtonPrev"),
			Btn("butNext", null, new Vector3(6, 0, 0), 1, down, tap, levG, "doButtonNext"),
			Btn("butLevelsPlay", null, new Vector3(0, -4, 0), 1, down, tap, levG, "doPlay") };
		menuWheel[] carousel = new menuWheel[3];
		menuControl[] levels = new menuControl[12];
		for (int k = 0; k < 3; k++)
		{
			carousel[k] = Wheel("segmentCarousel" + (k + 1), new Vector3(0, -10, 0));
			carousel[k].transform.rotation = Quaternion.Euler(-90, 0, 0);
			for (int j = 0; j < 4; j++)
			{
				buttonControl b = Btn("butLevel" + (2 + 4 * k + j), carousel[k].transform, new Vector3(j % 2 == 0 ? -1.5f : 1.5f, 0, j < 2 ? 11.5f : 9), 1.5f, new Vector3(0, 0, 12), tap, levG, "levelInfo");
				b.DeplasareApasat = new Vector3(0, -0.1f, 0);
				GameObject stars = Obj("stelute", b.transform, new Vector3(0, -0.4f, -0.1f));
				Add<Renderer>(stars);
				Add<steluteBut>(stars).icons = Texs("stars", 4);
				GameObject icon = Obj("icon", b.transform, new Vector3(0, 0.1f, -0.1f));
				Add<Renderer>(icon);
				Add<levelButTextura>(icon).icons = Texs("levelIcon", 12);
				levButs.Add(levels[4 * k + j] = b);
			}
		}

		// help screen: four pistons, the fourth the extra part that More toggles
		labelControl[] pistons = { Panel("piston1", new Vector3(0, 4, 0), new Vector3(0, 8, 0)), Panel("piston2", new Vector3(-4, 0, 0), new Vector3(-10, 0, 0)),
			Panel("piston3", new Vector3(4, 0, 0), new Vector3(10, 0, 0)), Panel("piston4", new Vector3(0, -2, 0), new Vector3(0, -10, 0)) };
		buttonControl butMore = Btn("butMore", null, new Vector3(5, -4, 0), 1, down, tap, helpG, "toggleMore");

		mainScreen ms = Add<mainScreen>(mainG);
		ms.buttons = mainButs.ToArray();
		ms.sfxStart = Clip("start"); ms.sfxShare = Clip("share"); ms.sfxTap = Clip("tap");
		ms.mmWheel = Wheel("mmWheel", new Vector3(0, 0, 4)); ms.mmChildWheel = Wheel("mmChildWheel", new Vector3(0, 3, 4));
		ms.mmTableWheel = Wheel("mmTableWheel", new Vector3(0, -3, 4)); ms.mmMotorWheel = Wheel("mmMotorWheel", new Vector3(3, 0, 4));
		ms.pistonShare = pShare; ms.pistonOptions = pOpts;
		ms.butOptAudio = GameObject.Find("butAudio").renderer;
		ms.matAudioOn = new Material { name = "audioOn" }; ms.matAudioOff = new Material { name = "audioOff" };

		newLevelsScreen ls = Add<newLevelsScreen>(levG);
		ls.buttons = levButs.ToArray();
		ls.levelButtons = levels;
		ls.segmentCarousel = carousel;
		ls.tapCtrl = tap;
		ls.sfxWoosh = Clip("woosh"); ls.sfxShow = Clip("show"); ls.sfxTap = Clip("tap");
		ls.segment1 = Wheel("segment1", new Vector3(-4, 0, 8)); ls.segment2 = Wheel("segment2", new Vector3(4, 0, 8));
		ls.segment3 = Wheel("segment3", new Vector3(0, 4, 8)); ls.segment4 = Wheel("segment4", new Vector3(0, -4, 8));
		ls.segment5 = Wheel("segment5", new Vector3(0, 0, 6));
		ls.segmentMM_1 = Wheel("segmentMM_1", new Vector3(0, 0, 9)); ls.segmentMM_2 = Wheel("segmentMM_2", new Vector3(0, 0, 9));

		aboutScreen abs = Add<aboutScreen>(aboutG);

		helpScreen hs = Add<helpScreen>(helpG);
		hs.buttons = new menuControl[] { butMore };
		hs.piston1 = pistons[0]; hs.piston2 = pistons[1]; hs.piston3 = pistons[2]; hs.piston4 = pistons[3];
		hs.segment1 = Wheel("helpSegment1", new Vector3(-3, 0, 6)); hs.segment2 = Wheel("helpSegment2", new Vector3(3, 0, 6)); hs.segment3 = Wheel("helpSegment3", new Vector3(0, 0, 6));

		MainMenu menu = Add<MainMenu>(ctrl);
		menu.mainScreen = ms; menu.levelsScreen = ls; menu.aboutScreen = abs;
		ms.menuCtrl = ls.menuCtrl = abs.menuCtrl = hs.menuCtrl = menu;
		Add<playerMesaje>(ctrl);
	}

	// ---- 2-14: the levels (14 is the training level) --------------------------------------------------
	// One plain layout shared by every level: the Player ball at the start, the camera behind it, a
	// checkpoint, gold balls beside the path, the level ball (bilaNivel) before the water it must reach,
	// a fall-off area (restart) at the table's side, at rolling height (nothing falls here). Scene 2 adds
	// the tutorial trigger, 14 the training triggers.
	static void LevelScene(int n)
	{
		float d = 0.2f * (n - 2); // the far part of the layout moves a little from level to level
		GameObject boom = Prefab("explozie");
		Add<ParticleSystem>(boom);
		Add<AudioSource>(boom);

		GameObject player = Obj("Player", null, new Vector3(0, 0.5f, 0));
		player.tag = "Player";

		// the main camera: its fade child first, camFollow starts the fade from it
		GameObject cam = MainCamera(new Vector3(0, 4.5f, -6), player.transform.position);
		Add<AudioListener>(cam);
		GameObject fade = Obj("fadein", cam.transform, new Vector3(0, 0, 0.5f));
		Look(fade, 1);
		fadein f = Add<fadein>(fade);
		f.styles = new[] { Fade("negru", 1), Fade("alb", 2), Fade("negruRapid", 2.5f) };
		camFollow follow = Add<camFollow>(cam);
		follow.camOffset = new Vector3(0, 4, -6);
		Add<CameraZoomPinch>(cam);
		Art(Add<boloboc>(cam));

		// the Player ball: hud before GameController (GameController.Start refreshes the hud's buttons)
		Add<Rigidbody>(player);
		Add<Collider>(player);
		Renderer look = Look(player, 1);
		AudioSource sound = Add<AudioSource>(player);
		Add<SoundMgr>(player);
		Add<SavepointMgr>(player);
		Art(Add<textDialog>(player));
		Add<accMove>(player).Sensitivity = 300;
		hud h = Art(Add<hud>(player));
		h.tutorialArrows = Texs("sageata", 2);
		h.butFortaTex = Texs("butForta", 5);
		h.butEMPTex = Texs("butEMP", 5);
		h.butInvTex = Texs("butInv", 5);
		h.textBase = Texs("cursorBaza", 2);
		h.texCursors = Texs("cursor", 4);
		h.iconW = 20;
		h.igmScreenWidth = 480;
		h.igmScreenHeight = 150;
		h.posButFField = new Rect(0, 150, 100, 50);
		h.posButEMPField = new Rect(0, 210, 100, 50);
		h.posButInvisibil = new Rect(0, 270, 100, 50);
		h.posButBomba = new Rect(0, 330, 50, 50);
		h.posSageti = new Vector2[12];
		for (int i = 0; i < 12; i++) h.posSageti[i] = new Vector2(60 * i, i == 2 || i == 3 ? 200 : i >= 8 ? 230 : 60);
		GameController game = Art(Add<GameController>(player));
		game.lvName = n > 13 ? "Training" : "Level " + (n - 1);
		game.playerRenderers = new[] { look };
		ShopOn(player);
		statWindow stats = Art(Add<statWindow>(player));
		stats.iconStars = Texs("stele", 4);
		stats.posBut0 = new Rect(20, 300, 100, 40);
		stats.posBut5 = new Rect(140, 300, 100, 40);
		stats.posBut2 = stats.posBut4 = new Rect(260, 300, 100, 40);
		stats.posBut3 = new Rect(260, 250, 100, 40);
		stats.posBut1 = new Rect(380, 300, 100, 40);
		stats.posSlot0_keytext = stats.posSlot0_key = new Rect(20, 60, 250, 25);
		stats.posSlot1_keytext = stats.posSlot1_key = new Rect(20, 100, 250, 25);
		stats.posSlot2_keytext = stats.posSlot2_key = new Rect(20, 140, 250, 25);
		stats.posSlot3_keytext = stats.posSlot3_key = new Rect(20, 180, 250, 25);
		stats.posStars = new Rect(190, 215, 108, 40);
		stats.posHint = new Rect(20, 260, 460, 30);
		campForta force = Art(Add<campForta>(player));
		force.myAudioSource = sound;
		force.intentionalExplosion = boom;
		campEMP emp = Art(Add<campEMP>(player));
		emp.myAudioSource = sound;
		emp.intentionalExplosion = boom;
		Art(Add<invizibilitate>(player)).myAudioSource = sound;
		SunetBila roll = Add<SunetBila>(player);
		roll.audioSourceCiocnire = Add<AudioSource>(player);
		roll.audioSourceRoll = Add<AudioSource>(player);
		roll.soundCiocnire = Clips("ciocnire", 3);
		roll.soundRoll = Clips("rostogolire", 4);
		Add<playerMesaje>(player);
		GameObject shield = Obj("bombshield", player.transform, Vector3.zero);
		shield.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Look(shield, 0.7f);

		// the level ball: it must reach the water; a bomb that reaches it loses the level
		GameObject ball = Obj("bilaNivel", null, new Vector3(0, 0.5f, 12 + d));
		ball.tag = "BilaNivel";
		Add<Rigidbody>(ball);
		Add<Collider>(ball);
		Look(ball, 1);
		AudioSource hum = Add<AudioSource>(ball);
		hum.clip = Clip("bilaNivelSunet");
		hum.loop = true;
		Add<ParticleSystem>(Obj("particles", ball.transform, Vector3.zero));
		Obj("payload", ball.transform, Vector3.zero);
		bilaNivel bn = Art(Add<bilaNivel>(ball));
		bn.intentionalExplosion = boom;
		bn.fortaExpl = 10;

		// checkpoint, water, fall-off area
		GameObject check = Obj("checkpoint", null, new Vector3(0, 0.5f, 6));
		check.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		Add<Collider>(check).isTrigger = true;
		Look(check, 1);
		Add<AudioSource>(check);
		Art(Add<checkpoint>(check)).emitorPart = Add<ParticleSystem>(Obj("particles", check.transform, Vector3.zero));
		GameObject water = Obj("apa", null, new Vector3(0, 0, 16 + d));
		water.transform.localScale = new Vector3(4, 1, 4);
		Add<Collider>(water).isTrigger = true;
		Add<AudioSource>(water);
		Add<ParticleSystem>(Obj("particles", water.transform, Vector3.zero));
		Art(Add<splash_apa>(water));
		GameObject fall = Obj("restart", null, new Vector3(24.5f, 0.5f, 6));
		fall.transform.localScale = new Vector3(40, 40, 40); // its edge runs along the table's right side, x 4 to 5
		Add<Collider>(fall).isTrigger = true;
		Add<restart>(fall).delay = 0.5f;

		// gold balls (scene 2's are the ones its tutorial counts)
		int[] gold = n == 2 ? new[] { 0, 1, 3, 5 } : new[] { 0, 1, 2 };
		for (int i = 0; i < gold.Length; i++)
			Gold("bilaGold_l" + (n - 2) + "_" + gold[i], new Vector3(i % 2 == 0 ? 2 : -2, 0.5f, 3 + 2 * i + d));

		if (n == 2) Add<l0_init>(Trig("l0_init", Vector3.zero, 2));
		if (n == 14)
		{
			Trigger start = Add<Trigger>(Trig("antrenament", Vector3.zero, 2));
			start.sensibleTag = "Player";
			start.sendMessageToIntruder = false;
			start.enterSignals.RegisterReceiver(player, "OnResetTraining", 0, null);
			string[] gadgets = { "Force", "EMP", "Inv", "BombSh" }, done = { "Force", "EMP", "Invisibility", "Bomb" };
			for (int i = 0; i < 4; i++)
			{
				Trigger lesson = Add<Trigger>(Trig("lectie" + gadgets[i], new Vector3(-4 - 4 * i, 0.5f, 0), 2));
				lesson.sensibleTag = "Player";
				lesson.sendMessageToIntruder = false;
				lesson.enterSignals.RegisterReceiver(player, "train" + gadgets[i] + "1", 0, null);
				lesson.exitSignals.RegisterReceiver(player, "train" + done[i] + "Completed", 0, null);
			}
		}
	}

	// Fills the unset art, sound, font and GUI style fields of c with placeholders named after the fields.
	static T Art<T>(T c) where T : Component
	{
		foreach (System.Reflection.FieldInfo fi in typeof(T).GetFields())
			if (fi.GetValue(c) == null && fi.FieldType == typeof(Texture)) fi.SetValue(c, Tex(fi.Name));
			else if (fi.GetValue(c) == null && fi.FieldType == typeof(AudioClip)) fi.SetValue(c, Clip(fi.Name));
			else if (fi.GetValue(c) == null && fi.FieldType == typeof(Font)) fi.SetValue(c, Fnt(fi.Name));
			else if (fi.GetValue(c) is GUIStyle style && style.name == "") style.name = fi.Name;
		return c;
	}

	// A renderer whose material starts at this fade value (the game's shaders read _Fadein).
	static Renderer Look(GameObject g, float fade)
	{
		Renderer r = Add<Renderer>(g);
		r.material.SetFloat("_Fadein", fade);
		return r;
	}

	static AudioClip[] Clips(string name, int n) { AudioClip[] c = new AudioClip[n]; for (int i = 0; i < n; i++) c[i] = Clip(name + i); return c; }

	// n rects in a column or row: from (x, y), each next one (dx, dy) further.
	static Rect[] Rects(int n, float x, float y, float dx, float dy, float w, float h)
	{
		Rect[] r = new Rect[n];
		for (int i = 0; i < n; i++) r[i] = new Rect(x + dx * i, y + dy * i, w, h);
		return r;
	}

	// A trigger zone of this size.
	static GameObject Trig(string name, Vector3 pos, float size)
	{
		GameObject g = Obj(name, null, pos);
		g.transform.localScale = new Vector3(size, size, size);
		Add<Collider>(g).isTrigger = true;
		return g;
	}

	static void Gold(string name, Vector3 pos)
	{
		GameObject g = Obj(name, null, pos);
		g.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		Add<Rigidbody>(g);
		Add<Collider>(g);
		Look(g, 1);
		Add<AudioSource>(g);
		Add<ParticleSystem>(Obj("particles", g.transform, Vector3.zero));
		Art(Add<bilaGold>(g));
	}
}
