/*
 * Shows the end-of-level results window. ShowStats runs once when a level ends: it stores unlocks,
 * stars and the best score, starts a score submission and sets up counters that Update animates
 * over about two seconds. OnGUI draws the window each frame from those counters, placed and scaled
 * by a matrix built from the screen height, and its buttons load scenes by index relative to
 * mNextLevel. The scoreSent callbacks change iScoreBtnFct, which decides whether the leaderboard
 * button appears. Start must run before ShowStats, because it builds the scale vector wh and the
 * title component.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class statWindow : MonoBehaviour
{
    public AudioClip musicWin;
    public AudioClip musicLose;
    public Font fontNormal;
    public Font fontBold;
    public Color colWIN;
    public Color colFAIL;
    public GUIStyle windowSkin;
    public GUIStyle butSkin;
    public GUIStyle butSkinFB;
    public GUIStyle butSkinSL;
    public GUIStyle butSkinShop;

    public GUIStyle labelTitlu;
    public GUIStyle labelHint;
    public GUIStyle labelKey;
    public GUIStyle labelData;

    public Texture iconButBackMenu;
    public Texture iconButReplay;
    public Texture iconButNextLevel;

    public Texture iconFB;
    public Texture iconSL;
    public Texture iconGoldBall;
    public Texture iconTime;
    public Texture iconXP;
    public Texture iconTimeBonus;

    /// <summary>
    /// Indexed by numberOfStars, which runs from 0 to 3, so it needs at least four textures; the
    /// first is shown for no stars.
    /// </summary>
    public Texture[] iconStars;

    /// <summary>
    /// Window size in reference units, scaled by wh.y: on a 1700x800 screen (wh.y 2) it covers
    /// 1000x700 pixels.
    /// </summary>
    public Vector2 sizeStats = new Vector2(500f, 350f);

    /// <summary>
    /// Its x is overwritten in Start so the title is centered horizontally in sizeStats.
    /// </summary>
    public Rect posTitlu = new Rect(0, 5f, 150f, 25f);
    public Rect posBut0 = new Rect(0f, 5f, 60f, 30f);
    public Rect posBut1 = new Rect(0f, 5f, 60f, 30f);
    public Rect posBut2 = new Rect(0f, 5f, 60f, 30f);
    public Rect posBut3 = new Rect(0f, 5f, 60f, 30f);
    public Rect posBut4 = new Rect(0f, 5f, 60f, 30f);
    public Rect posBut5 = new Rect(0f, 5f, 60f, 30f);

    public Rect posSlot0_keytext = new Rect(80f, 90f, 150f, 25f);
    public Rect posSlot1_keytext = new Rect(80f, 90f, 150f, 25f);
    public Rect posSlot2_keytext = new Rect(80f, 90f, 150f, 25f);
    public Rect posSlot3_keytext = new Rect(80f, 90f, 150f, 25f);

    public Rect posSlot0_key = new Rect(80f, 90f, 150f, 25f);
    public Rect posSlot0_data = new Rect(300f, 90f, 150f, 25f);

    public Rect posSlot1_key = new Rect(80f, 120f, 150f, 25f);
    public Rect posSlot1_data = new Rect(300f, 120f, 150f, 25f);

    public Rect posSlot2_key = new Rect(80f, 150f, 150f, 25f);
    public Rect posSlot2_data = new Rect(300f, 150f, 150f, 25f);

    public Rect posSlot3_key = new Rect(80f, 190f, 170f, 25f);
    public Rect posSlot3_data = new Rect(300f, 190f, 170f, 25f);

    public Rect posStars = new Rect(150f, 250f, 108f, 40f);
    public Rect posHint = new Rect(150f, 250f, 108f, 40f);

    AudioSource audioS;
    hud theHud;
    GameController gameController;

    /// <summary>
    /// Start divides the screen size by these to get wh, and only the height ratio wh.y is used for
    /// scaling.
    /// </summary>
    int hReferinta = 400;
    int wReferinta = 850;

    bool bShow = false;    
    Vector2 wh;

    outlineText textTitlu = null;

    //global vars
    string strHint, strGoldTaken;
    bool hasWon = false;
    int mNextLevel;
    int levelStartXP;

    /// <summary>
    /// Set to the level's full time in ShowStats, then lowered by Update toward levelTimer, so the
    /// Finish Time row counts down to the elapsed time.
    /// </summary>
    float maxTimer = 0f;
    int levelTimer = 0;
    float curBonus = 0;
    /// <summary>
    /// Final time bonus; set to -1 once Update's count-up finishes, so that branch runs only once.
    /// </summary>
    int maxBonus = -1;

    float speedTimer;
    float speedBonus;
    int maxTimeBonus = 40;
    int numberOfStars = 0;

    float curHintCursorPos = 0;
    float hintSpeed = 0;
    int hintLength = 0;

    int levelScore = 0;

    bool bQuickHide=false;

    int mLastHighScore = 0;

    /// <summary>
    /// Score button state: 1 once doPostHighscore submits, 2 after scoreSentOK, and 0 after an
    /// error or a local save.
    /// </summary>
    int iScoreBtnFct = 0;

    shop theShop;

    bool showScoreSubmitted = false;


    public virtual void quickHide(bool bHide)
    {
        bQuickHide = bHide;
    }
    /// <summary>
    /// Splits whole seconds with integer division and pads values below 10 with a zero: 125 gives
    /// "02 : 05", while any negative value gives "00:00" without spaces.
    /// </summary>
    public virtual string GetStringTime(int time)
    {
        if (time < 0)
            return "00:00";

        int min = (int)Mathf.Floor(time / 60);
        int sec = (int)Mathf.Floor(time - min * 60);

        return (Mathf.Floor(min / 10) <= 0 ? "0" + min : "" + min) + " : " + (Mathf.Floor(sec / 10) <= 0 ? "0" + sec : "" + sec);
    }

    /// <summary>
    /// nextLevel is the scene index after the finished one, so the finished scene is nextLevel - 1
    /// and the player-facing level is nextLevel - 2. lTimer is the time left and max_timer is the
    /// full time.
    /// </summary>
    public virtual void ShowStats(string title, string hint, bool bHasWon, int nextLevel, int goldTotal,
                                          int goldTaken, int startXP, float lTimer, int max_timer)
    {
        bShow = true;

        hasWon = bHasWon;

        // Cleared only when the level 3 accept screen is first shown, which keeps that result out
        // of the stored best score.
        bool doSubmitScore = true;

        if (hasWon)
        {
            audioS.PlayOneShot(musicWin);
            // Marks the next scene unlocked; the NEXT button reads this same key.
            fs.SetInt("descuiat" + nextLevel,1);
            
            int srvShowBegAtLevel = fs.GetInt("srvShowBegAtLevel",-1);
            // The rate prompt appears at most once, past the server-set level and XP, and only if
            // the player has not rated or used the social coupon; the flag is set before the alert
            // and flushed after it.
            if (srvShowBegAtLevel>0 && nextLevel > srvShowBegAtLevel) {
                if (0 == fs.GetInt("hasRated", 0) && 0 == fs.GetInt("srvCuponSocial", 0) && 0 == fs.GetInt("bAmAratatCerseala", 0))
                {
                    if (inventory.CatXP() > fs.GetInt("srvShowBegAtXP", -1)) {
                        fs.SetInt("bAmAratatCerseala", 1);
                        myUtilMgr.showRateAlert(gConst.getText("S_PLEASE_SHARE_TITLE"), gConst.getText("S_PLEASE_SHARE"),
                                gConst.getText("S_PLEASE_SHARE_YES"),gConst.getText("S_PLEASE_SHARE_NO"));
                        fs.FlushSave();
                    }
                }
            }
            

            // The accept screen appears once; a stored acceptSL of 1 counts as already shown.
            if (nextLevel ==3)
            {
                if (1 == fs.GetInt("acceptSL", -1))
                    fs.SetInt("bAmAratatSL", 1);

                if (fs.GetInt("bAmAratatSL", 0) == 0)
                {
                    fs.SetInt("bAmAratatSL", 1);
                    doSubmitScore = false;
                    myUtilMgr.displaySLAcceptScreen();
                }
            }

            myUtilMgr.trackEv("level", nextLevel - 2, "win");
        }
        else
        {
            audioS.PlayOneShot(musicLose);
            myUtilMgr.trackEv("level", nextLevel - 2, "fail");
            theHud.hideTutArrow();
        }

        mNextLevel = nextLevel;
        levelStartXP = startXP;

        if (goldTotal == 0)
            strGoldTaken = "ALL";
        else
            strGoldTaken = goldTaken + " / " + goldTotal;

        levelTimer = (int)(max_timer - lTimer);
        maxTimer = max_timer;

        // Chosen so the drop from max_timer to levelTimer takes two seconds: with 120 and 60 that
        // is (120 - 60) / 2 = 30 per second.
        speedTimer = (maxTimer - levelTimer) / 2f;

        strHint = hint;
        hintLength = strHint.Length;
        curHintCursorPos = 0;

        // Characters per second, so the whole hint is typed out after two seconds.
        hintSpeed = hintLength / 2f;

        curBonus = 0;

        numberOfStars = 0;

        // The bonus scales with the share of time left, plus one: 60 of 120 seconds gives (int)(60
        // * 40 / 120 + 1) = 21 XP, and a speedBonus of 10.5 counts up to it in two seconds.
        maxBonus = (int)(lTimer * maxTimeBonus / maxTimer * 1f + 1);
        speedBonus = maxBonus * 0.5f;
        theHud.showReward("+" + maxBonus + " XP", this.transform.position, hud.RewardType.XP, maxBonus, Color.blue);

        levelScore = inventory.CatXP() - startXP;
        if (levelScore < 0)
            levelScore = 0;

        // mLastHighScore keeps the best from before this run, so OnGUI can still flag a record
        // after the key is overwritten.
        int lastMaxHScore = fs.GetInt("maxHXPScore" + (nextLevel - 1), 0);
        mLastHighScore = lastMaxHScore;

        if (levelScore > lastMaxHScore && doSubmitScore == true)
        {
            fs.SetInt("maxHXPScore" + (nextLevel - 1), levelScore);

            showScoreSubmitted = true;
        }
        else
            showScoreSubmitted = false;

        showScoreSubmitted = false;

        doPostHighscore();

        // The thresholds are 12, 24 and 32 for a maxTimeBonus of 40, so 21 earns one star; each
        // later test overrides the earlier one.
        if (maxBonus > maxTimeBonus * 0.3f)
            numberOfStars = 1;
        if (maxBonus > maxTimeBonus * 0.6f)
            numberOfStars = 2;
        if (maxBonus > maxTimeBonus * 0.8f)
            numberOfStars = 3;

        if (hasWon == false)
        {
            numberOfStars = 0;
            maxBonus = 0;
        }

        // Stored stars only rise, so a failed run with 0 never lowers them.
        if (fs.GetInt("stele_nivel" + (mNextLevel - 1), 0) < numberOfStars)
            fs.SetInt("stele_nivel" + (mNextLevel - 1), numberOfStars);

        // Reset so the star icon starts empty, and Update raises it as curBonus passes the same
        // thresholds.
        numberOfStars = 0;

        // Same placement as in OnGUI: centered horizontally, bottom edge on the screen's bottom,
        // scaled by wh.y. The title component draws separately, so it needs the matrix passed in.
        Matrix4x4 i_windowMat = Matrix4x4.TRS(
             new Vector3((Screen.width - (sizeStats.x * wh.y)) / 2, Screen.height - (sizeStats.y * wh.y), 0),
            Quaternion.identity,
            new Vector3(wh.y, wh.y, wh.y));

        // Measured with butSkin to center the title text inside posTitlu.
        Vector2 tsize = butSkin.CalcSize(new GUIContent(title));

        textTitlu.Setup(title, new Vector2(posTitlu.x + (posTitlu.width - tsize.x) / 2, posTitlu.y + (posTitlu.height - tsize.y) / 2),
                    posTitlu.width, posTitlu.height,
                    0.7f, Color.white, bHasWon == false ? colFAIL : colWIN,
                    fontBold, fontNormal, null, 0, i_windowMat);

        textTitlu.Show();

        theHud.FastShowInfoText(false);
        theHud.ShowButtons(false);
        theHud.ShowHUDStats(true);

        AdManager.instance.showAds(false);

        fs.FlushSave();
    }

    /// <summary>
    /// Waits three seconds of scaled time, then shows an alert with the stored best for the
    /// finished scene, tagged with MSG_DO_POST_SL_SCR.
    /// </summary>
    public virtual IEnumerator ShowSubmitScorePopup()
    {

        yield return new WaitForSeconds(3f);

        myUtilMgr.showGeneralAlert(gConst.getText("S_HIGHSCORE_POST", mNextLevel - 2),
                                gConst.getText("S_HIGHSCORE_POST_DESC", fs.GetInt("maxHXPScore" + (mNextLevel - 1), 0)),
                                "No", "Post", "", "MSG_DO_POST_SL_SCR", "", true);
    }

    /// <summary>
    /// Submits levelScore with Application.loadedLevel - 1 and the total XP, then marks the
    /// submission pending until a scoreSent callback changes the state.
    /// </summary>
    public virtual void doPostHighscore()
    {
        myUtilMgr.submitSLScore(levelScore,Application.loadedLevel- 1, inventory.CatXP());

        if (showScoreSubmitted)
            myUtilMgr.showToast("Score sending in progress...");

        iScoreBtnFct = 1;
    }

    public virtual void HideStats()
    {
        bShow = false;

        theHud.FastShowInfoText(true);
        theHud.ShowHUDStats(true);
        theHud.ShowButtons(true);
        theHud.RefreshButtonsVisibility();
    }

    /// <summary>
    /// While bQuickHide is set, the three count-up animations pause instead of finishing.
    /// </summary>
    public virtual void Update()
    {
        if (bQuickHide)
            return;

        if (levelTimer < maxTimer)
            maxTimer -= Time.deltaTime * speedTimer;

        if (curHintCursorPos < hintLength)
            curHintCursorPos = Mathf.Min(curHintCursorPos + Time.deltaTime * hintSpeed, hintLength);
        else
            curHintCursorPos = hintLength;

        // Stars rise with the animated bonus, using the same thresholds ShowStats used to store
        // them.
        if (curBonus < maxBonus)
        {
            curBonus = Mathf.Min(curBonus + Time.deltaTime * speedBonus, maxBonus);

            if (curBonus > maxTimeBonus * 0.3f)
                numberOfStars = 1;
            if (curBonus > maxTimeBonus * 0.6f)
                numberOfStars = 2;
            if (curBonus > maxTimeBonus * 0.8f)
                numberOfStars = 3;
        }
        else if (maxBonus > 0)
        {
            // Snaps to the exact value and sets the -1 marker so neither branch runs again; on a
            // failed level maxBonus is 0 and nothing happens.
            curBonus = maxBonus;
            maxBonus = -1;
        }
    }

    /// <summary>
    /// Needs a GameObject tagged Player that carries hud, GameController, AudioSource and shop
    /// components, which later code uses without checks.
    /// </summary>
    public virtual void Start()
    {
        GameObject player = GameObject.FindWithTag("Player");
        theHud = player.GetComponent<hud>();
        gameController = player.GetComponent<GameController>();
        audioS = player.GetComponent<AudioSource>();
        theShop = player.GetComponent<shop>();

        // For example, 1700x800 against 850x400 gives wh (2, 2).
        wh = new Vector2((1f * Screen.width) / wReferinta, (1f * Screen.height) / hReferinta);

        posTitlu.x = (sizeStats.x - posTitlu.width) / 2;

        textTitlu = (outlineText)gameObject.AddComponent(typeof(outlineText));
    }

    /// <summary>
    /// Only state 2 lets OnGUI show the hint and OPEN button after a win; the toasts appear only
    /// when showScoreSubmitted is set.
    /// </summary>
    public virtual void scoreSentOK()
    {
        iScoreBtnFct = 2;

        if (showScoreSubmitted)
            myUtilMgr.showToast(gConst.getText("S_SCORE_SENT_OK"));
    }
    /// <summary>
    /// An error and a local save both return to state 0, which hides the OPEN button.
    /// </summary>
    public virtual void scoreSentErr()
    {
        iScoreBtnFct = 0;

        if (showScoreSubmitted)
            myUtilMgr.showToast(gConst.getText("S_ERR_SEND_SCORE"));
    }
    public virtual void scoreSentLocal()
    {
        iScoreBtnFct = 0;

        if (showScoreSubmitted)
            myUtilMgr.showToast(gConst.getText("S_LOC_SEND_SCORE"));
    }

    public virtual bool isVisible()
    {
        return !bQuickHide && bShow;
    }

    public virtual void OnGUI()
    {

        // The title lives in its own component, so it must be hidden explicitly whenever the
        // window isn't drawn, including while the shop is open.
        if (bShow == false || bQuickHide || theShop.isOpen() == true)
        {
            textTitlu.Hide();
            return;
        }
        textTitlu.Show();

        // The Level XP row comes from this key, not from levelScore, and is clamped at zero.
        int levelXpDiff = fs.GetInt("zcorJucatorAparent", 0) - levelStartXP;
        if (levelXpDiff < 0)
            levelXpDiff = 0;

        // Restored at the end so the scale matrix doesn't leak into other OnGUI code.
        Matrix4x4 storeMatrix = GUI.matrix;

        GUI.matrix = Matrix4x4.TRS(
             new Vector3((Screen.width - (sizeStats.x * wh.y)) / 2, Screen.height - (sizeStats.y * wh.y), 0),
            Quaternion.identity,
            new Vector3(wh.y, wh.y, wh.y));

        Color storeCol = GUI.color;

        // The background box is drawn at 80% opacity, and the alpha is put back afterwards so the
        // labels are not faded.
        Color opaqueCol = GUI.color;
        opaqueCol.a = 0.8f;
        GUI.color = opaqueCol;
        GUI.Box(new Rect(0, 0, sizeStats.x, sizeStats.y), string.Empty, windowSkin);
        
        //restore previous opacity
        opaqueCol = GUI.color;
        opaqueCol.a = storeCol.a;
        GUI.color = opaqueCol;

        Rect rectOffset;
        float offset = 0.5f;

        //gold balls
        GUI.color = Color.yellow;
        // Each row draws its title twice, first tinted and shifted half a unit, then in the normal
        // color on top, which leaves a colored edge.
        rectOffset = posSlot0_keytext;
        rectOffset.x += offset;
        rectOffset.y += offset;
        GUI.Label(rectOffset, new GUIContent("  Gold Balls Collected"), labelKey);

        GUI.color = storeCol;
        GUI.Label(posSlot0_keytext, new GUIContent("  Gold Balls Collected"), labelKey);
        GUI.Label(posSlot0_key, new GUIContent(iconGoldBall), labelKey);
        GUI.Label(posSlot0_data, strGoldTaken, labelData);

        //time bonus
        GUI.color = Color.green;
        rectOffset = posSlot1_keytext;
        rectOffset.x += offset;
        rectOffset.y += offset;
        GUI.Label(rectOffset, new GUIContent("  Time Bonus"), labelKey);

        GUI.color = storeCol;
        GUI.Label(posSlot1_keytext, new GUIContent("  Time Bonus"), labelKey);
        GUI.Label(posSlot1_key, new GUIContent(iconTimeBonus), labelKey);
        GUI.Label(posSlot1_data, (hasWon == false ? " -- " : ""+Mathf.Floor(curBonus) + "XP"), labelData);

        //finish time
        GUI.color = Color.red;
        rectOffset = posSlot2_keytext;
        rectOffset.x += offset;
        rectOffset.y += offset;
        GUI.Label(rectOffset, new GUIContent("  Finish Time"), labelKey);

        GUI.color = storeCol;
        GUI.Label(posSlot2_keytext, new GUIContent("  Finish Time"), labelKey);
        GUI.Label(posSlot2_key, new GUIContent(iconTime), labelKey);
        // maxTimer here is Update's animated value, which ends at the elapsed time.
        GUI.Label(posSlot2_data, (hasWon == false ? " -- : --" : GetStringTime((int)maxTimer)), labelData);

        //level XP
        GUI.color = Color.blue;
        rectOffset = posSlot3_keytext;
        rectOffset.x += offset;
        rectOffset.y += offset;
        GUI.Label(rectOffset, new GUIContent("  Level XP"), labelKey);

        GUI.color = storeCol;
        GUI.Label(posSlot3_keytext, new GUIContent("  Level XP"), labelKey);
        GUI.Label(posSlot3_key, new GUIContent(iconXP), labelKey);
        // Flashes "NEW RECORD" about once a second while the sine is positive, against the
        // high score read before this result was saved.
        if (mLastHighScore < levelXpDiff && Mathf.Sin(Time.time * 8) > 0)
            GUI.Label(posSlot3_data, "" + (levelXpDiff) + " NEW RECORD", labelHint);
        else
            GUI.Label(posSlot3_data, "" + levelXpDiff, labelData);

        GUI.color = storeCol;
        GUI.Label(posStars, new GUIContent("", iconStars[numberOfStars]), labelKey);

        // REPLAY loads mNextLevel - 1, PREV loads mNextLevel - 2 and NEXT loads mNextLevel; each
        // loading text subtracts one more for the player-facing number.
        if (GUI.Button(posBut0, "<< PREV", butSkin))
        {
            if (mNextLevel > 3)
            {
                // A locked previous scene offers a paid unlock priced at (1 +
                // deCateOriALuatUnlock) times UNLOCK_LEV_STEP_PRICE, so two earlier unlocks triple
                // the price; mNextLevel 4 goes back to scene 2 without any check.
                if (fs.GetInt("descuiat" + (mNextLevel - 2),0) == 0 && mNextLevel != 4)
                {
                    myUtilMgr.displayUnlockForMoney(gConst.getText("S_LEV_LOCKED", mNextLevel - 3),
                                gConst.getText("S_LEV_LOCKED_QUESTION", (1 + fs.GetInt("deCateOriALuatUnlock", 0)) * gConst.getInt("UNLOCK_LEV_STEP_PRICE")),
                                "MSG_WILL_UNLOCK_LAST", "");
                }
                else
                {
                    HideStats();
                    // Restores normal time scale before the scene change.
                    Time.timeScale = 1f;
					
					myUtilMgr.showProgressDialog("", "Loading LEVEL "+(mNextLevel-3), true);
					// Integer Random.Range excludes the upper bound, so the index runs from 0 to
					// srvNumHints - 1.
					if(fs.GetInt("srvNumHints",0)!=0)
						myUtilMgr.showToast(fs.GetString("srvHint"+UnityEngine.Random.Range(0,fs.GetInt("srvNumHints",0)), ""));
					
                    Application.LoadLevel(mNextLevel - 2);
                }
            }
            else
                myUtilMgr.showToast("This is the first level!");
        }

        if (GUI.Button(posBut5, "REPLAY", butSkin))
        {
            HideStats();
            Time.timeScale = 1f;
             myUtilMgr.showProgressDialog("", "Loading LEVEL "+(mNextLevel-2), true);
              if(fs.GetInt("srvNumHints",0)!=0)
                        myUtilMgr.showToast(fs.GetString("srvHint"+UnityEngine.Random.Range(0,fs.GetInt("srvNumHints",0)), ""));
            Application.LoadLevel(mNextLevel - 1);
        }

        if (GUI.Button(posBut1, "NEXT >>", butSkin))
        {
            // I_NIV_MAX caps the next scene index; past it, the no-more-levels screen appears
            // instead.
            if (gConst.getInt("I_NIV_MAX") >= mNextLevel)
            {
                if (fs.GetInt("descuiat" + mNextLevel,0) == 0)
                {
                    myUtilMgr.displayUnlockForMoney(gConst.getText("S_LEV_LOCKED2", Application.loadedLevel),
                                gConst.getText("S_LEV_LOCKED_QUESTION2", (1 + fs.GetInt("deCateOriALuatUnlock", 0)) * gConst.getInt("UNLOCK_LEV_STEP_PRICE")),
                                "MSG_WILL_UNLOCK2", "");
                }
                else
                {
                    HideStats();
                    Time.timeScale = 1f;
                    myUtilMgr.showProgressDialog("", "Loading LEVEL "+(mNextLevel-1), true);
                    if(fs.GetInt("srvNumHints",0)!=0)
                        myUtilMgr.showToast(fs.GetString("srvHint"+UnityEngine.Random.Range(0,fs.GetInt("srvNumHints",0))));
                    Application.LoadLevel(mNextLevel);
                }
            }
            else
                myUtilMgr.displayNoMoreLevels();
        }

        if (hasWon)
        {

            // BRAGG appears only once the animated stars reach one, and each press adds one to the
            // scoreBraggFB count.
            if (numberOfStars != 0 && GUI.Button(posBut2, "BRAGG", butSkinFB))
            {
                myUtilMgr.trackEv("fb", "bragg", "lv_" + (mNextLevel - 2));
                myUtilMgr.bragScoreFB(levelScore, Application.loadedLevel, inventory.CatXP());
                fs.SetInt("scoreBraggFB", fs.GetInt("scoreBraggFB", 0) + 1);
            }

            if (iScoreBtnFct == 2) { 
                // Substring needs the cursor no greater than hintLength, and Update keeps it
                // there.
                GUI.Label(posHint, strHint.Substring(0, (int)Mathf.Floor(curHintCursorPos)), labelHint);

                if (GUI.Button(posBut3, "OPEN", butSkinSL))
                {
                    myUtilMgr.trackEv("score", "load", "lv_" + (mNextLevel - 2));
                    myUtilMgr.showSLLevelLeader(Application.loadedLevel - 1);
                }
            }
        }
        else
        {

            // After a loss, the hint shows without waiting for the score submission, next to a
            // button that opens the shop.
            GUI.Label(posHint, strHint.Substring(0, (int)Mathf.Floor(curHintCursorPos)), labelHint);

            if (GUI.Button(posBut4,"", butSkinShop))
            {
                myUtilMgr.trackEv("lab", "load", "stat_lv_" + (mNextLevel - 2));
                theShop.ShowShop(2, -1, false);
            }
        }

        GUI.matrix = storeMatrix;
    }
}
