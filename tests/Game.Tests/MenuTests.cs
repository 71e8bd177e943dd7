// The menus (jobs 1-11): the splash, the main menu's 3D buttons, the level select, the about and help
// screens and the back key, built by the example's scene code and driven by frames, taps and keys.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// Taps a 3D button and runs the frames its press and its handler take.
	static void Tap(string name, int frames = 60) { Assert.True(Program.Tap(name)); Host.Frames(frames); }

	static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// A button counts as at a place when it is within 0.02 units of it.
	/// </summary>
	static bool At(string name, float x, float y, float z) { return (Pos(name) - new Vector3(x, y, z)).magnitude < 0.02f; }
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	[Fact]
	public void SplashHidesTheLogoAndLoadsTheMenuTwoFramesOn()
	{
		Host.LoadLevel(0);
		// The logo must still show after two frames. The third frame hides it and loads the main
		// menu scene, 1.
		Host.Frames(2);
		Assert.False(Said("splash logo hidden"));
		Host.Frame();
		Assert.True(Said("splash logo hidden"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("MainMenuController"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EachLaunchIsCountedAndTheFifthOpensTheShareLinks()
	{
		for (int launch = 1; launch <= 5; launch++)
		{
			// Each launch resets the host and reloads the prefs from storage, so the launch count
			// carries over as it would across real starts. Only the fifth launch slides the share
			// panel out to x 7.5.
			Host.Reset();
			PreviewLabs.PlayerPrefs.Load();
			Host.LoadLevel(0);
			Host.Frames(200);
			Assert.Equal(launch, fs.GetInt("nrLansari"));
			Assert.Equal(launch == 5, At("pistonShare", 7.5f, 0, 0));
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MainMenuSlidesItsButtonsInAndAppliesTheSavedMute()
	{
		// The mute is saved before the menu loads. The buttons start below y -5 and must reach (0,
		// 2, 0) within 150 frames, with the wheel at 90 degrees, the volume at 0 and the audioOff
		// material showing.
		fs.SetInt("optsMUTE", 1);
		Host.LoadLevel(1);
		Host.Frames(2);
		Assert.True(Pos("butPlay").y < -5);
		Host.Frames(150);
		Assert.True(At("butPlay", 0, 2, 0));
		Assert.True(Get<mainScreen>("mainScreen").isVisible);
		Assert.Equal(90, GameObject.Find("mmWheel").transform.eulerAngles.z, 1);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("audioOff", Get<Renderer>("butAudio").material.name);
		Assert.True(Said("banner hidden (forced)") && Said("get settings (forced)") && Said("[ads] init"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AudioButtonFlipsAndSavesTheMute()
	{
		Menu();
		Tap("butAudio");
		// Reloading from storage proves the mute was written, not only held in memory. Each
		// default is the opposite of the expected value, so a missing key fails the check.
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(1, fs.GetInt("optsMUTE", 0));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("audioOff", Get<Renderer>("butAudio").material.name);
		Tap("butAudio");
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(0, fs.GetInt("optsMUTE", 1));
		Assert.Equal(1, AudioListener.volume);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SocialAndScoreButtonsReachTheirNativeCalls()
	{
		fs.SetInt("SL_alertNumber", 3);
		Menu();
		// The second share tap comes 34 frames in, while the panel is still sliding out. The panel
		// then goes back in to x 15.5, and the third tap opens it again.
		Tap("butShare", 34);
		Tap("butShare", 120); // while the panel is still sliding out: it goes back in once out
		Assert.True(At("pistonShare", 15.5f, 0, 0));
		Tap("butShare");
		Tap("butOptions");
		// Pairs of a button name and the output line its tap must produce, read two at a time by
		// the loop. Before the loop the alert number is set to 3, and afterwards it must be
		// cleared to 0.
		string[] expect = { "butFB", "Share on FaceBook and get 20 Gold Balls?", "butTW", "Spread the word on Twitter and get 10 Gold Balls?",
			"butGoogPlus", "Share on Google+ and get 15 Gold Balls?", "butShareThis", "[open] share sheet", "butFBPage", "[open] facebook page",
			"butShareMenu", "[dialog] Share", "butRate", "[open] store rating page", "butScores", "[leaderboard] scores",
			"butAwards", "[leaderboard] achievements", "butProfile", "[dialog] Profile" };
		for (int i = 0; i < expect.Length; i += 2)
		{
			Tap(expect[i]);
			Assert.True(Said(expect[i + 1]), expect[i]);
		}
		Assert.True(Said("yes -> MSG_DO_FB_SAY"));
		Assert.Equal(0, fs.GetInt("SL_alertNumber", -1));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlayLoadsTheFirstLevelUntilLevelThreeIsUnlockedThenOpensTheLevelSelect()
	{
		Menu();
		// While scene 3 is locked, Play loads level scene 2. Once scene 3 is unlocked, Play stays
		// in the menu scene and opens the level select instead, with butLevel2 in the first slot
		// and the play button sunk below y -5.
		Tap("butPlay", 200);
		Assert.Equal(2, Application.loadedLevel);
		fs.SetInt("descuiat3", 1);
		Menu();
		Tap("butPlay", 150);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Get<newLevelsScreen>("levelsScreen").isVisible);
		Assert.True(At("butLevel2", -1.5f, 1.5f, 0));
		Assert.True(Pos("butPlay").y < -5);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LevelSelectPagesAndLoadsOrOffersToUnlock()
	{
		newLevelsScreen ls = Levels();
		// Dragging 100 pixels left moves to carousel page 1, where butLevel6 takes the slot that
		// butLevel2 held on page 0.
		Program.Drag(-100, 0);
		Host.Frames(60);
		Assert.Equal(1, ls.curCarouselSlot);
		Assert.True(At("butLevel6", -1.5f, 1.5f, 0));
		Tap("butNext");
		Assert.Equal(2, ls.curCarouselSlot);
		Tap("butPrev");
		Tap("butPrev");
		Assert.Equal(0, ls.curCarouselSlot);
		// With one unlock already bought, locked scene 4 costs 60. The server hint saved in
		// srvHint0 must show as a toast when scene 3 loads.
		fs.SetInt("deCateOriALuatUnlock", 1);
		Tap("butLevel4");
		Assert.True(Said("[dialog] Level 3 is LOCKED! | Unlock For 60 Gold Balls? | yes -> MSG_UNLK_MENU|4"));
		fs.SetInt("srvNumHints", 1);
		fs.SetString("srvHint0", "Mind the bombs");
		Tap("butLevel3", 200);
		Assert.True(Said("Loading LEVEL 2") && Said("[toast] Mind the bombs"));
		Assert.Equal(3, Application.loadedLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void UnlockFromTheMenuPaysAndLoadsOrOpensTheShopForTheRest()
	{
		// With one unlock taken, 100 gold pays the 60 price for scene 5, leaving 40, and the count
		// becomes 2. The next unlock then costs 90, so the prices in these tests go 30, 60, 90.
		// Being 50 short opens the shop on tab 3 and unlocks nothing.
		inventory.Venit(100);
		fs.SetInt("deCateOriALuatUnlock", 1);
		Levels();
		Tap("butLevel5");
		Assert.True(Program.Confirm());
		Assert.Equal(1, fs.GetInt("descuiat5", 0));
		Assert.Equal(40, inventory.CatiBani());
		Assert.Equal(2, fs.GetInt("deCateOriALuatUnlock", 0));
		Assert.True(Said("Loading LEVEL 4"));
		Assert.Equal(5, Application.loadedLevel);
		Levels();
		Tap("butLevel4");
		Assert.True(Said("Unlock For 90 Gold Balls?"));
		Assert.True(Program.Confirm());
		Host.Frame();
		Assert.True(Get<shop>("Player").isOpen());
		Assert.Equal(3, fs.GetInt("shpCurTab", 0));
		Assert.True(Drawn("You need 50 more GoldBalls!"));
		Assert.Equal(0, fs.GetInt("descuiat4", 0));
		Assert.Equal(40, inventory.CatiBani());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AboutScrollsTheCreditsWithTheServerTextsAndGoesBack()
	{
		// The server-side about texts are read from prefs by index 0, along with each one's
		// position and size.
		fs.SetString("srvAboutTextLabel0", "Thanks from the server");
		fs.SetFloat("srvAboutPosTextLabelY0", 140);
		fs.SetString("srvAboutTextLink0", "Our blog");
		fs.SetString("srvAboutTextLinkURL0", "http://blog.example/");
		fs.SetFloat("srvAboutPosTextLinkY0", 170);
		fs.SetFloat("srvAboutPosTextLinkW0", 200);
		fs.SetFloat("srvAboutPosTextLinkH0", 30);
		Menu();
		Tap("butShare", 34);
		// The About tap comes 34 frames after Share, while the share panel is still sliding out.
		// The panel must still finish going in.
		Tap("butAbout", 90); // the main screen closes while the share panel still slides out
		Assert.True(Drawn("CREDITS") && Drawn("Thanks from the server") && Drawn("BACK"));
		// Clicking the link opens its URL, which the host records in Host.urls. The CREDITS title
		// then moves up the screen as the credits scroll.
		Click("Our blog");
		Assert.Equal(new[] { "http://blog.example/" }, Host.urls);
		float y = Host.Drawn.First(d => d.text == "CREDITS").rect.y;
		Host.Frames(30);
		Assert.True(At("pistonShare", 15.5f, 0, 0));
		Assert.True(Host.Drawn.First(d => d.text == "CREDITS").rect.y < y);
		Assert.True(Program.Click("BACK"));
		Host.Frames(120);
		Assert.False(Drawn("CREDITS"));
		Assert.True(Get<mainScreen>("mainScreen").isVisible);
		Assert.True(At("butPlay", 0, 2, 0));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HelpScreenShowsThroughTheStackAndMoreTogglesItsExtraPart()
	{
		MainMenu menu = Menu();
		// The help screen is pushed onto the menu's screen stack directly, since no main-menu
		// button opens it. Each tap on More moves piston4 between y -2 and y -12, and Escape pops
		// the help screen back to the main one.
		menu.StartCoroutine(menu.PushScreen(Get<helpScreen>("helpScreen")));
		Host.Frames(240);
		Assert.True(At("piston1", 0, 4, 0));
		Assert.True(At("piston4", 0, -2, 0));
		Tap("butMore", 120);
		Assert.True(At("piston4", 0, -12, 0));
		Tap("butMore", 120);
		Assert.True(At("piston4", 0, -2, 0));
		Host.PressKey(KeyCode.Escape);
		Host.Frames(180);
		Assert.True(Pos("piston1").y > 8);
		Assert.True(Get<mainScreen>("mainScreen").isVisible);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BackKeyClosesTheShopPopsAScreenAndQuitsFromTheMainScreen()
	{
		Levels();
		// Confirming the locked level 4 with no gold opens the shop. Escape then closes the shop
		// first, pops the level select second, and quits from the main screen third. The quit
		// waits for a fade that takes between 30 and 60 frames, and ends with _Fadein at 1.
		Tap("butLevel4");
		Program.Confirm();
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.False(Get<shop>("Player").isOpen());
		Host.PressKey(KeyCode.Escape);
		Host.Frames(150);
		Assert.True(Get<mainScreen>("mainScreen").isVisible);
		Assert.False(Get<newLevelsScreen>("levelsScreen").isVisible);
		Host.PressKey(KeyCode.Escape);
		Host.Frames(30);
		Assert.False(Host.quit);
		Host.Frames(30);
		Assert.True(Host.quit);
		Assert.Equal(1, GameObject.Find("fadein").renderer.material.GetFloat("_Fadein"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HelpButtonLoadsTheTrainingLevel()
	{
		Menu();
		Tap("butHelp", 200);
		Assert.Equal(14, Application.loadedLevel);
		Assert.True(Said("Loading TRAINING"));
		Assert.Empty(Host.errors);
	}

	// ---- rules the jobs rest on ----

	[Theory]
	[InlineData(1, "Like us | Like our FaceBook", "MSG_DO_FB_LIKE")]
	[InlineData(2, "FaceBook | Share on FaceBook? ( Get", "MSG_DO_FB_SAY")]
	public void FacebookOffersALikeAfterTheGiftThenThePlainShare(int fbPost, string text, string msg)
	{
		// With FBpost at 1 the Facebook button offers a like; at 2 it offers the plain share.
		// Tweeter set to 1 means the tweet no longer promises gold.
		fs.SetInt("FBpost", fbPost);
		fs.SetInt("Tweeter", 1);
		Menu();
		Tap("butShare");
		Tap("butFB");
		Assert.True(Said(text) && myUtilMgr.lastConfirm == msg);
		Tap("butTW");
		Assert.True(Said("Tweet | Spread the word on Twitter ?") && !Said("Gold Balls"));
	}

	[Fact]
	public void AutoLoadLevelsOpensTheLevelSelectOnceAndClearsTheFlag()
	{
		// The flag opens the level select in place of the main screen. It must be saved back as 0
		// so the level select only opens this way once.
		fs.SetInt("autoLoadLevels", 1);
		Host.LoadLevel(1);
		Host.Frames(150);
		Assert.True(Get<newLevelsScreen>("levelsScreen").isVisible);
		Assert.False(Get<mainScreen>("mainScreen").isVisible);
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(0, fs.GetInt("autoLoadLevels", 1));
	}

	[Fact]
	public void LevelTwoIsAlwaysOpenAndLoadsWithoutALevelLine()
	{
		Levels();
		// Scene 2 is open from the start. It loads without a LEVEL loading line or any dialog.
		Tap("butLevel2", 200);
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(Said("Loading LEVEL") || Said("[dialog]"));
	}
}
