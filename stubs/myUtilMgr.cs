// Stands in for the phone's native layer (ads, social pages, leaderboard, analytics, offer wall, toasts, dialogs, web view): a plain replacement that only shows each call as one line.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Each call writes one line to the console and keeps it in lines: "[kind] parts | joined | by bars".
/// Dialog lines list their buttons as "label -> MESSAGE" (the message the button sends back to the
/// game's Mesaje) or just "label". lastConfirm holds what the last dialog's confirm button sends, null
/// when it sends nothing. No server, store, leaderboard or offer wall answers anything here.
/// </summary>
public static class myUtilMgr
{
	public static List<string> lines = new List<string>();
	public static string lastConfirm;

	static void Say(string kind, params string[] parts)
	{
		string line = "[" + kind + "] " + string.Join(" | ", parts.Where(p => !string.IsNullOrEmpty(p)).Select(OneLine));
		lines.Add(line);
		Console.Out.WriteLine(line);
	}
	static string OneLine(string s) { return string.Join(" ", s.Split('\r', '\n').Select(p => p.Trim()).Where(p => p.Length > 0)); }
	static string Btn(string label, string msg) { return string.IsNullOrEmpty(label) ? null : string.IsNullOrEmpty(msg) ? label : label + " -> " + msg; }
	static void Dialog(string confirm, params string[] parts) { lastConfirm = string.IsNullOrEmpty(confirm) ? null : confirm; Say("dialog", parts); }

	// native layer and splash
	public static void InitMe() { Say("native", "init"); }
	public static void hideSigla() { Say("native", "splash logo hidden"); }
	public static int getTheDay() { return DateTime.Now.Day; }
	public static int getTheMonth() { return DateTime.Now.Month; }
	public static int getTheYear() { return DateTime.Now.Year; }

	// ad banner
	public static void initAdmob() { Say("ads", "init"); }
	public static void showAdmob() { Say("ads", "banner shown"); }
	public static void hideAdmob() { Say("ads", "banner hidden"); }
	public static void hideAdmobForce() { Say("ads", "banner hidden (forced)"); }

	// analytics
	public static void trackEv(string cat, string action, string label) { Say("track", cat + "/" + action + (string.IsNullOrEmpty(label) ? "" : "/" + label)); }
	public static void trackEv(string cat, int action, string label) { trackEv(cat, action.ToString(), label); }
	public static void trackEvNow(string name) { Say("track", name); }

	// server and offer wall: requests only, nothing comes back
	public static void getSetari(bool force) { Say("server", force ? "get settings (forced)" : "get settings"); }
	public static void testNetAccess() { Say("server", "test connection"); }
	public static void UseCoupon(string code) { Say("server", "coupon " + code); }
	public static void getTJPoints() { Say("offers", "get points"); }
	public static void showTapJoyOffers() { Say("offers", "offer wall"); }

	// pages opened in the browser or the social apps
	public static void openFacebook() { Say("open", "facebook share"); }
	public static void openFacebookPage() { Say("open", "facebook page"); }
	public static void openTweeter() { Say("open", "twitter share"); }
	public static void openGoogPlus() { Say("open", "google+ share"); }
	public static void rateApp() { Say("open", "store rating page"); }
	public static void displaySelreliaBlog() { Say("open", "blog"); }
	public static void shareThis() { Say("open", "share sheet"); }
	public static void bragScoreFB(int score, int level, int xp) { Say("open", "facebook brag: score " + score + " level " + level + " xp " + xp); }
	public static void webviewHide() { Say("web", "hidden"); }

	// leaderboard and achievements
	public static void displaySLEntryScreen() { Say("leaderboard", "scores"); }
	public static void displaySLAchieveScreen() { Say("leaderboard", "achievements"); }
	public static void showSLLevelLeader(int level) { Say("leaderboard", "level " + level); }
	public static void submitSLScore(int score, int level, int xp) { Say("leaderboard", "submit score " + score + " level " + level + " xp " + xp); }
	public static void unlockSLAchievement(string id) { Say("achievement", id); }
	public static void unlockSLAchievementAbsolute(string id, int value) { Say("achievement", id + " progress " + value); }

