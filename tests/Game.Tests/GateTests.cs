// Gates and triggers (job 35): each placed next to the Player of a level scene built by the example,
// with the fields a level designer sets, then met by the ball.
using UnityEngine;
using Xunit;
using static MoverTests;

/// <summary>
/// Builds gates and triggers beside the Player of a level scene and checks how each reacts as the
/// ball is moved into and out of a zone at (0, 0.5, 3). NewDoor makes a door whose open position is
/// 3 above its closed one. The gates reach the door and the waterfall through signal receivers
/// registered by method name, such as Deschide, Inchide, OnFill and OnDamBroken, so the tests check
/// that wiring as well as the motion. Saved state in fs, such as keys and taken XP awards, carries
/// over from one Play call to the next.
/// </summary>
public class GateTests : GameTest
{
	// A door beside the gate that slides 3 up when opened (Deschide) and back when closed (Inchide).
	static Door NewDoor()
	{
		Door d = Scenes.Add<Door>(Obj("usa", new Vector3(-3, 0.5f, 3), 1, typeof(AudioSource)));
		// The closed position is where Obj placed the door, at y 0.5, so the open position is at y
		// 3.5.
		d.pozInchis = d.transform.localPosition;
		d.pozDeschis = d.pozInchis + new Vector3(0, 3, 0);
		return d;
	}

	// Puts the ball inside the gate's trigger (or back at the start), then runs frames.
	static void In(GameObject p, bool inside, int frames)
	{
		// Inside means the gate zone at z 3, and outside means the start at the origin.
		p.transform.position = new Vector3(0, 0.5f, inside ? 3 : 0);
		Host.Frames(frames);
	}

