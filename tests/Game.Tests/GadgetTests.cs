// Gadgets, achievements, text dialogs and the tutorial (jobs 29-31), in the example's level scenes,
// pressed on the HUD as a player does.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the HUD gadgets, achievements, text dialogs and tutorial by pressing buttons with Click
/// and reading the draws the host records. A gadget is unlocked either by buying it in the lab with
/// money from inventory.Venit or by setting its fs key before Play(3). While a gadget cools down,
/// its button is drawn disabled beside a counter such as " (4)". Achievements are checked through
/// the fs alert counter, the lines recorded by myUtilMgr and the gold in inventory. Dialogs are
/// checked through their slide, their typed text and the shop they open.
/// </summary>
public class GadgetTests : GameTest
{
	// A turret with its steam jet child, as a level holds one.
	static JetAbur Turret(Vector3 pos)
	{
		GameObject t = new GameObject("Tureta");
		t.transform.position = pos;
		Scenes.Add<Rigidbody>(t);
		Scenes.Add<Collider>(t);
		GameObject j = new GameObject("turetaAbur");
		j.transform.parent = t.transform;
		JetAbur jet = Scenes.Add<JetAbur>(j);
		jet.emittor = Scenes.Add<ParticleEmitter>(j);
		jet.emittor.minEmission = 8;
		jet.myAudioSource = Scenes.Add<AudioSource>(j);
		Scenes.Add<Tureta>(t).texCursors = new Texture[5];
		return jet;
	}