	// toasts and progress
	public static void showToast(string text) { Say("toast", text); }
	public static void showProgressDialog(string title, string text, bool show)
	{
		if (!show) Say("progress", "hide");
		else if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(text)) Say("progress", "shown");
		else Say("progress", title, text);
	}

	// dialogs
	public static void displayUnlockForMoney(string title, string text, string yesMsg, string noMsg) { Dialog(yesMsg, title, text, Btn("yes", yesMsg), Btn("no", noMsg)); }
	public static void displayResetGame(string title, string text, string yesMsg) { Dialog(yesMsg, title, text, Btn("yes", yesMsg), "no"); }
	public static void displayFBShare(string title, string text, string yesMsg) { Dialog(yesMsg, title, text, Btn("yes", yesMsg), "no"); }
	public static void displayFBLike(string title, string text, string yesMsg) { Dialog(yesMsg, title, text, Btn("yes", yesMsg), "no"); }
	public static void displayTweeterTweet(string title, string text, string yesMsg) { Dialog(yesMsg, title, text, Btn("yes", yesMsg), "no"); }
	public static void displayGoogPlus(string title, string text, string yesMsg) { Dialog(yesMsg, title, text, Btn("yes", yesMsg), "no"); }
	public static void showRateAlert(string title, string text, string yesLabel, string noLabel) { Dialog("MSG_YES_RATE", title, text, Btn(yesLabel, "MSG_YES_RATE"), Btn(noLabel, "MSG_NO_RATE")); }
	public static void displayIGMExit() { Dialog("MSG_GOTO_MAINMENU", "Exit to the main menu?", Btn("yes", "MSG_GOTO_MAINMENU"), Btn("no", "MSG_GOTO_GAMEPLAY")); }
	public static void displayNoMoreLevels() { Dialog("MSG_RATE_NML", "No more levels yet. Rate the game?", Btn("yes", "MSG_RATE_NML"), "no"); }
	public static void displaySLAcceptScreen() { Dialog("MSG_ACCEPTED_SL", "Join the leaderboard?", Btn("yes", "MSG_ACCEPTED_SL"), Btn("no", "MSG_REJECTED_SL")); }
	public static void showGiftReward(string text) { Dialog(null, text, "ok"); }
	public static void displayShareMenu() { Dialog(null, "Share", Btn("facebook", "MSG_DO_FB_SAY"), Btn("twitter", "MSG_DO_TW_SAY"), Btn("google+", "MSG_DO_GG_SAY"), "cancel"); }
	// The picker's confirm needs a typed name, so it has no fixed confirm message.
	public static void showProfilePick() { Dialog(null, "Profile", Btn("ok", "MSG_PROFIL_NUME|<slot>|<name>"), Btn("reset", "MSG_RESET_PROFILE"), "cancel"); }
	// The confirm sends its message, '|' and the typed code; confirmed here with the field left empty.
	public static void showCouponAlert(string title, string text, string okLabel, string cancelLabel, string okMsg, string cancelMsg)
	{
		Dialog(string.IsNullOrEmpty(okMsg) ? null : okMsg + "|", title, text, Btn(okLabel, okMsg + "|<code>"), Btn(cancelLabel, cancelMsg));
	}
	// Button 1 (label1) sends msg1, button 2 sends msg2, back sends backMsg; the confirm is the first button that sends something.
	public static void showGeneralAlert(string title, string text, string label1, string label2, string msg1, string msg2, string backMsg, bool blocking)
	{
		string confirm = !string.IsNullOrEmpty(label1) && !string.IsNullOrEmpty(msg1) ? msg1 : !string.IsNullOrEmpty(label2) && !string.IsNullOrEmpty(msg2) ? msg2 : null;
		Dialog(confirm, title, text, Btn(label1, msg1), Btn(label2, msg2), string.IsNullOrEmpty(backMsg) ? null : Btn("back", backMsg));
	}
}
