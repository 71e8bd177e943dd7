// The scenes of the game, built in code as the scene files would hold them (engine scenes are not
// written; art, sounds and fonts are blank placeholders named after what they stand for).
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

	// n GUI rects one under the other.
	static Rect[] Rows(int n, float x, float y, float w, float h)
	{
		Rect[] r = new Rect[n];
		for (int i = 0; i < n; i++) r[i] = new Rect(x, y + i * (h + 4), w, h);
		return r;
	}

	// The shop (the LAB) on the player object, with the slots, prices and free-gold rows it draws.
	static shop ShopOn(GameObject player)
	{
		shop s = Add<shop>(player);
		s.fontNormal = Fnt("normal"); s.fontBold = Fnt("bold");
		s.iconButClose = Tex("close"); s.iconGoldBall = Tex("goldBall"); s.iconForceField = Tex("forceField"); s.iconEMP = Tex("emp");
		s.iconInvi = Tex("invisibility"); s.iconBombShield = Tex("bombShield"); s.iconAirControl = Tex("airControl"); s.iconNitro = Tex("nitro");
		s.iconLifeAdd = Tex("lifeAdd"); s.iconPaintJobs = Texs("paintIcon", 2); s.paintJobs = Texs("paint", 2);
		s.textPaintJobs = new[] { "S_SHOP_PAINT_TEXT_0", "S_SHOP_PAINT_TEXT_1" };
		s.levelIcons = Texs("upgradeLevel", 5);
		s.posTitluGadgets = Rows(5, 160, 40, 150, 24);
		s.posposButBuyGadgets = Rows(5, 330, 40, 110, 40);
		s.posTexteFreeGB = Rows(5, 80, 40, 240, 40);
		s.posButFreeGB = Rows(7, 330, 40, 100, 40);
		s.sfxTap = Clip("tap"); s.sfxSwitchTab = Clip("switchTab"); s.sfxBuyUpgrade = Clip("buyUpgrade"); s.sfxNotEnoughCash = Clip("notEnoughCash");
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
		ShopOn(player);
		about ab = Add<about>(player);
		ab.sfxTap = Clip("tap");
		ab.textHeaders = new[] { "CREDITS", "THANKS" };
		ab.pos_textHeaders = Rows(2, 10, 0, 400, 30);
		ab.textLabels = new[] { "Design, code, art and sound by the team", "To everyone who plays" };
		ab.pos_textLabels = Rows(2, 10, 70, 400, 30);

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
	static void LevelScene(int n)
	{
	}
}
