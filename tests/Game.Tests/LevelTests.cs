// Playing a level (jobs 18-27): each level scene built by the example, started as a player does, driven
// with touches, tilt, axes, GUI clicks and native dialog answers.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	// One frame with one finger on the screen.
	static void Touch(TouchPhase phase)
	{
		Host.SetTouches(new Touch { phase = phase, position = new Vector2(400, 240) });
		Host.Frame();
	}


	[Fact]
	public void LevelWaitsForATouchThenRunsItsTimer()
	{
		// The scene is loaded directly rather than through Play, so the level waits at its start
		// prompt and the ball stays kinematic until the screen is touched.
		Host.LoadLevel(3);
		Host.Frames(60);
		GameObject p = GameObject.FindWithTag("Player");
		Assert.True(Drawn("TOUCH TO  START"));
		Assert.True(p.rigidbody.isKinematic);
		// The touch frame plus the 89 frames after it make 90 frames of running level, and by then
		// the clock must read 01 : 28.
		Touch(TouchPhase.Began);
		Host.SetTouches();
		Host.Frames(89);
		Assert.False(Drawn("TOUCH TO  START"));
		Assert.True(Drawn("01 : 28"));
		Assert.False(p.rigidbody.isKinematic);
		// Starting the level saves scene 3 as the last level played.
		Assert.Equal(3, fs.GetInt("ultimulNivel"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheStartHoldsThePhoneFlatSoTheFirstLevelCalibratesLevel()
	{
		// Zero tilt is set before Program.Main runs, so the first level starts with whatever zero
		// acceleration gives and saves 0 as its calibration.
		Host.SetAcceleration(Vector3.zero); // whatever the engine read before the program started
		TextWriter output = Console.Out;
		// Program.Main reads its commands from Console.In: 200 frames, a tap on butPlay, 200 more
		// frames, then quit. Its output is thrown away, and the finally block puts the console
		// back even if Main throws.
		Console.SetIn(new StringReader("frames 200\ntap butPlay\nframes 200\nquit\n"));
		Console.SetOut(TextWriter.Null);
		try { Program.Main(); }
		finally { Console.SetOut(output); }
		// The play tap leads to scene 2 because level 3 is still locked; MenuTests checks the same
		// rule.
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(0, fs.GetFloat("calibAccfAlpha", -1));
	}

	[Fact]
	public void CalibratedTiltAndTheAxesMoveTheBallAndATouchBrakes()
	{
		// The phone lies flat when the level starts. A 0.3 tilt on x must then roll the ball to
		// the right.
		Host.SetAcceleration(new Vector3(0, 0, -1));
		GameObject p = Play(3);
		Host.SetAcceleration(new Vector3(0.3f, 0, -1));
		Host.Frames(30);
		Assert.True(p.rigidbody.velocity.x > 0.5f);
		// Calibration uses the tilt read at that moment, so (0.3, 0, -1) becomes the new zero.
		// From here the x velocity must hold steady to three decimals, and the next tilt is
		// measured against it.
		Click("butSkin"); // the calibration dial, a button drawn with only its style
		Assert.Equal(1, fs.GetInt("isAccCalibrated"));
		Assert.Equal(1f, fs.GetFloat("calibAccY", 0), 3);
		Vector3 v = p.rigidbody.velocity;
		Host.Frames(30);
		Assert.Equal(v.x, p.rigidbody.velocity.x, 3);
		Host.SetAcceleration(new Vector3(0.1f, 0.3f, -1));
		Host.Frames(30);
		Assert.True(p.rigidbody.velocity.x < v.x - 0.5f && p.rigidbody.velocity.z > 0.5f);
		// The Horizontal axis can drive the ball left faster than the tilt pushes it right.
		Host.SetAxis("Horizontal", -1);
		Host.Frames(30);
		Assert.True(p.rigidbody.velocity.x < -1);
		float speed = p.rigidbody.velocity.magnitude;
		// A Began frame followed by a Stationary frame keeps a finger held. After 30 frames the
		// ball must be below 70% of its speed before the touch.
		Touch(TouchPhase.Began);
		Touch(TouchPhase.Stationary);
		Host.Frames(30);
		Assert.True(p.rigidbody.velocity.magnitude < speed * 0.7f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CameraFollowsZoomsShakesLooksAndChangesItsFieldOfView()
	{
		GameObject p = Play(3);
		Transform cam = Camera.main.transform;
		camFollow follow = cam.GetComponent<camFollow>();
		// The ball is driven forward for 20 frames, then given 150 frames to let the camera
		// settle. The camera must then sit 3 to 7 units behind the ball on z and aim at it. A dot
		// product above 0.999 allows about 2.6 degrees of error.
		Host.SetAxis("Vertical", 1);
		Host.Frames(20);
		Host.SetAxis("Vertical", 0);
		Host.Frames(150);
		Assert.InRange(p.transform.position.z - cam.position.z, 3, 7);
		Assert.True(Vector3.Dot(cam.forward, (p.transform.position - cam.position).normalized) > 0.999f);
		float far = Vector3.Distance(cam.position, p.transform.position);
		// Dragging 300 pixels down sets the zoom offset to -2 on z. The camera must then end up
		// more than 1 unit closer to the ball.
		Program.Drag(0, -300);
		Host.Frames(30);
		Assert.Equal(-2, follow.camOffset.z);
		Assert.True(Vector3.Distance(cam.position, p.transform.position) < far - 1);
		// Over the 20 shake frames, the camera's height above the ball must vary by more than 0.5.
		follow.CameraShake(20, 1, 1);
		float low = 99, high = -99;
		for (int i = 0; i < 20; i++) { Host.Frame(); low = Mathf.Min(low, cam.position.y - p.transform.position.y); high = Mathf.Max(high, cam.position.y - p.transform.position.y); }
		Assert.True(high - low > 0.5f);
		Transform ball = GameObject.Find("bilaNivel").transform;
		// Forty frames after LookAtMe, the camera must aim at the level ball. Thirty frames later
		// the field of view must be 45.
		follow.LookAtMe(ball, 2, 2);
		Host.Frames(40);
		Assert.True(Vector3.Dot(cam.forward, (ball.position - cam.position).normalized) > 0.999f);
		Host.Frames(30);
		Assert.Equal(45, Camera.main.fieldOfView);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TimerCountsDownSpeaksAndEndsInTimesUpNitroSlowsIt()
	{
		// With five slowers owned, the clock still reads 01 : 29 after 99 frames. The count is
		// then set back to 0 and the level replayed, so the later timings use the plain clock.
		fs.SetInt("incetinitor", 5);
		Play(3);
		Host.Frames(99);
		Assert.True(Drawn("01 : 29"));
		fs.SetInt("incetinitor", 0);
		GameObject p = Play(3);
		GameController game = p.GetComponent<GameController>();
		// Only a reference to the player's list of played clips is kept. It is read again after
		// each stretch of frames to see which warnings have been spoken.
		System.Collections.Generic.List<AudioClip> said = p.GetComponent<AudioSource>().played;
		// These counts assume 60 frames a second. After 27 seconds the clock shows 01 : 02 and the
		// one-minute warning has not played yet; it plays within the next 2 seconds. The 30-second
		// warning plays 30 seconds later and the 10-second warning 20 seconds after that.
		Host.Frames(60 * 27);
		Assert.True(Drawn("01 : 02"));
		Assert.DoesNotContain(game.vo1minRemaining, said);
		Host.Frames(60 * 2);
		Assert.Contains(game.vo1minRemaining, said);
		Host.Frames(60 * 30);
		Assert.Contains(game.vo30sRemaining, said);
		Assert.DoesNotContain(game.vo10sRemaining, said);
		Host.Frames(60 * 20);
		Assert.Contains(game.vo10sRemaining, said);
		// Once time runs out the level ball is removed, so Find returns null.
		Assert.True(Until(() => Drawn("FAIL - TIME'S UP!"), 60 * 15));
		Assert.Null(GameObject.Find("bilaNivel"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CheckpointSavesAndTheBallRespawnsThereFromFallsWaterAndOutOfBounds()
	{
		// The player starts with 500 XP, so each lost XP shows in the counts below.
		inventory.VenitXP(500);
		GameObject p = Play(3);
		Vector3 check = GameObject.Find("checkpoint").transform.position;
		Host.Frames(120);
		Host.SetAxis("Vertical", 1);
		Host.Frames(60);
		Host.SetAxis("Vertical", 0);
		// Driving forward from the start reaches the checkpoint, which must show SAVED.
		Assert.True(Until(() => Drawn("SAVED"), 60));
		p.rigidbody.velocity = new Vector3(8, 0, 0);
		// Being pushed off the side past x 4 must put the ball back exactly at the checkpoint. One
		// frame later 5 XP are gone, and the displayed XP value catches up with it later.
		Assert.True(Until(() => p.transform.position.x > 4, 60));
		Assert.True(Until(() => p.transform.position == check, 90));
		Host.Frame();
		Assert.Equal(495, inventory.CatXP());
		Assert.True(Until(() => fs.GetInt("zcorJucatorAparent") == 495, 300));
		// A fall into the water also respawns the ball at the checkpoint, but it costs no XP.
		p.rigidbody.velocity = new Vector3(1.2f, 0, 6); // past the level ball, into the water
		Assert.True(Until(() => p.transform.position.z > 14, 120));
		Assert.True(Until(() => p.transform.position == check, 120));
		Assert.Equal(495, inventory.CatXP());
		// A launch at -500 on z leaves the level bounds. Within 20 frames the ball must be back at
		// the checkpoint, and XP must then drop to 491.
		p.rigidbody.velocity = new Vector3(0, 0, -500);
		Host.Frames(20);
		Assert.Equal(check, p.transform.position);
		Assert.True(Until(() => inventory.CatXP() == 491, 120));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BallPushesTheLevelBallIntoTheWaterWhichWinsGivesItsXPAndUnlocksTheNextLevel()
	{
		// The level is started by tapping the ball itself and then tilting forward. This pushes
		// the level ball into the water, which gives +30 XP, wins, and unlocks scene 4.
		Host.LoadLevel(3);
		Host.Frames(10);
		Assert.True(Program.Tap("Player"));
		Program.Tilt(0, 0.3f);
		Assert.True(Until(() => Drawn("+30 XP"), 300));
		Assert.Equal(30, inventory.CatXP());
		Assert.True(Until(() => Drawn("SUCCESS - BOMB DEFUSED!"), 120));
		Assert.Equal(1, fs.GetInt("descuiat4"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BombReachingTheLevelBallExplodesItAndLoses()
	{
		Play(3);
		// The bomb is placed 1.5 units behind the level ball on z, and a box 2 units to its side
		// catches the blast. Driving forward brings the bomb to the ball.
		Bomb(GameObject.Find("bilaNivel").transform.position - new Vector3(0, 0, 1.5f));
		GameObject box = MoverTests.Obj("cutie", GameObject.Find("bilaNivel").transform.position + new Vector3(2, 0, 0), 0.5f, typeof(Rigidbody), typeof(Collider));
		Host.SetAxis("Vertical", 1);
		Assert.True(Until(() => Drawn("FAIL - BOMB EXPLODED!"), 600));
		Assert.True(box.rigidbody.velocity.y > 1, "the blast lifts what is near"); // the bomb's own push lifts it by 0.1
		Assert.Null(GameObject.Find("bilaNivel"));
		Assert.Null(GameObject.Find("bilaBomba"));
		// A lost level leaves scene 4 locked.
		Assert.Equal(0, fs.GetInt("descuiat4"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StatsWindowShowsTheResultKeepsTheStarsAndGoesToTheNextLevel()
	{
		Play(3);
		// These axis values steer the ball to the gold pickup. The level ball is then sent into
		// the water at 4 units a second on z.
		Host.SetAxis("Horizontal", 0.47f);
		Host.SetAxis("Vertical", 0.75f);
		Assert.True(Until(() => Drawn("+1 GOLD"), 120));
		Host.SetAxis("Horizontal", 0);
		Host.SetAxis("Vertical", 0);
		Host.Frames(300);
		GameObject.Find("bilaNivel").rigidbody.velocity = new Vector3(0, 0, 4);
		Assert.True(Until(() => Drawn("SUCCESS - BOMB DEFUSED!"), 240));
		Host.Frames(180);
		// The stats window shows one gold of three, 38 XP and 00 : 05. The saved best score is 68
		// and the stars are kept as 3. The leaderboard gets level 2 for scene 3, because levels
		// are numbered one below their scene, as in "Level 2 - PAUSED".
		Assert.True(Drawn("1 / 3") && Drawn("38XP") && Drawn("00 : 05"));
		Assert.Equal(68, fs.GetInt("maxHXPScore3"));
		Assert.Equal(3, fs.GetInt("stele_nivel3"));
		Assert.True(Said("[leaderboard] submit score 68 level 2 xp 68"));
		Click("NEXT >>");
		Host.Frame();
		Assert.Equal(4, Application.loadedLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PauseMenuStopsTimeAndSoundsAndResumes()
	{
		GameObject p = Play(3);
		AudioSource ballSound = GameObject.Find("bilaNivel").GetComponent<AudioSource>();
		// The pause button stops time and switches the music to the in-game menu clip. The clock
		// must still read 01 : 29 after 60 paused frames.
		Click("textButPauza");
		Host.Frame();
		Assert.True(Drawn("Level 2 - PAUSED"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(p.GetComponent<hud>().musicIGM, p.GetComponent<AudioSource>().clip);
		Host.Frames(60);
		Assert.True(Drawn("01 : 29"));
		Click("RESUME");
		Host.Frame();
		Assert.False(Drawn("PAUSED"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(ballSound.isPlaying);
		// Escape also pauses, and it stops the level ball's sound that RESUME had started again.
		// The LAB button opens the shop over the pause menu.
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Assert.True(Drawn("Level 2 - PAUSED"));
		Assert.False(ballSound.isPlaying);
		Click("LAB");
		Assert.True(p.GetComponent<shop>().isOpen());
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData("RESTART", 3)]
	[InlineData("PREV LEVEL", 2)]
	[InlineData("NEXT LEVEL", 4)]
	[InlineData("MAIN MENU", 1)]
	public void PauseMenuButtonsLoadTheirScenes(string button, int scene)
	{
		// Scene 4 is unlocked in advance, so NEXT LEVEL loads it without an unlock prompt.
		fs.SetInt("descuiat4", 1);
		Play(3);
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Click(button);
		Host.Frames(60);
		Assert.Equal(scene, Application.loadedLevel);
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(3, "NEXT LEVEL", "Level 3 is LOCKED!", "MSG_WILL_UNLOCK", 4)]
	[InlineData(4, "PREV LEVEL", "Level 2 is LOCKED!", "MSG_WILL_UNLOCK_LAST", 3)]
	public void InLevelUnlockWithEnoughGoldUnlocksAndLoadsTheLevel(int from, string button, string title, string msg, int to)
	{
		// With 50 gold, the 30-gold unlock leaves 20. The prompt goes to myUtilMgr.lines,
		// Program.Confirm answers yes, and the unlock counter goes to 1. Going back from scene 4
		// names scene 3 ("Level 2") and ends its prompt with MSG_WILL_UNLOCK_LAST.
		inventory.Venit(50);
		Play(from);
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Click(button);
		Assert.Contains(title + " | Unlock For 30 Gold Balls? | yes -> " + msg, myUtilMgr.lines.Last());
		Assert.True(Program.Confirm());
		Host.Frames(60);
		Assert.Equal(to, Application.loadedLevel);
		Assert.Equal(1, fs.GetInt("descuiat" + to));
		Assert.Equal(20, inventory.CatiBani());
		Assert.Equal(1, fs.GetInt("deCateOriALuatUnlock"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InLevelUnlockShortOfGoldOpensTheShopAndAsksAgainWhenItCloses()
	{
		// With 10 gold the player is 20 short, so saying yes opens the shop instead. The recorded
		// lines are cleared so that Last() after closing the shop can only be the prompt asked
		// again. Nothing is unlocked and scene 3 stays loaded.
		inventory.Venit(10);
		GameObject p = Play(3);
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Click("NEXT LEVEL");
		Assert.True(Program.Confirm());
		Assert.True(p.GetComponent<shop>().isOpen());
		Assert.True(Drawn("You need 20 more GoldBalls!"));
		myUtilMgr.lines.Clear();
		Click("iconButClose");
		Assert.False(p.GetComponent<shop>().isOpen());
		Assert.Contains("Level 3 is LOCKED! | Unlock For 30 Gold Balls? | yes -> MSG_WILL_UNLOCK", myUtilMgr.lines.Last());
		Assert.Equal(0, fs.GetInt("descuiat4"));
		Assert.Equal(3, Application.loadedLevel);
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData("REPLAY", 3)]
	[InlineData("<< PREV", 2)]
	[InlineData("NEXT >>", 4)]
	[InlineData("butSkinShop", 3)]
	public void LoseWindowReplaysGoesBackUnlocksTheNextLevelOrOpensTheLab(string button, int scene)
	{
		// Each case starts from a level lost to the bomb, with 30 gold. Only NEXT >> asks to
		// unlock, and saying yes spends all 30. The other buttons keep the gold, and only
		// butSkinShop opens the shop.
		inventory.Venit(30);
		Play(3);
		Bomb(GameObject.Find("bilaNivel").transform.position - new Vector3(0, 0, 1.5f));
		Host.SetAxis("Vertical", 1);
		Assert.True(Until(() => Drawn("FAIL - BOMB EXPLODED!"), 600));
		Click(button);
		if (scene == 4)
		{
			Assert.Contains("Next level ( 3 ) is LOCKED! | To advance", myUtilMgr.lines.Last());
			Assert.True(Program.Confirm());
		}
		Host.Frames(60);
		Assert.Equal(scene, Application.loadedLevel);
		Assert.Equal(scene == 4 ? 0 : 30, inventory.CatiBani());
		Assert.Equal(button == "butSkinShop", GameObject.FindWithTag("Player").GetComponent<shop>().isOpen());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TrainingLevelRunsWithoutATimerAndTeachesTheGadgets()
	{
		// The last level played is set to 5 before the training scene loads, and it must still be
		// 5 at the end. The training level never saves itself as the last level and never runs its
		// clock down from 01 : 30.
		fs.SetInt("ultimulNivel", 5);
		GameObject p = Play(14);
		Host.Frames(120);
		Assert.True(Drawn("01 : 30"));
		Assert.True(p.GetComponent<GameController>().IsTrainingLevel());
		Assert.Equal(0, fs.GetInt("campFortaTemporar", -1));
		Host.SetAxis("Horizontal", -1);
		// Steering left sets the temporary force-field flag. The force button must be drawn within
		// 5 frames of that, and then the force and bomb-shield lessons each set their flag.
		Assert.True(Until(() => fs.GetInt("campFortaTemporar") == 1, 120));
		Assert.True(Until(() => Host.Drawn.Any(d => d.image == "butForta1"), 5));
		Assert.True(Until(() => fs.GetInt("trainForceCompleted") == 1, 120));
		Assert.True(Until(() => fs.GetInt("nivelScutBombaTemporar") == 1, 300));
		Assert.True(Drawn("01 : 30"));
		Assert.Equal(5, fs.GetInt("ultimulNivel"));
		Assert.Empty(Host.errors);
	}
}
