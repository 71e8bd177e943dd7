// The native layer's answers (jobs 12-17): messages sent to the scene's own object holding playerMesaje
// (and MainMenu in the menu), as the phone's native layer sends them, or confirmed from the dialog that
// offers them; the ad banner's timing.
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game with the messages its Send calls carry, then checks saved settings,
/// logged lines, drawn GUI text and the gold count; every test ends by requiring Host.errors to be
/// empty.
/// </summary>
public class NativeTests : GameTest
{
	// What the native layer does: the message goes to the object holding playerMesaje, then a frame runs.
	static void Send(string msg, string method = "Mesaje") { Program.Native(method, msg); }

	/// <summary>
	/// Counts the logged lines that contain the text, so a test can tell a message logged once from
	/// one logged on every repeat.
	/// </summary>
	static int Count(string text) { return myUtilMgr.lines.Count(l => l.Contains(text)); }
	static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }

	// Settings data as the server sends it: plain "key=value" lines XORed with the key, in hex, after a
	// header of the length (XOR 351) and the two check bytes DecryptMessage verifies.
	static string Specs(string plain, string key)
	{
		StringBuilder hex = new StringBuilder();
		// xe collects the XOR of every encrypted value and xp the XOR of every plain character;
		// the header carries xe ^ xp and then xp as its two check bytes.
		int xe = 0, xp = 0;
		for (int i = 0; i < plain.Length; i++)
		{
			// Each character is XORed with the key character at the same position modulo the key
			// length, so with the 8-character "test-key" the ninth character reuses key[0].
			int e = plain[i] ^ key[i % key.Length];
			xe ^= e; xp ^= plain[i];
			// Each encrypted value is written as two lowercase hex digits, which holds while both
			// text and key are ASCII, keeping e below 256.
			hex.Append(e.ToString("x2"));
		}
		// The header is four hex digits of (length + 4) ^ 351, then the two check bytes, then the
		// body; for a 10-character text the first field is 14 ^ 351 = 337, written "0151".
		return ((plain.Length + 4) ^ 351).ToString("x4") + (xe ^ xp).ToString("x2") + xp.ToString("x2") + hex;
	}

	[Fact]
	public void CouponsThatFailTheirCheckAreRefused()
	{
		Menu();
		// An eight-letter code and an empty code are both refused on the phone: two invalid toasts
		// and no server request.
		Send("MSG_USECOUPON|gggggggg");
		Send("MSG_USECOUPON|");
		Assert.Equal(2, Count("[toast] Invalid coupon code"));
		Assert.False(Said("[server] coupon"));
		// The toast shows only the text after the two leading characters of the response, and
		// neither refusal nor expiry adds any gold.
		Send("MSG_RESPONSECOUPON|07Expired");
		Assert.Equal("[toast] Expired", myUtilMgr.lines.Last());
		Assert.Equal(0, inventory.CatiBani());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ServerSettingsAreDecryptedAddedAndDatedAndATooOldVersionExits()
	{
		// The saved key is the one Specs encrypts with, and errSetari starts at 1 so the test can
		// see a good message clear it to 0.
		fs.SetString("srvLocatieSetari", "test-key");
		fs.SetInt("errSetari", 1);
		Menu();
		Send("MSG_NEW_SPECS|" + Specs("srvNumHints=1\nsrvHint0=Mind the bombs\n", "test-key"));
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal("Mind the bombs", fs.GetString("srvHint0"));
		Assert.Equal(1, fs.GetInt("srvNumHints"));
		Assert.Equal(0, fs.GetInt("errSetari", 1));
		// A good settings message also stores the current year under setariYear.
		Assert.Equal(System.DateTime.Now.Year, fs.GetInt("setariYear"));
		Assert.False(Said("[dialog]"));
		// An error message puts errSetari back to 1.
		Send("MSG_ERR_SPECS");
		Assert.Equal(1, fs.GetInt("errSetari"));
		// A minimum allowed version of 4 is enough to make this build refuse to run, and the
		// server's text is shown with MSG_IESIRE as its only answer.
		Send("MSG_NEW_SPECS|" + Specs("srvMinAllowedVersion=4\nsrvMinAllowedVersionMsg=Please update the game\n", "test-key"));
		Assert.Contains("[dialog] Please update the game | Ok -> MSG_IESIRE", myUtilMgr.lines.Last());
		Assert.True(Program.Confirm());
		Assert.True(Host.quit);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ProfileNameSwitchesAndReloadsResetForgetsTheSaveAndAnotherFingerprintResets()
	{
		Menu();
		GameObject ctrl = GameObject.Find("MainMenuController");
		// Renaming profile 0, the one in use at start, causes no switch: the controller survives
		// 61 frames and no toast appears.
		Send("MSG_PROFIL_NUME|0|Bob");
		Host.Frames(61);
		Assert.True(ctrl);
		Assert.False(Said("Changing profile"));
		Send("MSG_PROFIL_NUME|1|Ana");
		Assert.True(Said("[toast] Changing profile..."));
		Host.Frames(61);
		// A destroyed UnityEngine.Object converts to false, so this asserts the menu scene was
		// reloaded as level 1 after switching to profile 1.
		Assert.False(ctrl);
		Assert.Equal(1, Application.loadedLevel);
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal("Ana", fs.GetString("strProfileName1"));
		Assert.Equal("Bob", fs.GetString("strProfileName0"));
		Assert.Equal(1, fs.GetInt("iCurrentProfile"));

		// Gold is earned and flushed first so the reset has saved progress to wipe.
		inventory.Venit(40);
		fs.FlushSave();
		Host.Frames(150);
		// The reset only asks; the Confirm is what wipes gold and profile 1's name and reloads the
		// scene.
		Send("MSG_RESET_PROFILE");
		Assert.Contains("[dialog] Reset Game | Reset the game", myUtilMgr.lines.Last());
		ctrl = GameObject.Find("MainMenuController");
		Assert.True(Program.Confirm());
		Assert.False(ctrl);
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(0, inventory.CatiBani());
		Assert.Equal("", fs.GetString("strProfileName1"));

		Host.Frames(150);
		// The first fingerprint is only stored; sending the same one again keeps the scene and the
		// 5 gold earned since.
		Send("MSG_AMPRENTA|phone-1");
		inventory.Venit(5);
		ctrl = GameObject.Find("MainMenuController");
		Send("MSG_AMPRENTA|phone-1");
		Assert.True(ctrl);
		Assert.Equal(5, inventory.CatiBani());
		// A different fingerprint resets without any dialog: the scene is rebuilt and gold returns
		// to 0.
		Send("MSG_AMPRENTA|phone-2");
		Assert.False(ctrl);
		Assert.Equal(0, inventory.CatiBani());
		// Getting the default back shows no amprenta key remains saved after that reset.
		Assert.Equal("ok", fs.GetString("amprenta", "ok"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SharesGiveTheirGiftsOnceAndTheOfferWallAddsTheDifference()
	{
		Menu();
		for (int i = 0; i < 2; i++)
		{
			// Each share location is sent twice, yet each of the 20, 10 and 15 gifts is logged
			// once, so gold ends at 45.
			Send("LOCATION_https://m.facebook.com/dialog/feed?redirect_uri=closeMeFBOKFB", "WebBrowserCbk");
			Send("LOCATION_https://twitter.com/intent/tweet/complete?hashtags=ball", "WebBrowserCbk");
			Send("LOCATION_https://plus.google.com/share?url=x", "WebBrowserCbk");
			Send("LOCATION_https://plus.google.com/", "WebBrowserCbk");
		}
		Assert.Equal(45, inventory.CatiBani());
		Assert.Equal(1, Count("gift of 20 GoldBalls!"));
		Assert.Equal(1, Count("gift of 10 GoldBalls!"));
		Assert.Equal(1, Count("gift of 15 GoldBalls!"));
		Assert.Equal(6, Count("[web] hidden"));
		Assert.Equal(2, fs.GetInt("GogPls"));
		// The offer wall sends running totals: 5 then 8 add only 8 in all, 45 + 8 = 53, because
		// the second message credits just the rise of 3.
		Send("MSG_TJOY_GOLD_DIF|5");
		Send("MSG_TJOY_GOLD_DIF|8");
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(53, inventory.CatiBani());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MenuDialogAnswersRateLikeLeaderboardAndExit()
	{
		Menu();
		// At start the share piston is off to the right and the options piston off to the left.
		Assert.True(Pos("pistonShare").x > 10 && Pos("pistonOptions").x < -10);
		// Agreeing sets willHelp to 2 and within 60 frames slides both pistons to 7.5 and -7.5,
		// without opening the store.
		Send("MSG_YES_RATE");
		Host.Frames(60);
		Assert.Equal(2, fs.GetInt("willHelp"));
		Assert.Equal(7.5f, Pos("pistonShare").x, 1);
		Assert.Equal(-7.5f, Pos("pistonOptions").x, 1);
		Assert.False(Said("store rating page"));
		// This answer sets willHelp to 1 and opens the store rating page.
		Send("MSG_NO_RATE");
		Assert.Equal(1, fs.GetInt("willHelp"));
		Assert.True(Said("[open] store rating page"));
		Send("MSG_DO_FB_LIKE");
		Assert.True(Said("[open] facebook page"));
		// Accepting saves acceptSL and FBpost as 1 and unlocks the achievement; rejecting saves
		// acceptSL as 0, which the -1 default proves was written.
		Send("MSG_ACCEPTED_SL");
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(1, fs.GetInt("acceptSL"));
		Assert.Equal(1, fs.GetInt("FBpost"));
		Assert.True(Said("[achievement] com.adv.fbl.rewtut"));
		Send("MSG_REJECTED_SL");
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(0, fs.GetInt("acceptSL", -1));
		// Exiting quits and saves backdoor as 1.
		Send("MSG_IESIRE");
		Assert.True(Host.quit);
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(1, fs.GetInt("backdoor"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LevelDialogAnswersResumeGoToTheMenuAndShowTheScoreResult()
	{
		Play(3);
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		// The second Escape, two frames after the first, brings up the exit dialog with its two
		// answers.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.Contains("[dialog] Exit to the main menu? | yes -> MSG_GOTO_MAINMENU | no -> MSG_GOTO_GAMEPLAY", myUtilMgr.lines.Last());
		// Answering no removes the pause text and sets timeScale back to 1.
		Send("MSG_GOTO_GAMEPLAY");
		Assert.False(Drawn("PAUSED"));
		Assert.Equal(1, Time.timeScale);
		// A push of 4 along z is given at most 300 frames to reach the success text; the loop
		// stops as soon as it is drawn.
		GameObject.Find("bilaNivel").rigidbody.velocity = new Vector3(0, 0, 4);
		for (int i = 0; i < 300 && !Drawn("SUCCESS - BOMB DEFUSED!"); i++) Host.Frame();
		Assert.True(Drawn("SUCCESS - BOMB DEFUSED!"));
		Host.Frames(120);
		// The OPEN button stays hidden until a score result arrives.
		Assert.False(Drawn("OPEN"));
		Send("MSG_SCORE_SENT_OK");
		Assert.True(Drawn("OPEN") && Drawn("Find out your rank"));
		// An error hides the button again, and a local-only result hides it even right after an
		// ok.
		Send("MSG_SCORE_SENT_ERR");
		Assert.False(Drawn("OPEN"));
		Send("MSG_SCORE_SENT_OK");
		Send("MSG_SCORE_SENT_LOCAL");
		Assert.False(Drawn("OPEN"));
		Play(3);
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		// Confirming the dialog sends MSG_GOTO_MAINMENU, and level 1 is loaded within 60 frames.
		Assert.True(Program.Confirm());
		Host.Frames(60);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BannerShowsAndHidesByTheServerTimesAndAClickHidesItAMinute()
	{
		// At 60 frames a second, 3 seconds shown is 180 frames and 1 second hidden is 60 frames.
		fs.SetInt("srvAdsShowTime", 3);
		fs.SetInt("srvAdsHideTime", 1);
		Host.LoadLevel(3);
		Host.Frames(2);
		Assert.Equal(1, Count("[ads] banner shown"));
		// Shown by frame 2, still up at frame 181 and hidden by frame 183; shown again between
		// frame 242 and 244.
		Host.Frames(179);
		Assert.Equal(0, Count("[ads] banner hidden"));
		Host.Frames(2);
		Assert.Equal(1, Count("[ads] banner hidden"));
		Host.Frames(59);
		Assert.Equal(1, Count("[ads] banner shown"));
		Host.Frames(2);
		Assert.Equal(2, Count("[ads] banner shown"));
		// A click hides the banner at once, saves ADSClicked, logs CLICK_AD and keeps it hidden a
		// minute: still hidden 3590 frames on, shown again 20 frames later.
		Send("MSG_POST_ADS");
		Assert.Equal(2, Count("[ads] banner hidden"));
		Assert.Equal(1, fs.GetInt("ADSClicked"));
		Assert.True(Said("[track] CLICK_AD"));
		Host.Frames(60 * 60 - 10);
		Assert.Equal(2, Count("[ads] banner shown"));
		Host.Frames(20);
		Assert.Equal(3, Count("[ads] banner shown"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AdsAreEligibleOnlyWhenEverySavedSettingAllows()
	{
		fs.SetInt("srvAvemReclame", 1);
		fs.SetInt("nrLansari", 6);
		fs.SetInt("descuiat4", 1);
		Host.LoadLevel(3);
		AdManager a = MonoSingleton<AdManager>.instance;
		// Ads on from the server, six launches and descuiat4 set make the ad check pass; each
		// later assert changes one setting from the state before.
		Assert.True(a.avemReclame());
		fs.SetInt("srvAdsNivMinDisplay", 3);
		Assert.False(a.avemReclame());
		fs.SetInt("srvAdsNivMinDisplay", 2);
		fs.SetInt("srvCuponNoAds", 1);
		Assert.False(a.avemReclame());
		fs.SetInt("srvCuponNoAds", 0);
		fs.SetInt("nrLansari", 5);
		Assert.False(a.avemReclame());
	}
}