	[Fact]
	public void ForceFieldBoughtInTheLabPushesBodiesAwayThenCoolsDown()
	{
		// Thirty money is enough for the lab upgrade bought below.
		inventory.Venit(30);
		GameObject p = Play(3);
		// Before the upgrade, the force field button is not drawn at all.
		Assert.DoesNotContain(Host.Drawn, d => d.image == "butForta1");
		Click("textButLab");
		Click("UPGRADE");
		Click("iconButClose");
		Host.Frame();
		Rigidbody gold = GameObject.Find("bilaGold_l1_0").rigidbody;
		Click("butForta1");
		// The gold ball is pushed away from the player: its velocity has a positive component
		// along the line from the player to it.
		Assert.True(Vector3.Dot(gold.velocity, gold.transform.position - p.transform.position) > 0);
		// Every press of the button is counted in butFFPress.
		Assert.Equal(1, fs.GetInt("butFFPress"));
		Host.Frame();
		Assert.True(Drawn(" (4)"));
		// During the cooldown the counter (4) is drawn with the button disabled. Within 241 more
		// frames the button is enabled again.
		Assert.False(Host.Drawn.First(d => d.image == "butForta1").enabled);
		Host.Frames(241);
		Assert.True(Host.Drawn.First(d => d.image == "butForta1").enabled);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EMPShocksATurretInRangeAndItsJetThenCoolsDown()
	{
		fs.SetInt("campElectro", 1);
		GameObject p = Play(3);
		// One turret sits 1.2 from the ball, inside the EMP's range, and the other sits 4 away,
		// outside it.
		JetAbur jet = Turret(p.transform.position + new Vector3(1.2f, 0, 0));
		JetAbur far = Turret(p.transform.position + new Vector3(-4, 0, 0));
		Host.Frame();
		Click("butEMP1");
		// Only the near turret's jet loses autoStart, and the EMP's cooldown then shows (8).
		Assert.False(jet.autoStart);
		Assert.True(far.autoStart);
		Host.Frame();
		Assert.True(Drawn(" (8)"));
		Host.Frames(200);
		// After 200 frames the shock has worn off and the jet starts on its own again.
		Assert.True(jet.autoStart);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InvisibilityFadesTheBallHidesItFromABombThenCoolsDown()
	{
		fs.SetInt("invizibilitate", 1);
		GameObject p = Play(3);
		Click("butInv1");
		GameObject bomb = Bomb(p.transform.position + new Vector3(1.5f, 0, 0));
		Host.Frames(50);
		// Fifty frames after the press, the ball's _Fadein is at most 0.25 and the invisibility
		// meter's base, cursorBaza0, is drawn.
		Assert.True(p.renderer.material.GetFloat("_Fadein") <= 0.25f);
		Assert.Contains(Host.Drawn, d => d.image == "cursorBaza0");
		// The bomb stays still while the ball is invisible, even after the cooldown counter (5)
		// appears.
		Assert.Equal(Vector3.zero, bomb.rigidbody.velocity);
		Assert.True(Until(() => Drawn(" (5)"), 30));
		Assert.Equal(Vector3.zero, bomb.rigidbody.velocity);
		Assert.True(Until(() => p.renderer.material.GetFloat("_Fadein") == 1, 60));
		Host.Frame();
		// Only once the ball is fully visible again (_Fadein 1) does the bomb start moving toward
		// it, in -x from its place at +1.5.
		Assert.True(bomb.rigidbody.velocity.x < 0);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BombBlastEngagesTheShieldWhichRecharges()
	{
		fs.SetInt("nivelScutBomba", 3);
		GameObject p = Play(3);
		Assert.True(Drawn("100%"));
		Bomb(p.transform.position + new Vector3(1.2f, 0, 0));
		// The blast lowers the shield below 100%.
		Assert.True(Until(() => !Drawn("100%"), 120));
		GUIDrawn shield = Host.Drawn.First(d => d.text.EndsWith("%"));
		// The remaining percent is read from the first drawn text that ends in %.
		int left = int.Parse(shield.text.TrimEnd('%'));
		Assert.InRange(left, 1, 99);
		Host.Frames(60);
		// Over 60 frames the shield must regain 5 or 6 points, so 63% becomes 68% or 69%. Both
		// values are accepted because the shown value is a whole number.
		Assert.True(Drawn((left + 5) + "%") || Drawn((left + 6) + "%"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ShieldMeterPicksItsOwnSpriteWhileTheInvisibilityMeterShows()
	{
		fs.SetInt("nivelScutBomba", 3);
		fs.SetInt("invizibilitate", 1);
		GameObject p = Play(3);
		Bomb(p.transform.position + new Vector3(1.2f, 0, 0));
		Assert.True(Until(() => !Drawn("100%"), 120));
		Click("butInv1");
		Host.Frames(55);
		// Each meter draws a base and then a fill, invisibility first: cursorBaza0 with cursor0,
		// then the shield's cursorBaza1 with cursor2. The exact sequence checks that the shield
		// does not reuse the invisibility meter's sprites.
		Assert.Equal(new[] { "cursorBaza0", "cursor0", "cursorBaza1", "cursor2" }, Host.Drawn.Where(d => d.image.StartsWith("cursor")).Select(d => d.image));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ButtonMilestoneShowsTheAchievementGivesGoldAndCountsTheAlertOnce()
	{
		fs.SetInt("campElectro", 1);
		// With 11 earlier presses, the press below makes 12, and that count must trigger the
		// apprentice achievement.
		fs.SetInt("butEMPPress", 11);
		Play(3);
		Click("butEMP1");
		Assert.True(Until(() => Drawn("Achieved: E.M.P. Apprentice"), 120));
		Assert.True(Said("[achievement] com.adv.fbl.rew_butEMPPress_0"));
		Assert.Equal(1, fs.GetInt("SL_alertNumber"));
		// The achievement's reward of 3 gold is paid within 300 frames.
		Assert.True(Until(() => inventory.CatiBani() == 3, 300));
		Host.Frames(600);
		// A 13th press, long after the banner has gone, is counted but shows no banner, raises no
		// alert and pays nothing, so the milestone fires only once.
		Click("butEMP1");
		Host.Frames(300);
		Assert.False(Drawn("Achieved:"));
		Assert.Equal(13, fs.GetInt("butEMPPress"));
		Assert.Equal(1, fs.GetInt("SL_alertNumber"));
		Assert.Equal(3, inventory.CatiBani());
		Assert.Empty(Host.errors);
	}

	// A trophy (trofeu) as a level holds one: a trigger on a spinning stand.
	static void Trophy(string name, Vector3 pos)
	{
		GameObject t = new GameObject(name);
		t.transform.position = pos;
		// As a trigger, the collider reports the ball's contact as a trigger event instead of a
		// collision. The trofeu gets a motorCircularSimplu on the same object.
		Scenes.Add<Collider>(t).isTrigger = true;
		Scenes.Add<AudioSource>(t);
		Scenes.Add<trofeu>(t).motor = Scenes.Add<motorCircularSimplu>(t);
	}

	[Fact]
	public void TrophyUnlocksItsAchievementOnceAndViewOpensTheAchievementsScreen()
	{
		// The level is loaded twice and the ball rolled into Ruby each time, yet the achievement
		// must be reported once and the alert counted once.
		for (int i = 0; i < 2; i++)
		{
			GameObject p = Play(4);
			Trophy("Ruby", p.transform.position + new Vector3(-2, 0, 0));
			p.rigidbody.velocity = new Vector3(-3, 0, 0);
			Host.Frames(60);
		}
		Assert.Equal(1, myUtilMgr.lines.Count(l => l == "[achievement] com.adv.fbl.rew_trof_Ruby"));
		Assert.Equal(1, fs.GetInt("SL_alertNumber"));
		Host.LoadLevel(4);
		Host.Frames(10);
		// Emerald is placed on the ball itself, so the ball meets it without rolling.
		Trophy("Emerald", GameObject.FindWithTag("Player").transform.position);
		Assert.True(Until(() => Drawn("Achieved: Emerald Diamond"), 120));
		Assert.Equal(2, fs.GetInt("SL_alertNumber"));
		Click("View!");
		// View! clears the alert counter and opens the achievements screen through the leaderboard
		// call.
		Assert.Equal(0, fs.GetInt("SL_alertNumber"));
		Assert.True(Said("[leaderboard] achievements"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TextDialogSlidesInTypesAndSendsItsIdToItsListeners()
	{
		Host.LoadLevel(3);
		GameObject p = GameObject.FindWithTag("Player");
		// This shows the invisibility button even though the gadget is not owned, so pressing it
		// opens the dialog.
		p.GetComponent<GameController>().butInvizibilitateViz = true;
		Host.Frames(10);
		// One touch begins and is released before the button is pressed.
		Host.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(400, 240) });
		Host.Frame();
		Host.SetTouches();
		Click("butInv0");
		Host.Frame();
		// The window's y is read on the dialog's first frame. Thirty frames later it is more than
		// 100 smaller, so the window has slid.
		float top = Host.Drawn.First(d => d.kind == "window" && d.rect.y > 0).rect.y;
		Host.Frames(30);
		Assert.True(Host.Drawn.First(d => d.kind == "window" && d.rect.y > 0).rect.y < top - 100);
		Assert.True(Until(() => Drawn("Enable from"), 90));
		// The text is typed out: its start appears before the whole sentence does.
		Assert.False(Drawn("Enable from the Lab!"));
		Assert.True(Until(() => Drawn("Enable from the Lab!"), 30));
		// Go! opens the shop on the Stealth item, and the chosen tab is saved in shpCurTab.
		Click("Go!");
		Host.Frame();
		Assert.True(Drawn("Stealth"));
		Assert.Equal(1, fs.GetInt("shpCurTab", -1)); // DEFENSIVE
		Click("iconButClose");
		textDialog text = p.GetComponent<textDialog>();
		text.showDialog("Closable", -2, -1, false);
		Host.Frames(30);
		Click("butClose");
		Assert.True(Until(() => !text.isVisibleNow(), 600)); // it slides out slowly
		// When this timed dialog with id 111 ends, its id reaches the shop, which opens on Force
		// Field.
		text.showDialog("Timed", 111, 1, false);
		Assert.True(Until(() => p.GetComponent<shop>().isOpen(), 120));
		Host.Frame();
		Assert.True(Drawn("Force Field"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TutorialWelcomesWaitsForCalibrationStartsPlayAndPromptsAfterTheSecondSave()
	{
		Host.LoadLevel(2);
		GameObject p = GameObject.FindWithTag("Player");
		// Each of the first three steps waits for its (n/4) marker and is advanced with Next.
		foreach (string step in new[] { "(1/4)", "(2/4)", "(3/4)" })
		{
			Assert.True(Until(() => Drawn(step), 200), step);
			Click("Next");
		}
		Assert.True(Until(() => Drawn("Hit the CALIBRATION button and let's go!\n(4/4)"), 200));
		Host.Frames(60);
		// The ball stays kinematic until calibration, so it cannot roll during the tutorial text.
		Assert.True(p.rigidbody.isKinematic);
		// Clicking the dial calibrates: isAccCalibrated becomes 1 and the ball's physics resumes.
		Click("cadranTex");
		Assert.True(Until(() => Drawn("Good, now tilt your device to collect some GOLD balls!"), 200));
		Assert.False(p.rigidbody.isKinematic);
		Assert.Equal(1, fs.GetInt("isAccCalibrated"));
		// Full vertical tilt rolls the ball until SAVED is drawn.
		Host.SetAxis("Vertical", 1);
		Assert.True(Until(() => Drawn("SAVED"), 200));
		Host.SetAxis("Vertical", 0);
		p.rigidbody.velocity = Vector3.zero; // stopped short of the level ball, which it would push into the water
		Assert.True(Until(() => Drawn("If you fall off the table, you will be respawned here"), 200));
		Assert.True(Drawn("01 : 2"));
		Assert.Empty(Host.errors);
	}
}