	[Fact]
	public void TriggerOpensADoorWhenTheBallComesInAndClosesItWhenItLeaves()
	{
		GameObject p = Play();
		Door d = NewDoor();
		d.stealCameraOnAction = true;
		Trigger t = Scenes.Add<Trigger>(Zone("triggerUsa", new Vector3(0, 0.5f, 3), 2));
		// Only bodies tagged Player count, so the box placed in the zone below must not open the
		// door.
		t.sensibleTag = "Player";
		t.enterSignals.RegisterReceiver(d.gameObject, "Deschide", 0, null);
		t.exitSignals.RegisterReceiver(d.gameObject, "Inchide", 0, null);
		Obj("cutie", new Vector3(0, 0.5f, 3), 0.5f, typeof(Rigidbody), typeof(Collider));
		Host.Frames(30);
		AudioSource sound = d.GetComponent<AudioSource>();
		// After 30 frames with only the box inside, the door is still closed and silent.
		Assert.True(d.transform.position.y == 0.5f && !sound.isPlaying);
		In(p, true, 3);
		// Entering the zone starts the door sound at once.
		Assert.True(sound.isPlaying);
		Host.Frames(67);
		// Seventy frames after entering, the door is near its open height of 3.5 and the sound has
		// stopped with the motion.
		Assert.InRange(d.transform.position.y, 3.3f, 3.5f);
		Assert.False(sound.isPlaying);
		Transform cam = Camera.main.transform;
		// stealCameraOnAction turns the main camera to look straight at the door.
		Assert.True(Vector3.Dot(cam.forward, (d.transform.position - cam.position).normalized) > 0.999f);
		In(p, false, 70);
		Assert.InRange(d.transform.position.y, 0.5f, 0.7f);
		// Closing plays the sound again, for two plays in all.
		Assert.Equal(2, sound.played.Count);
		In(p, true, 30);
		// Entering again opens the door again.
		Assert.True(d.transform.position.y > 2);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void KeyGateAsksForTheKeyThenOpensWithTheSavedKeyAndPaysItsXP()
	{
		GameObject p = Play();
		triggerCuCheie g = Scenes.Add<triggerCuCheie>(Zone("usaCheie", new Vector3(0, 0.5f, 3), 2));
		// cheieRosie is the fs key the gate looks for. The gate also has a display time of 1 and
		// an award of 15 XP.
		g.cheieNecesara = "cheieRosie"; g.displayTime = 1; g.awardXP = 15;
		Door d = NewDoor();
		g.unlockSignals.RegisterReceiver(d.gameObject, "Deschide", 0, null);
		In(p, true, 10);
		// Without the key, the message is drawn and the door does not move.
		Assert.True(Until(() => Drawn("You need the cheieRosie key to open this door!"), 200));
		Assert.Equal(0.5f, d.transform.position.y, 3);
		textDialog text = p.GetComponent<textDialog>();
		In(p, false, 60);
		// After the ball leaves, the message hides on its own within 9 × 60 frames.
		Assert.True(Until(() => !text.isVisibleNow(), 60 * 9));
		// With the key saved, entering opens the door without showing the message and pays the 15
		// XP.
		fs.SetInt("cheieRosie", 1);
		In(p, true, 60);
		Assert.True(d.transform.position.y > 3 && !text.isVisibleNow());
		Assert.True(Until(() => inventory.CatXP() == 15, 120));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void XPGateOpensWithEnoughXPGivesItsAwardOnceAndStaysOpen()
	{
		GameObject p = Play();
		triggerCuXP g = Scenes.Add<triggerCuXP>(Zone("usaXP", new Vector3(0, 0.5f, 3), 2));
		g.xpPointsNeeded = 100; g.awardXP = 20;
		Door d = NewDoor();
		g.unlockSignals.RegisterReceiver(d.gameObject, "Deschide", 0, null);
		In(p, true, 10);
		// Without enough XP, the gate names the amount needed and the door stays closed.
		Assert.True(Until(() => Drawn("You need 100 XP points to open this door!"), 200));
		Assert.Equal(0.5f, d.transform.position.y, 3);
		In(p, false, 10);
		// The ball now has exactly the 100 XP needed.
		inventory.VenitXP(100);
		In(p, true, 60);
		Assert.True(d.transform.position.y > 3 && Drawn("+20 XP"));
		// The total is the 100 given plus the 20 awarded.
		Assert.Equal(120, inventory.CatXP());
		// The award is saved under a key that contains the gate object's name, usaXP.
		Assert.Equal(1, fs.GetInt("xp_usaXP_taken"));
		In(p, false, 10);
		In(p, true, 10);
		// Entering a second time pays nothing more.
		Assert.Equal(120, inventory.CatXP());
		// A new scene gets a gate of the same name with none of its fields set. The saved taken
		// key alone opens its door within 60 frames, without the ball entering.
		Play();
		g = Scenes.Add<triggerCuXP>(Zone("usaXP", new Vector3(0, 0.5f, 3), 2));
		g.unlockSignals.RegisterReceiver((d = NewDoor()).gameObject, "Deschide", 0, null);
		Host.Frames(60);
		Assert.True(d.transform.position.y > 3);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ZoneShowsItsChildrenWhileTheBallIsInsideAndTeleportMovesTheBall()
	{
		GameObject p = Play();
		zone z = Scenes.Add<zone>(Zone("zona", new Vector3(0, 0.5f, 3), 2));
		GameObject[] kids = { Obj("laser", new Vector3(1, 0.5f, 3), 0.2f), Obj("tureta", new Vector3(-1, 0.5f, 3), 0.2f) };
		// Children of the zone are hidden until the ball is inside.
		foreach (GameObject k in kids) k.transform.parent = z.transform;
		GameObject own = Zone("zonaProprie", new Vector3(0, 0.5f, 3), 1.5f);
		// applyOnSelf makes this zone show or hide its own renderer instead of its children.
		Scenes.Add<zone>(own).applyOnSelf = true;
		Renderer shown = Scenes.Add<Renderer>(own);
		Host.Frame();
		// After one frame, everything starts hidden.
		Assert.True(!kids[0].activeSelf && !kids[1].activeSelf && !shown.enabled);
		In(p, true, 2);
		Assert.True(kids[0].activeSelf && kids[1].activeSelf && shown.enabled);
		In(p, false, 2);
		Assert.True(!kids[0].activeSelf && !kids[1].activeSelf && !shown.enabled);
		Teleport t = Scenes.Add<Teleport>(Zone("teleport", new Vector3(0, 0.5f, -3), 1));
		t.newPosition = Obj("tinta", new Vector3(5, 0.5f, 10), 1).transform;
		t.effect = new GameObject("particuleTeleport", typeof(ParticleSystem));
		t.effect.SetActive(false);
		GameObject self = Zone("teleportInchis", new Vector3(0, 0.5f, -6), 1);
		// This teleport's target is its own transform, so meeting it must leave the ball where it
		// is.
		Scenes.Add<Teleport>(self).newPosition = self.transform;
		Host.Frame();
		p.transform.position = new Vector3(0, 0.5f, -6);
		Host.Frames(70);
		// Seventy frames later, the ball is still where it was placed.
		Assert.Equal(new Vector3(0, 0.5f, -6), p.transform.position);
		p.transform.position = new Vector3(0, 0.5f, -3);
		Host.Frames(2);
		Renderer look = p.GetComponent<GameController>().playerRenderers[0];
		// During the teleport the ball is kinematic with its first renderer hidden, and an active
		// particuleTeleport object sits at the teleport.
		Assert.True(p.rigidbody.isKinematic && !look.enabled);
		Assert.Contains(Host.Objects, o => o.name == "particuleTeleport" && o.activeSelf && o.transform.position == t.transform.position);
		Host.Frames(60);
		// Sixty frames later the ball is at the target, with its physics and rendering restored.
		Assert.Equal(new Vector3(5, 0.5f, 10), p.transform.position);
		Assert.True(!p.rigidbody.isKinematic && look.enabled);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InfoPointShowsItsTextAndAudioPointPlaysMusicWhileTheBallIsInside()
	{
		GameObject p = Play();
		GameObject g = Zone("infoPoint", new Vector3(0, 0.5f, 3), 2), a = Zone("audioPoint", new Vector3(0, 0.5f, -3), 2);
		// Both points get a rigidbody, a renderer and an audio source, all of which the asserts
		// below read.
		foreach (System.Type t in new[] { typeof(Rigidbody), typeof(Renderer), typeof(AudioSource) }) { g.AddComponent(t); a.AddComponent(t); }
		g.renderer.material.SetFloat("_Fadein", 1);
		infoPoint info = Scenes.Add<infoPoint>(g);
		info.infoText = "S_INFO_ELEV"; info.displayTime = 1; info.myAudioSource = g.GetComponent<AudioSource>();
		AudioSource music = a.GetComponent<AudioSource>();
		Scenes.Add<audioPoint>(a).musicList = new[] { new AudioClip { name = "muzica1" }, new AudioClip { name = "muzica2" } };
		Host.Frames(70);
		// While idle, the info point spins at 3 about y.
		Assert.Equal(3, g.rigidbody.angularVelocity.y);
		In(p, true, 10);
		Assert.True(Until(() => Drawn("Wait for the ELEVATOR!"), 200));
		// With the ball inside, the spin rises to 30, the material's _Fadein drops to 0 and the
		// point's sound plays.
		Assert.True(g.rigidbody.angularVelocity.y == 30 && g.renderer.material.GetFloat("_Fadein") == 0 && info.myAudioSource.isPlaying);
		In(p, false, 70);
		// Leaving restores _Fadein to 1.
		Assert.Equal(1, g.renderer.material.GetFloat("_Fadein"));
		Assert.True(Until(() => !p.GetComponent<textDialog>().isVisibleNow(), 60 * 9));
		p.transform.position = new Vector3(0, 0.5f, -3);
		Host.Frames(2);
		// Entering the audio point plays one of the two clips in musicList and spins it at 30.
		Assert.True(music.isPlaying && music.clip.name.StartsWith("muzica") && a.rigidbody.angularVelocity.y == 30);
		Assert.Empty(Host.errors);
	}

	// A waterfall: the upper water fills when the ball meets the fill trigger (ahead), the dam breaks
	// when it meets the dam trigger (behind).
	static cascada Waterfall()
	{
		cascada c = Scenes.Add<cascada>(Obj("cascada", new Vector3(6, 0, 6), 1));
		c.apaVerticala = Scenes.Add<cascadaApaVert>(Obj("apaVerticala", new Vector3(6, 0, 7), 1, typeof(Renderer), typeof(AudioSource)));
		// The vertical water's offset vector is (0, -1). The test later reads the main texture
		// offset going negative and the bump offset going positive.
		c.apaVerticala.textureOffsetVector = new Vector2(0, -1);
		c.stropiJos1 = Obj("stropiJos1", new Vector3(5, -2, 8), 1, typeof(ParticleSystem));
		c.stropiJos2 = Obj("stropiJos2", new Vector3(7, -2, 8), 1, typeof(ParticleSystem));
		// The splashes start inactive and must be switched on when the water flows.
		c.stropiJos1.SetActive(false);
		c.stropiJos2.SetActive(false);
		c.apaJos = Obj("apaJos", new Vector3(6, -2, 8), 1);
		c.apaSus = Obj("apaSus", new Vector3(6, 1, 4), 1);
		// The lower water rises 2, from -2 to 0, and the upper water rises 2, from 1 to 3. The
		// critical rise of 1 puts the upper water's threshold at y 2.
		c.DeltaYApaJos = c.DeltaYApaSus = 2; c.DeltaYApaSusCritic = 1;
		c.stavila = Obj("stavila", new Vector3(6, 1, 6), 1, typeof(Rigidbody)).rigidbody;
		// This heavy gate body is knocked when the dam breaks.
		c.stavila.mass = 100;
		c.rendererDig = (Renderer)Obj("dig", new Vector3(6, 0, 6), 1, typeof(Renderer)).renderer;
		c.rendererPiciorDig = (Renderer)Obj("piciorDig", new Vector3(6, -1, 6), 1, typeof(Renderer)).renderer;
		Trigger fill = Scenes.Add<Trigger>(Zone("triggerUmplere", new Vector3(0, 0.5f, 3), 2)), dam = Scenes.Add<Trigger>(Zone("triggerDig", new Vector3(0, 0.5f, -3), 2));
		fill.sensibleTag = dam.sensibleTag = "Player";
		fill.enterSignals.RegisterReceiver(c.gameObject, "OnFill", 0, null);
		dam.enterSignals.RegisterReceiver(c.gameObject, "OnDamBroken", 0, null);
		return c;
	}

	[Fact]
	public void WaterfallFillsThenTheDamBreaksAndTheWaterFlows()
	{
		GameObject p = Play();
		cascada c = Waterfall();
		AudioSource sound = c.apaVerticala.GetComponent<AudioSource>();
		Material water = c.apaVerticala.renderer.material;
		In(p, true, 40);
		// Forty frames in the fill trigger lift the upper water from 1 to about 3.
		Assert.InRange(c.apaSus.transform.position.y, 3, 3.07f);
		Assert.False(sound.isPlaying);
		p.transform.position = new Vector3(0, 0.5f, -3);
		Host.Frames(3);
		// Breaking the dam starts the water sound and freezes the ball.
		Assert.True(sound.isPlaying && p.GetComponent<accMove>().IsBallFrozen());
		// The gate is knocked forward in +z.
		Assert.True(c.stavila.velocity.z > 1);
		Host.Frames(40);
		// Forty frames later, the falling water's _Fadein is 0.6, its sound is at full volume and
		// its textures scroll.
		Assert.Equal(0.6f, water.GetFloat("_Fadein"), 2);
		Assert.Equal(1, sound.volume, 2);
		Assert.True(water.GetTextureOffset("_MainTex").y < -0.3f && water.GetTextureOffset("_BumpMap").y > 0);
		// The lower water has risen from -2 to about 0.
		Assert.Equal(0, c.apaJos.transform.position.y, 1);
		Assert.True(c.stropiJos1.activeSelf && c.stropiJos2.activeSelf);
		Host.Frames(30);
		// Thirty frames later, the dam and its foot are hidden.
		Assert.False(c.rendererDig.enabled || c.rendererPiciorDig.enabled);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DamBrokenBeforeTheFillWaitsForTheWaterToPassItsCriticalHeight()
	{
		GameObject p = Play();
		cascada c = Waterfall();
		AudioSource sound = c.apaVerticala.GetComponent<AudioSource>();
		p.transform.position = new Vector3(0, 0.5f, -3);
		Host.Frames(30);
		// Breaking the dam first changes nothing visible: no sound, no splash, and the lower water
		// stays at -2.
		Assert.False(sound.isPlaying || c.stropiJos1.activeSelf);
		Assert.Equal(-2, c.apaJos.transform.position.y);
		In(p, true, 9);
		// The sound is still off 9 frames into the fill and is on by frame 17, because the flow
		// waits for the upper water to pass 1 + 1 = 2.
		Assert.False(sound.isPlaying);
		Host.Frames(8);
		Assert.True(sound.isPlaying);
		Assert.True(Until(() => c.stropiJos1.activeSelf, 40));
		Assert.Empty(Host.errors);
	}
}
