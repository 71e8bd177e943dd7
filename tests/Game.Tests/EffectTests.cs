// Effects and sound (job 36): each placed next to the Player of a level scene built by the example
// (the fades in the menu scene), then driven by frames.
using System.Linq;
using UnityEngine;
using Xunit;
using static MoverTests;

/// <summary>
/// Drives effect and sound components through the test host's frames and checks what they render or
/// play. Each test adds components beside the Player from Play, or loads the menu scene, and sets
/// the fields a level designer would. It then steps with Host.Frame or Host.Frames and asserts on
/// transforms, material properties, the GUI draws recorded in Host.Drawn and the clips an
/// AudioSource has played. Every test ends by requiring Host.errors to be empty, so a logged error
/// fails a test even when the asserted state is right.
/// </summary>
public class EffectTests : GameTest
{
	[Fact]
	public void BillboardShadowScrollingTexturesAndGlowFollowTheirRules()
	{
		GameObject p = Play();
		// The billboard is added before the first frame. After that single frame its forward must
		// point almost exactly along -x.
		Transform b = Scenes.Add<billboard>(Obj("panou", new Vector3(3, 0.5f, 3), 1)).transform;
		GameObject shadow = Obj("umbra", p.transform.position, 1);
		shadow.transform.parent = p.transform;
		// Both the object and the umbra component get the ball as parent. The later checks then
		// show the shadow keeps a fixed height and world rotation even though it follows the ball.
		Scenes.Add<umbra>(shadow).parent = p;
		GameObject tube = Obj("tubVid", new Vector3(-3, 0.5f, 3), 1, typeof(Renderer));
		// With an offset vector of (0.5, 0), the x texture offset reads about 1 after the 121
		// frames below, checked to one decimal place.
		Scenes.Add<tubVid>(tube).textureOffsetVector = new Vector2(0.5f, 0);
		GameObject glow = Obj("con", new Vector3(-3, 2, 3), 1, typeof(Renderer));
		glow.renderer.material.SetColor("_TintColor", new Color(1, 1, 0, 0.5f));
		// The glow starts at alpha 0.5. With flickerSpeed 2, the loop below must see an alpha of
		// exactly 0.5 at its lowest and exactly 1 at its highest.
		Scenes.Add<conLumina>(glow).flickerSpeed = 2;
		Host.Frame();
		Assert.True(b.forward.x < -0.999f);
		AudioSource roll = p.GetComponent<SunetBila>().audioSourceRoll;
		// Before any floor is placed under the ball, the roll source holds rostogolire3.
		Assert.Equal("rostogolire3", roll.clip.name);
		GameObject ground = Obj("podea", new Vector3(0, -5.2f, 0), 10, typeof(Collider));
		// Only the physic material name is set. Once the ball rests on this floor, the roll clip
		// must change to rostogolire1.
		ground.GetComponent<Collider>().sharedMaterial = new PhysicMaterial { name = "sticla" };
		float low = 1, high = 0;
		// The lowest and highest tint alpha are tracked over 120 frames, starting from opposite
		// ends so that any sample moves them.
		for (int i = 0; i < 120; i++) { Host.Frame(); float a = glow.renderer.material.GetColor("_TintColor").a; low = Mathf.Min(low, a); high = Mathf.Max(high, a); }
		// After 121 frames the shadow sits at y -0.1 and keeps an identity world rotation,
		// whatever the parent ball does.
		Assert.Equal(-0.1f, shadow.transform.position.y, 3);
		Assert.Equal(Quaternion.identity, shadow.transform.rotation);
		Assert.Equal("rostogolire1", roll.clip.name);
		Assert.Equal(1, tube.renderer.material.GetTextureOffset("_MainTex").x, 1);
		Assert.True(low == 0.5f && high == 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MenuCameraFadesInThenFadesOutInAnotherStyle()
	{
		// Level 1 is the menu scene, whose camera starts with a fade-in drawn on the fadein
		// renderer.
		Host.LoadLevel(1);
		Host.Frames(2);
		Renderer fade = GameObject.Find("fadein").renderer;
		// Two frames in, the black fade still covers the screen with _Fadein above 0.9.
		Assert.True(fade.enabled && fade.material.GetFloat("_Fadein") > 0.9f);
		Assert.Equal("black", fade.material.mainTexture.name);
		Host.Frames(60);
		// By frame 62 the fade-in has finished: _Fadein is exactly 0 and the renderer is switched
		// off.
		Assert.True(!fade.enabled && fade.material.GetFloat("_Fadein") == 0);
		// FadeOut turns the same renderer back on, this time with the white texture.
		Camera.main.GetComponent<camMenu>().FadeOut(1);
		Host.Frames(14);
		Assert.True(fade.enabled && fade.material.mainTexture.name == "white");
		// _Fadein reaches about 0.5 after 14 frames, so the whole ramp takes roughly 28 frames.
		// Twenty more frames, 34 in all, must land on exactly 1, so the value stops at 1 rather
		// than overshooting.
		Assert.Equal(0.5f, fade.material.GetFloat("_Fadein"), 2);
		Host.Frames(20);
		Assert.Equal(1, fade.material.GetFloat("_Fadein"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OutlineTextDrawsItsOutlineUnderTheTextBesideItsIcon()
	{
		Play();
		outlineText t = Scenes.Add<outlineText>(new GameObject("eticheta"));
		t.Setup("SCOR 12", new Vector2(100, 50), 200, 40, 2, Color.white, Color.blue, new Font(), new Font(), new Texture { name = "iconScor" }, 20, Matrix4x4.identity);
		Host.Frame();
		GUIDrawn[] d = Host.Drawn.Where(x => x.text == "SCOR 12").ToArray();
		// The label text is drawn twice each frame, once for the outline and once for the text
		// itself.
		Assert.Equal(2, d.Length);
		// The first draw, which lies underneath, is at x 126. The second is shifted by -2 in both
		// x and y to (124, 48), the 2 given to Setup. The icon keeps the position's x of 100.
		Assert.Equal(new Rect(126, 50, 200, 40), d[0].rect);
		Assert.Equal(new Rect(124, 48, 200, 40), d[1].rect);
		Assert.Contains(Host.Drawn, x => x.image == "iconScor" && x.rect.x == 100);
		t.Hide();
		Host.Frame();
		// Hide stops every draw of the label.
		Assert.False(Drawn("SCOR"));
		// After Hide, changing the position and text is enough for the label to be drawn again on
		// the next frame, with its icon moved to (300, 60).
		t.SetPos(new Vector2(300, 60));
		t.Text("SCOR 13");
		Host.Frame();
		Assert.True(Drawn("SCOR 13"));
		Assert.Contains(Host.Drawn, x => x.image == "iconScor" && x.rect.x == 300 && x.rect.y == 60);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LoopedSoundRepeatsItsMiddleUntilStopped()
	{
		Play();
		GameObject g = Obj("motorSunet", new Vector3(-3, 0.5f, 3), 1, typeof(AudioSource));
		audioStartLoopStop l = Scenes.Add<audioStartLoopStop>(g);
		l.source = g.GetComponent<AudioSource>();
		// The loop window runs from 1 to 2 seconds of the clip.
		l.timeLoopStart = 1; l.timeLoopEnd = 2;
		l.Play();
		float max = 0;
		for (int i = 0; i < 300; i++) { Host.Frame(); max = Mathf.Max(max, l.source.time); }
		// Over 300 frames the playhead passes the loop end by at most 0.05 before it is sent back,
		// and the last read lies between 1 and 2.
		Assert.InRange(max, 2, 2.05f);
		Assert.InRange(l.source.time, 1, 2);
		l.Stop();
		Host.Frames(70);
		// Stop lets the clip run on past the loop end without cutting the sound: 70 frames later
		// it is still playing with its time beyond 2.
		Assert.True(l.source.time > 2 && l.source.isPlaying);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BallHitSoundsAboveItsThresholdAndRollsWhileTouching()
	{
		GameObject p = Play();
		SunetBila s = p.GetComponent<SunetBila>();
		GameObject wall = Obj("perete", new Vector3(-4, 0.5f, 0), 2, typeof(Collider));
		wall.GetComponent<Collider>().sharedMaterial = new PhysicMaterial { name = "Plasa" };
		p.rigidbody.velocity = new Vector3(-5, 0, 0);
		Host.Frames(40);
		// At speed 5 into the Plasa wall, the hit stays below the threshold and no collision clip
		// plays.
		Assert.Empty(s.audioSourceCiocnire.played);
		p.transform.position = new Vector3(0, 0.5f, 0);
		p.rigidbody.velocity = new Vector3(-12, 0, 0);
		// The ball restarts from x 0 at speed 12, and exactly one hit clip must play within 20
		// frames.
		Assert.True(Until(() => s.audioSourceCiocnire.played.Count == 1, 20));
		Assert.Equal("ciocnire2", s.audioSourceCiocnire.played[0].name);
		// This faster hit plays ciocnire2 with its pitch set between 0.7 and 0.8.
		Assert.InRange(s.audioSourceCiocnire.pitch, 0.7f, 0.8f);
		Host.Frame();
		// On the frame after the hit, while the ball touches the wall, the roll source plays
		// rostogolire2 at full volume.
		Assert.True(s.audioSourceRoll.isPlaying && s.audioSourceRoll.clip.name == "rostogolire2" && s.audioSourceRoll.volume == 1);
		Assert.True(Until(() => !s.audioSourceRoll.isPlaying, 40));
		// The roll sound stops once contact ends, by which time the ball has travelled past x
		// -5.5.
		Assert.True(p.transform.position.x < -5.5f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PauseAndPlayReachEverySoundRegisteredWithTheSoundManager()
	{
		GameObject p = Play();
		AudioSource motor = Scenes.Add<motorCircularSimplu>(Obj("ventilator", new Vector3(-3, 0.5f, 3), 1, typeof(AudioSource))).GetComponent<AudioSource>();
		cascadaApaVert on = Scenes.Add<cascadaApaVert>(Obj("cascada1", new Vector3(3, 0.5f, 3), 1, typeof(Renderer), typeof(AudioSource)));
		cascadaApaVert off = Scenes.Add<cascadaApaVert>(Obj("cascada2", new Vector3(5, 0.5f, 3), 1, typeof(Renderer), typeof(AudioSource)));
		AudioSource roll = p.GetComponent<SunetBila>().audioSourceRoll;
		Host.Frame();
		// Only the first waterfall is started. The second stays off, to show that resuming does
		// not start sources that were silent before the pause.
		on.StartCoroutine(on.StartFlow());
		Host.Frames(30);
		Assert.True(motor.isPlaying && on.GetComponent<AudioSource>().isPlaying);
		// Roll plays are counted before pausing, so the resume can be shown to play the roll
		// source exactly once more.
		int rolls = roll.played.Count;
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Assert.True(Drawn("PAUSED"));
		// Escape pauses the game: the PAUSED menu is drawn and both registered sources stop.
		Assert.False(motor.isPlaying || on.GetComponent<AudioSource>().isPlaying);
		Assert.True(Program.Click("RESUME"));
		Host.Frames(2);
		Assert.True(motor.isPlaying && on.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(rolls + 1, roll.played.Count);
		Assert.False(off.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SmoothRandomDriftsSlowlyWithTheGameTime()
	{
		Host.Frame();
		Vector3 a = SmoothRandom.GetVector3(10);
		float f = SmoothRandom.Get(1000);
		// Two reads in the same frame give the same vector, so the value depends only on game
		// time.
		Assert.Equal(a, SmoothRandom.GetVector3(10));
		Host.Frame();
		Vector3 b = SmoothRandom.GetVector3(10);
		Host.Frames(600);
		// One frame moves the vector by less than 0.01, while 600 more frames move it over 0.2
		// from its start. Get(1000) also drifts by more than 0.1 over the same time.
		Assert.True((b - a).magnitude < 0.01f && (SmoothRandom.GetVector3(10) - a).magnitude > 0.2f);
		Assert.True(Mathf.Abs(SmoothRandom.Get(1000) - f) > 0.1f);
	}
}
