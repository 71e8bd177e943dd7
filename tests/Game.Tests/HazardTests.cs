// Hazards (job 33), each placed next to the Player of a level scene (helpers: LevelObjectTest).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Places hazards beside the Player with LevelObjectTest's helpers and checks their effects on the
/// ball p, on drawn HUD text and on which objects the host still holds. Each test starts level 3,
/// builds a hazard with the fields a designer sets, moves or rolls the ball to it, then reads
/// velocities, material state, played clips and Time.time. Child puts a component on a fresh child
/// at its parent's origin. Clip makes a named AudioClip, so a played list can be checked by
/// reference.
/// </summary>
public class HazardTests : LevelObjectTest
{
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		return Scenes.Add<T>(g);
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	[Fact]
	public void MineArmsOnTouchBlinksFasterAndExplodesAfterItsDelay()
	{
		Start(3);
		GameObject mine = Put("Mina", new Vector3(0, 0.5f, 1.5f), 0.5f, false, false);
		Mina m = Scenes.Add<Mina>(mine);
		m.myAudioSource = mine.GetComponent<AudioSource>();
		m.soundTrigger = Clip("amorsare");
		m.soundTic = Clip("tic");
		m.intentionalExplosion = Boom;
		m.blinkPlane = Child<GlowPlane>(mine, "blink");
		Scenes.Add<Renderer>(m.blinkPlane.gameObject);
		m.pliciObj = Child<Transform>(mine, "plici");
		// The mine waits two seconds from arming to blast.
		m.timpArmare = 2;
		Roll(mine.transform.position, 3);
		Assert.True(Until(() => m.myAudioSource.played.Contains(m.soundTrigger), 30));
		// The ball is stopped so that its own motion cannot account for the upward push checked
		// later.
		p.rigidbody.velocity = Vector3.zero;
		int first = 0, last = 0;
		// The loop runs until plici is deactivated by the blast, for at most 240 frames. It counts
		// renderer toggles before and after time 1.2.
		for (int i = 0; i < 240 && m.pliciObj.gameObject.activeSelf; i++)
		{
			bool on = m.blinkPlane.renderer.enabled;
			Host.Frame();
			if (on != m.blinkPlane.renderer.enabled) { if (Time.time < 1.2f) first++; else last++; }
		}
		// The blinking speeds up: there are more toggles after 1.2 than before it, and at least 2
		// before.
		Assert.True(last > first && first >= 2);
		// The blast comes between 2 and 2.5 seconds of game time, in line with timpArmare 2.
		Assert.InRange(Time.time, 2, 2.5f);
		// The explosion throws the ball upward.
		Assert.True(p.rigidbody.velocity.y > 0);
		Assert.True(Live("explozie"));
		Host.Frames(61);
		// This uses Unity's check for a destroyed object: 61 frames after the blast, the mine is
		// gone.
		Assert.False(mine);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BombPullsTowardAVisibleBallAndExplodesOnContactTheShieldTakingTheBlast()
	{
		fs.SetInt("invizibilitate", 1);
		Start(3);
		// The ball is made invisible first, so the bomb has to wait before it pulls.
		Assert.True(Program.Click("butInv1"));
		Host.Frame();
		GameObject b = Put("bilaBomba", new Vector3(1.2f, 0.5f, 0), 1, false, true);
		Child<Renderer>(b, "lumina");
		bilaBomba bomb = Scenes.Add<bilaBomba>(b);
		bomb.intentionalExplosion = Boom;
		bomb.soundTic = Clip("tic");
		Host.Frames(30);
		// While the ball is invisible, there is no pull for 30 frames.
		Assert.Equal(Vector3.zero, b.rigidbody.velocity);
		Assert.True(Until(() => b.rigidbody.velocity.x < -0.01f, 120));
		// Contact costs 37% of the shield. The remaining value, about 63, is accepted anywhere
		// from 62 to 65.
		Assert.True(Until(() => Drawn("-37% Shield"), 120));
		Assert.Contains(bomb.soundTic, b.GetComponent<AudioSource>().played);
		Assert.InRange(p.GetComponent<GameController>().getRealBombShield(), 62, 65);
		Assert.True(p.rigidbody.velocity.magnitude < 0.2f); // the bomb's own hit, no blast
		Assert.True(Live("explozie"));
		// The bomb object is destroyed within 90 frames.
		Assert.True(Until(() => !b, 90));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LaserBeamEndsAtTheBallAndSignalsTheAlarm()
	{
		Start(3);
		GameObject beam = new GameObject("laser");
		beam.transform.position = new Vector3(-3, 0.5f, 0);
		// The beam starts at x -3 and points along +x, through the ball, toward the receptor at x
		// 4.
		beam.transform.rotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
		Scenes.Add<LineRenderer>(beam);
		laser l = Scenes.Add<laser>(beam);
		l.myAudioSource = Scenes.Add<AudioSource>(beam);
		l.pointer = Scenes.Add<Renderer>(new GameObject("pointer")).gameObject;
		GameObject siren = new GameObject("sirena");
		Scenes.Add<AudioSource>(siren);
		Scenes.Add<motorCircularSimplu>(siren).startOnAwake = false;
		l.enterSignals.RegisterReceiver(siren, "OnTrigger", 0, null);
		// The receptor carries the Laser tag.
		Put("receptor", new Vector3(4, 0.5f, 0), 1, false, false).tag = "Laser";
		Host.Frames(2);
		// The pointer stops just short of the ball, at x -0.525.
		Assert.Equal(-0.525f, l.pointer.transform.position.x, 3);
		// The texture scale here is one tenth of the beam's length. A beam of about 2.5, from -3
		// to the ball, gives 0.25. Once the ball has left, a beam of 6.5 to the receptor's near
		// face at 3.5 gives 0.65.
		Assert.Equal(0.25f, beam.renderer.material.mainTextureScale.x, 3);
		// While the ball blocks the beam, the laser sound plays and enterSignals has started the
		// siren through OnTrigger.
		Assert.True(l.myAudioSource.isPlaying && siren.GetComponent<AudioSource>().isPlaying);
		p.rigidbody.velocity = new Vector3(0, 0, 3);
		Host.Frames(30);
		Assert.Equal(0.65f, beam.renderer.material.mainTextureScale.x, 3);
		// Once the beam is clear, the laser sound stops.
		Assert.False(l.myAudioSource.isPlaying);
		Assert.Empty(Host.errors);
	}

	// A turret (Tureta or TuretaCopil) at pos: a body with a sensor trigger and its steam jet child.
	static T Turret<T>(Vector3 pos) where T : Component
	{
		// The body is named after T and given a size-6 volume, with a turetaAbur child that
		// carries the JetAbur, its emitter and its audio source.
		GameObject t = Put(typeof(T).Name, pos, 6, true, true);
		GameObject jet = Put("turetaAbur", pos, 0.5f, true, false);
		jet.transform.parent = t.transform;
		JetAbur j = Scenes.Add<JetAbur>(jet);
		j.emittor = Scenes.Add<ParticleEmitter>(jet);
		j.emittor.maxEmission = 10;
		j.myAudioSource = jet.GetComponent<AudioSource>();
		return Scenes.Add<T>(t);
	}

	[Fact]
	public void TurretsTurnTowardTheBallAndAnEMPBreaksThemForAWhile()
	{
		fs.SetInt("campElectro", 1);
		Start(3);
		Tureta a = Turret<Tureta>(new Vector3(3, 0.5f, 0));
		a.textBase = new Texture { name = "turetaBaza" };
		a.texCursors = new[] { a.textBase, a.textBase };
		TuretaCopil b = Turret<TuretaCopil>(new Vector3(-3, 0.5f, 0));
		// The TuretaCopil is given a separate parent transform at its own position.
		b.parent = new GameObject("senzor").transform;
		b.parent.position = new Vector3(-3, 0.5f, 0);
		b.textBase = a.textBase;
		b.texCursors = a.texCursors;
		Host.Frames(300);
		// After 300 frames each turret faces the ball: a, at +3, looks along -x, and b, at -3,
		// looks along +x.
		Assert.True(a.transform.forward.x < -0.99f && b.transform.forward.x > 0.99f);
		Assert.True(Program.Click("butEMP1"));
		Host.Frame();
		JetAbur jet = a.transform.Find("turetaAbur").GetComponent<JetAbur>();
		// While broken, the two turrets make 4 turretaBaza draws, since every texture given here
		// is that one texture.
		Assert.Equal(4, Host.Drawn.Count(d => d.image == "turetaBaza"));
		// The EMP zeroes the jet's emission and clears its autoStart.
		Assert.Equal(0, jet.emittor.maxEmission);
		Assert.False(jet.autoStart);
		Host.Frames(185);
		Assert.DoesNotContain(Host.Drawn, d => d.image == "turetaBaza");
		// After 185 frames the draws are gone and the jet starts on its own again.
		Assert.True(jet.autoStart);
		p.rigidbody.velocity = new Vector3(0, 0, 1);
		Host.Frames(30);
		p.rigidbody.velocity = Vector3.zero;
		Host.Frames(300);
		Vector3 to = (p.transform.position - a.transform.position).normalized;
		// After the ball moves in +z and stops, the turret tracks it again.
		Assert.True(Vector3.Dot(a.transform.forward, to) > 0.99f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SteamJetPushesTheBallUpWhileTheSequencerRunsIt()
	{
		Start(3);
		GameObject g = Put("JetAbur", Vector3.zero, 8, true, false);
		JetAbur jet = Scenes.Add<JetAbur>(g);
		jet.emittor = Scenes.Add<ParticleEmitter>(g);
		jet.emittor.maxEmission = 10;
		jet.myAudioSource = g.GetComponent<AudioSource>();
		// With autoStart off, only the sequencer runs the jet.
		jet.autoStart = false;
		sequencer seq = Scenes.Add<sequencer>(new GameObject("sequencer"));
		seq.objects = new[] { g, new GameObject("jet2") };
		seq.timeFrame = 0.5f;
		// With timeFrame 0.5, the jet is running at frame 25 and off by frame 35.
		Host.Frames(25);
		Assert.Equal(10, jet.emittor.maxEmission);
		// While running, the jet pushes the ball upward faster than 2.
		Assert.True(p.rigidbody.velocity.y > 2);
		Host.Frames(10);
		float v = p.rigidbody.velocity.y;
		Assert.Equal(0, jet.emittor.maxEmission);
		Host.Frames(20);
		// With the jet off, the ball's vertical speed stays exactly where it was, and the ball has
		// stayed below y 4.
		Assert.Equal(v, p.rigidbody.velocity.y);
		Assert.True(p.transform.position.y < 4);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CannonsFireTheirAmmoWhileTheBallIsNearAndTheRainOneAlways()
	{
		Start(3);
		GameObject shot = new GameObject("ghiulea");
		shot.SetActive(false);
		Scenes.Add<Rigidbody>(shot);
		GameObject g = Put("tun", new Vector3(2, 0.5f, 0), 6, true, false);
		tun gun = Scenes.Add<tun>(g);
		gun.ammo = shot;
		gun.explosion = Boom;
		// A force of 600 along z sends each shot off with a z speed above 9.99.
		gun.forta = new Vector3(0, 0, 600);
		// The spawn offset is one above the cannon, so shots appear at y 1.5.
		gun.relativePos = Vector3.up;
		GameObject orb = Put("bilaAlba", Vector3.zero, 1, false, true);
		Scenes.Add<bilaAlba>(orb);
		orb.SetActive(false);
		tunPeste rain = Scenes.Add<tunPeste>(new GameObject("tunPeste"));
		rain.transform.position = new Vector3(0, 5, 8);
		rain.ammo = new[] { orb };
		Host.Frames(60);
		GameObject[] shots = Host.Objects.Where(o => o.name == "ghiulea" && o.activeSelf).ToArray();
		// The cannon fires two shots in 60 frames while the ball is near.
		Assert.Equal(2, shots.Length);
		Assert.All(shots, o => Assert.True(o.rigidbody.velocity.z > 9.99f && o.transform.position.x == 2 && o.transform.position.y == 1.5f));
		foreach (GameObject o in Host.Objects.Where(o => o.name == "bilaAlba" && o.activeSelf))
		{
			float s = o.transform.localScale.x;
			Assert.InRange(s, 0.2f, 1);
			// xpAmmount grows with size, from 10 at scale 0.2 to 20 at scale 1. For example, scale
			// 0.6 gives (int)(10 * 0.4 / 0.8 + 10) = 15.
			Assert.Equal((int)(10 * (s - 0.2f) / 0.8f + 10), o.GetComponent<bilaAlba>().xpAmmount);
			Assert.InRange(o.transform.position.x, 0, 2);
		}
		// With the ball moved far away, no cannon shot survives 150 frames, while the rain cannon
		// keeps producing balls.
		p.transform.position = new Vector3(0, 0.5f, -6);
		Host.Frames(150);
		Assert.False(Live("ghiulea"));
		Assert.True(Live("bilaAlba"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EarthquakeShakesTheCameraAndPushesTheBodiesAround()
	{
		Start(3);
		GameObject g = Put("cutremur", new Vector3(0, 0.5f, 2), 2, true, false);
		cutremur quake = Scenes.Add<cutremur>(g);
		quake.myAudioSource = g.GetComponent<AudioSource>();
		quake.soundApply = Clip("cutremur");
		quake.forceMultiplier = 60;
		// The ball is rolled into the quake at speed 2.
		Roll(g.transform.position, 2);
		Host.Frames(30);
		Assert.Contains(quake.soundApply, quake.myAudioSource.played);
		// The quake's sound plays, and the ball is thrown up while its z speed drops below 1.9.
		Assert.True(p.rigidbody.velocity.y > 1 && p.rigidbody.velocity.z < 1.9f);
		Vector3 v = GameObject.Find("bilaNivel").rigidbody.velocity;
		Assert.True(v.y > 0 && v.z > 0);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WaterSplashesAFallingBallAndRespawnsItWithoutPenalty()
	{
		// The 100 XP given here lets the test show that respawning takes none.
		inventory.VenitXP(100);
		Start(3);
		Host.Frames(120);
		GameObject water = GameObject.Find("apa");
		// The ball is dropped from 3 above the water, 1 to the side in x.
		p.transform.position = water.transform.position + new Vector3(1, 3, 0);
		p.rigidbody.velocity = new Vector3(0, -5, 0);
		Host.Frames(30);
		Assert.Single(water.GetComponent<AudioSource>().played);
		Vector3 splash = water.transform.Find("particles").position - water.transform.position;
		// The splash particles move to where the ball fell in: the same x offset, above the water.
		Assert.True(splash.x == 1 && splash.y > 2);
		Host.Frames(60);
		// Sixty frames later, the ball is back at the start and its XP is still 100.
		Assert.Equal(new Vector3(0, 0.5f, 0), p.transform.position);
		Assert.Equal(100, inventory.CatXP());
		Assert.Empty(Host.errors);
	}
}
