/*
 * Turns gameplay events into achievement progress: each static method bumps or reads a counter
 * through fs and forwards it to myUtilMgr, either as a progress value with
 * unlockSLAchievementAbsolute or as a bare unlockSLAchievement call. Each in-game milestone has
 * its own fs flag, set to 1 before its notice, so it is announced once. An announced milestone
 * runs the same steps: an optional textDialog notice, achievementGeneralActions to raise
 * SL_alertNumber, and a delayed gold reward through hud on the object tagged Player.
 * OpenAchievements is where that count returns to zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Static helpers that count player actions in saved values, unlock platform achievements and, once
/// per milestone, show an in-game notice and grant gold.
/// </summary>
[Serializable]
public class achieve : MonoBehaviour
{
	/// <summary>
	/// Holds no instance state; every method in the class is static and reads only the three static
	/// settings below plus fs values.
	/// </summary>
	public achieve()
	{
	}

	/// <summary>
	/// Passed as the second argument of every showAchievement call in this class, so changing it
	/// changes the on-screen time of every notice at once.
	/// </summary>
	[NonSerialized]
	static int secOnScreen = 8;

	/// <summary>
	/// Passed as the first argument of every showRewardDelayed call, so the gold label follows the
	/// notice by this amount in every branch.
	/// </summary>
	[NonSerialized]
	static float secDelayReward = 0.5f;

	/// <summary>
	/// When false, only the textDialog notices are skipped; the platform unlock, the alert count
	/// and the gold reward still run in every branch.
	/// </summary>
	[NonSerialized]
	static bool showInGameAchieve = true;

	/// <summary>
	/// Unlocks the named achievement, bumps the unseen-alert counter, optionally shows the notice,
	/// then schedules the gold reward. Needs an object tagged "Player" carrying textDialog and hud,
	/// or this throws.
	/// </summary>
	public static void onGeneralAchievement(string theName, string theDescription)
	{
		// The player is looked up once for the reward call, while the notice below looks it up
		// again; both need the same tagged object to exist.
		GameObject player = GameObject.FindWithTag("Player").gameObject;
		// This call passes no progress value, unlike the Absolute calls used for XP and glass, so
		// the platform side gets only the name.
		myUtilMgr.unlockSLAchievement(theName);
		// The alert count is raised before the notice and the reward, so it is recorded even if
		// one of the later calls fails.
		achievementGeneralActions();
		if (showInGameAchieve)
		{
			GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(theDescription, secOnScreen, true, "View!");
		}
		// The gold amount is read from the same constant twice, once for the label text and once
		// as the value granted, so both always match.
		player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
	}

	/// <summary>
	/// Each unlocked achievement adds one to the alert counter and saves at once, so the count
	/// survives a crash. OpenAchievements resets it to zero.
	/// </summary>
	public static void achievementGeneralActions()
	{
		// With no stored value the default 0 is read, so the first unlock ever stores 1; three
		// unlocks before OpenAchievements leave it at 3.
		fs.SetInt("SL_alertNumber", fs.GetInt("SL_alertNumber", 0) + 1);
		fs.FlushSave();
	}

	/// <summary>
	/// Acts only when the current XP beats the stored maximum, so equal or lower XP values do
	/// nothing. Every qualifying call passes the new value to all six platform thresholds, and the
	/// platform side decides which ones unlock.
	/// </summary>
	public static void onXPGain()
	{
		    // Stays null unless a milestone branch runs; each branch assigns it just before using
		    // it for the reward.
		    GameObject player = null;
		    {
		        // Read once, so the max check, the six platform calls and the milestone chain all
		        // see the same number.
		        int xpVal = inventory.CatXP();
		    
		        // The stored maximum is raised before any notice, so a repeated call with the same
		        // XP never reaches the milestone checks again.
		        if (xpVal > fs.GetInt("xpMax", 0)) {
		            fs.SetInt("xpMax", xpVal);
		            // These platform calls run before the milestone chain, so a large jump can
		            // unlock several platform thresholds in one call even though at most one
		            // in-game notice shows.
		            myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_xp_100", xpVal);
		            myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_xp_300", xpVal);
		            myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_xp_500", xpVal);
		            myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_xp_1000", xpVal);
		            myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_xp_5000", xpVal);
		            myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_xp_10000", xpVal);
		            // Thresholds use "> 99" style bounds, so 100 XP reaches the first milestone.
		            // The chain is else-if, so at most one in-game notice fires per call. With a
		            // jump from 50 to 600 XP, only the 100 notice shows now; 300 and 500 show on
		            // later gains, one each.
		            if (xpVal > 99 && fs.GetInt("shownXPMilestone100", 0) == 0) {
		                // On a first gain to 150 XP, 150 > 99 with the flag at 0 enters here; once
		                // the flag is 1, later calls fall through to the 300 check.
		                player = GameObject.FindWithTag("Player").gameObject;
		                fs.SetInt("shownXPMilestone100", 1);
		                // The flag is saved before the notice is shown, so a failure while showing
		                // cannot produce the notice twice.
		                if (showInGameAchieve)
		                    GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_XP_MILESTONE_100")), secOnScreen, false, "View!");
		                // Placed after the flag is set, so the FlushSave inside
		                // achievementGeneralActions also writes the flag and the new xpMax.
		                achievementGeneralActions();
		                player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		            }
		            else
		                if (xpVal > 299 && fs.GetInt("shownXPMilestone300", 0) == 0) {
		                    // Reached only when the 100 flag is already 1 or XP is below 100,
		                    // which with this bound means the 100 notice has already been shown.
		                    player = GameObject.FindWithTag("Player").gameObject;
		                    fs.SetInt("shownXPMilestone300", 1);
		                    if (showInGameAchieve)
		                        GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_XP_MILESTONE_300")), secOnScreen, false, "View!");
		                    achievementGeneralActions();
		                    player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                }
		                else
		                    if (xpVal > 499 && fs.GetInt("shownXPMilestone500", 0) == 0) {
		                        player = GameObject.FindWithTag("Player").gameObject;
		                        fs.SetInt("shownXPMilestone500", 1);
		                        if (showInGameAchieve)
		                            GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_XP_MILESTONE_500")), secOnScreen, true, "View!");
		                        achievementGeneralActions();
		                        player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                    }
		                    else
		                        if (xpVal > 999 && fs.GetInt("shownXPMilestone1000", 0) == 0) {
		                            // A save already above 1000 XP whose flags are all 0 needs
		                            // four separate XP increases before this notice appears.
		                            player = GameObject.FindWithTag("Player").gameObject;
		                            fs.SetInt("shownXPMilestone1000", 1);
		                            if (showInGameAchieve)
		                                GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_XP_MILESTONE_1000")), secOnScreen, false, "View!");
		                            achievementGeneralActions();
		                            player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                        }
		                        else
		                            if (xpVal > 4999 && fs.GetInt("shownXPMilestone5000", 0) == 0) {
		                                player = GameObject.FindWithTag("Player").gameObject;
		                                fs.SetInt("shownXPMilestone5000", 1);
		                                if (showInGameAchieve)
		                                    GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_XP_MILESTONE_5000")), secOnScreen, true, "View!");
		                                achievementGeneralActions();
		                                player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                            }
		                            else
		                                if (xpVal > 9999 && fs.GetInt("shownXPMilestone10000", 0) == 0) {
		                                    // The last link; once all six flags are 1, raising XP
		                                    // still updates xpMax and calls the platform but shows
		                                    // nothing.
		                                    player = GameObject.FindWithTag("Player").gameObject;
		                                    fs.SetInt("shownXPMilestone10000", 1);
		                                    if (showInGameAchieve)
		                                        GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_XP_MILESTONE_10000")), secOnScreen, false, "View!");
		                                    achievementGeneralActions();
		                                    player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                                }
		        }
		    }
	}

	/// <summary>
	/// Counts every broken glass in the saved value "geamuriSparte", then passes the new total to
	/// all five platform achievements.
	/// </summary>
	public static void onGlassBroken()
	{
		    // Assigned only inside a milestone branch, the same way as in onXPGain.
		    GameObject  player = null;
		    {
		        // The count is incremented before the platform calls, so the first break ever
		        // passes 1, not 0.
		        int brokenGlass = (fs.GetInt("geamuriSparte", 0) + 1);
		        // fs.FlushSave runs in this method only inside a milestone branch, through
		        // achievementGeneralActions.
		        fs.SetInt("geamuriSparte", brokenGlass);
		        // All five platform calls receive the same total, as in onXPGain; unlike that
		        // method, every call reaches them since there is no max check.
		        myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_sticla0", brokenGlass);
		        myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_sticla1", brokenGlass);
		        myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_sticla2", brokenGlass);
		        myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_sticla3", brokenGlass);
		        myUtilMgr.unlockSLAchievementAbsolute("com.adv.fbl.rew_sticla4", brokenGlass);
		        // Notices fire at 10, 50, 100, 300 and 500 breaks. Each break shows at most one
		        // notice, so a save that already passed several thresholds catches up one notice
		        // per break.
		        if (brokenGlass > 9 && fs.GetInt("achieveBrokenGlass_0", 0) == 0) {
		            // The tenth break gives brokenGlass 10, which passes 10 > 9; breaks 1 to 9
		            // show nothing.
		            player = GameObject.FindWithTag("Player").gameObject;
		            fs.SetInt("achieveBrokenGlass_0", 1);
		            // Unlike the XP notices, the name given to S_NEW_ACHIEVE here is a literal
		            // English string, not a gConst.getText key.
		            if (showInGameAchieve)
		                GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", "Broken Glass I"), secOnScreen, true, "View!");
		            achievementGeneralActions();
		            player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		        }
		        else
		            if (brokenGlass > 49 && fs.GetInt("achieveBrokenGlass_1", 0) == 0) {
		                // Reached on the 50th break at the earliest, since 50 > 49 and the first
		                // flag is set by then.
		                player = GameObject.FindWithTag("Player").gameObject;
		                fs.SetInt("achieveBrokenGlass_1", 1);
		                if (showInGameAchieve)
		                    GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", "Broken Glass II"), secOnScreen, true, "View!");
		                achievementGeneralActions();
		                player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		            }
		            else
		                if (brokenGlass > 99 && fs.GetInt("achieveBrokenGlass_2", 0) == 0) {
		                    player = GameObject.FindWithTag("Player").gameObject;
		                    fs.SetInt("achieveBrokenGlass_2", 1);
		                    if (showInGameAchieve)
		                        GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", "Broken Glass III"), secOnScreen, true, "View!");
		                    achievementGeneralActions();
		                    player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                }
		                else
		                    if (brokenGlass > 299 && fs.GetInt("achieveBrokenGlass_3", 0) == 0) {
		                        player = GameObject.FindWithTag("Player").gameObject;
		                        fs.SetInt("achieveBrokenGlass_3", 1);
		                        if (showInGameAchieve)
		                            GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", "Broken Glass IV"), secOnScreen, true, "View!");
		                        achievementGeneralActions();
		                        player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                    }
		                    else
		                        if (brokenGlass > 499 && fs.GetInt("achieveBrokenGlass_4", 0) == 0) {
		                            // The final link; after break 500 sets its flag, further
		                            // breaks only update the count and the platform.
		                            player = GameObject.FindWithTag("Player").gameObject;
		                            fs.SetInt("achieveBrokenGlass_4", 1);
		                            if (showInGameAchieve)
		                                GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", "Broken Glass V"), secOnScreen, true, "View!");
		                            achievementGeneralActions();
		                            player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		                        }
		    }
	}

	/// <summary>
	/// The achievement id is built from the trophy name, so theName must match the suffix
	/// registered for that achievement.
	/// </summary>
	public static void onTrophyPickup(string theName)
	{
		    // Trophy pickups keep no counter or flag in this class, so each call shows the notice
		    // and grants the gold again through onGeneralAchievement.
		    onGeneralAchievement("com.adv.fbl.rew_trof_" + theName, gConst.getText("S_NEW_ACHIEVE", theName + " Diamond"));
	}

	/// <summary>
	/// Opening the screen clears the pending-alert counter that achievementGeneralActions raises.
	/// </summary>
	public static void OpenAchievements()
	{
		// Tracked before the counter reset, so the event is sent even when the count was already
		// zero.
		myUtilMgr.trackEv("ach", "load", "dialog");
		// Cleared before the screen opens; no FlushSave follows here, unlike the raise in
		// achievementGeneralActions.
		fs.SetInt("SL_alertNumber", 0);
		myUtilMgr.displaySLAchieveScreen();
	}

	/// <summary>
	/// The milestone checks use the count from before this press. With thresholds "&gt; 50", the
	/// first notice comes on the 52nd press, when the previous count is 51.
	/// </summary>
	public static void onButFFPress()
	{
		GameObject player = null;
		// Holds the count from before this press; the milestone checks below compare against it,
		// not the incremented value.
		var ffPh = fs.GetInt("butFFPress", 0);
		// Every press stores the new count, whether or not a milestone branch runs afterward.
		fs.SetInt("butFFPress", ffPh + 1);

		// These unlock calls pass no progress value and run on every press.
		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butFFPress_0");
		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butFFPress_1");
		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butFFPress_2");

		// The chain checks flags in order, so with ffPh at 600 and no flags set, this press shows
		// the 51 notice and the next press shows the 500 one.
		if (ffPh > 50 && fs.GetInt("butFFPress_0", 0) == 0)
		{
			player = GameObject.FindWithTag("Player").gameObject;
			fs.SetInt("butFFPress_0", 1);
			if (showInGameAchieve)
			{
				GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_FFPRESS_0")), secOnScreen, true, "View!");
			}
			// The FlushSave inside achievementGeneralActions also writes the press count and the
			// flag stored just above.
			achievementGeneralActions();
			player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		}
		else
		{
			// With the previous count compared to 500, this notice first shows on the 502nd press.
			if (ffPh > 500 && fs.GetInt("butFFPress_1", 0) == 0)
			{
				player = GameObject.FindWithTag("Player").gameObject;
				fs.SetInt("butFFPress_1", 1);
				if (showInGameAchieve)
				{
					GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_FFPRESS_1")), secOnScreen, true, "View!");
				}
				achievementGeneralActions();
				player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
			}
			else
			{
				// Likewise, ffPh must be 1001, so the earliest notice here is on the 1002nd press.
				if (ffPh > 1000 && fs.GetInt("butFFPress_2", 0) == 0)
				{
					player = GameObject.FindWithTag("Player").gameObject;
					fs.SetInt("butFFPress_2", 1);
					if (showInGameAchieve)
					{
						GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_FFPRESS_2")), secOnScreen, true, "View!");
					}
					achievementGeneralActions();
					player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
				}
			}
		}
	}

	/// <summary>
	/// Same pattern as onButFFPress with thresholds 10, 300 and 500 on the pre-press count. The
	/// first notice shows on the 12th press.
	/// </summary>
	public static void onButEMPPress()
	{
		GameObject player = null;
		// Read before the increment, so the checks below see the count without this press.
		var empPh = fs.GetInt("butEMPPress", 0);
		fs.SetInt("butEMPPress", empPh + 1);

		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butEMPPress_0");
		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butEMPPress_1");
		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butEMPPress_2");

		// The 12th press is the first where empPh, then 11, passes 11 > 10.
		if (empPh > 10 && fs.GetInt("butEMPPress_0", 0) == 0)
		{
			player = GameObject.FindWithTag("Player").gameObject;
			fs.SetInt("butEMPPress_0", 1);
			if (showInGameAchieve)
			{
				GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_EMPPRESS_0")), secOnScreen, true, "View!");
			}
			achievementGeneralActions();
			player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		}
		else
		{
			// With empPh compared to 300, this notice can first show on the 302nd press.
			if (empPh > 300 && fs.GetInt("butEMPPress_1", 0) == 0)
			{
				player = GameObject.FindWithTag("Player").gameObject;
				fs.SetInt("butEMPPress_1", 1);
				if (showInGameAchieve)
				{
					GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_EMPPRESS_1")), secOnScreen, true, "View!");
				}
				achievementGeneralActions();
				player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
			}
			else
			{
				// The last EMP milestone first fires on the 502nd press, when empPh is 501.
				if (empPh > 500 && fs.GetInt("butEMPPress_2", 0) == 0)
				{
					player = GameObject.FindWithTag("Player").gameObject;
					fs.SetInt("butEMPPress_2", 1);
					if (showInGameAchieve)
					{
						GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_EMPPRESS_2")), secOnScreen, true, "View!");
					}
					achievementGeneralActions();
					player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
				}
			}
		}
	}

	/// <summary>
	/// Same pattern as onButEMPPress, counted under "butINVPress".
	/// </summary>
	public static void onButINVPress()
	{
		GameObject player = null;
		var invPh = fs.GetInt("butINVPress", 0);
		// The new count is stored before any check; only milestone presses reach a FlushSave
		// through achievementGeneralActions.
		fs.SetInt("butINVPress", invPh + 1);

		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butINVPress_0");
		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butINVPress_1");
		myUtilMgr.unlockSLAchievement("com.adv.fbl.rew_butINVPress_2");

		// As with EMP, the 12th press is the earliest, when invPh is 11.
		if (invPh > 10 && fs.GetInt("butINVPress_0", 0) == 0)
		{
			player = GameObject.FindWithTag("Player").gameObject;
			fs.SetInt("butINVPress_0", 1);
			if (showInGameAchieve)
			{
				GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_INVPRESS_0")), secOnScreen, true, "View!");
			}
			achievementGeneralActions();
			player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
		}
		else
		{
			// Shows on the 302nd press at the earliest, once the first flag is already 1.
			if (invPh > 300 && fs.GetInt("butINVPress_1", 0) == 0)
			{
				player = GameObject.FindWithTag("Player").gameObject;
				fs.SetInt("butINVPress_1", 1);
				if (showInGameAchieve)
				{
					GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_INVPRESS_1")), secOnScreen, true, "View!");
				}
				achievementGeneralActions();
				player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
			}
			else
			{
				// Earliest on the 502nd press; after this flag is set, INV presses only raise the
				// count and repeat the three unlock calls.
				if (invPh > 500 && fs.GetInt("butINVPress_2", 0) == 0)
				{
					player = GameObject.FindWithTag("Player").gameObject;
					fs.SetInt("butINVPress_2", 1);
					if (showInGameAchieve)
					{
						GameObject.FindWithTag("Player").GetComponent<textDialog>().showAchievement(gConst.getText("S_NEW_ACHIEVE", gConst.getText("S_BUT_INVPRESS_2")), secOnScreen, true, "View!");
					}
					achievementGeneralActions();
					player.GetComponent<hud>().showRewardDelayed(secDelayReward, "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP") + " GOLD", player.transform.position, hud.RewardType.GOLD, gConst.getInt("I_AHIEVE_GIFT_SHOP"), new Color(1f, 1f, 1f, 1f));
				}
			}
		}
	}
}
