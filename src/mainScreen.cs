/*
 * Runs the main menu screen. It turns a set of wheels in and out when the screen is shown or
 * hidden, slides the share and options piston panels open and closed, and passes button presses to
 * the menu controller and the utility manager. One rotInProgress flag keeps these in order: every
 * animation and button coroutine waits until it is false, and each animation holds it while it
 * runs, so a tap during a transition acts only once the transition ends. The mute setting is kept
 * in fs under optsMUTE and applied to AudioListener.volume both on show and on toggle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class mainScreen : ScreenController
{
    public AudioClip sfxStart;
    public AudioClip sfxShare;
    public AudioClip sfxTap;
    public MainMenu menuCtrl;
    
    public menuWheel					mmWheel;
    public menuWheel					mmChildWheel;
    public menuWheel					mmTableWheel;
    public menuWheel					mmMotorWheel;
    public menuWheel					mmaxButoane1;
    public menuWheel					mmaxButoane2;
    public menuWheel					shareWheel;
    public menuControl					pistonShare;
    public menuControl					pistonOptions;
    public Renderer						butOptAudio;
    public Material						matAudioOn;
    public Material						matAudioOff;
    
    /// <summary>
    /// Every one-shot sound here plays through this source, which is set only in Start from the
    /// object tagged Player.
    /// </summary>
    private AudioSource audioS;
    /// <summary>
    /// Lock shared by the show, hide and panel coroutines: each waits for it to clear, sets it, and
    /// clears it after its final wait.
    /// </summary>
    private bool rotInProgress;
    /// <summary>
    /// Settle time after the last turn in ShowMe and HideMe; the panel coroutines wait a quarter of
    /// it, 0.375 s.
    /// </summary>
    private float rotDuration = 1.5f;
    /// <summary>
    /// Record what each piston was last asked to do; ShowShareLinks and ShowOptions exit early when
    /// asked for the state already recorded.
    /// </summary>
    private bool bIsShareVisible = false;
    private bool bIsOptionsVisible = false;
    
    public override void Start()
    {
        audioS = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
    }
    
    public override IEnumerator OnScreenInit()
    {
        StartCoroutine(base.OnScreenInit());
        StartCoroutine(ShowMe());
        // The base init and ShowMe run as their own coroutines and an empty enumerator is
        // returned, so a caller that yields on this does not wait for the animation.
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }
    public override IEnumerator OnScreenDeInit()
    {
        StartCoroutine(base.OnScreenDeInit());
        StartCoroutine(HideMe());
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }
    
    public virtual IEnumerator ShowMe()
    {
        while(rotInProgress) 	yield return null;
        // isReady is set true before the early exit so a repeated show leaves the screen ready;
        // otherwise it stays false while the wheels turn.
        isReady=true;							if(isVisible) yield break;
        isVisible=true;							isReady=false;
        rotInProgress = true;		audioS.PlayOneShot(sfxStart, 1.0f);
        
        // Turns are staggered by 0.3 s. The table gets +90 here and -45 later, a net 45 degrees,
        // which the single -45 turn in HideMe undoes.
        StartCoroutine(mmWheel.RotateEx(new Vector3(0,0,90), 1.0f));
        StartCoroutine(mmTableWheel.RotateEx(new Vector3(0,90,0), 3.0f));
        
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(mmChildWheel.RotateEx(new Vector3(45,0,0), 1.0f));
        
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(mmMotorWheel.RotateEx(new Vector3(0,90,0), 1.0f));
        StartCoroutine(mmTableWheel.RotateEx(new Vector3(0,-45,0), 2.0f));
        
        // Only a stored 1 means muted; any other value gives full volume.
        if (fs.GetInt("optsMUTE", 0) == 1)
        {
            butOptAudio.material = matAudioOff;
            AudioListener.volume = 0;
        }
        else
        {
            butOptAudio.material = matAudioOn;
            AudioListener.volume = 1;
        }
        
        // The lock is released 0.6 + 1.5 = 2.1 s after start. A turn at speed v takes about 1/v
        // seconds, so the last one, started at 0.6 s, has ended by 1.6 s.
        yield return new WaitForSeconds(rotDuration);
        rotInProgress = false;
        isReady=true;
    }
    public virtual IEnumerator HideMe()
    {
        while(rotInProgress) 	yield return null;
        // Mirror of ShowMe: ready on the early exit when already hidden, not ready while the
        // wheels turn back.
        isReady=true;							if(!isVisible) yield break;
        isVisible=false;						isReady=false;
        rotInProgress = true;
        // Both panel flags are cleared here and both pistons are retracted before the wheels turn.
        // The next ShowMe therefore starts with share and options closed. A piston still moving
        // ignores Hide, so it is asked again until it takes it.
        bIsShareVisible = false;
        bIsOptionsVisible = false;
        
        while (!pistonOptions.Hide()) yield return null;
        while (!pistonShare.Hide()) yield return null;
        yield return new WaitForSeconds(0.3f);
        // Each turn is the inverse of one in ShowMe, run in roughly reverse order: table and motor
        // first, then the child and main wheels.
        StartCoroutine(mmTableWheel.RotateEx(new Vector3(0,-45,0), 3.0f));
        StartCoroutine(mmMotorWheel.RotateEx(new Vector3(0,-90,0), 1));
        
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(mmChildWheel.RotateEx(new Vector3(-45,0,0), 1.0f));
        StartCoroutine(mmWheel.RotateEx(new Vector3(0,0,-90), 1.2f));
        
        // The lock is released 0.3 + 0.3 + 1.5 = 2.1 s after both pistons have taken Hide.
        yield return new WaitForSeconds(rotDuration);
        rotInProgress = false;
        isReady=true;
    }
    public virtual IEnumerator displayShareMenu(MonoBehaviour button)
    {
        // The button is pressed before the lock wait so it responds at once even during a
        // transition; the sound and the share menu follow only when the lock is free. The handlers
        // below use the same pattern.
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        myUtilMgr.displayShareMenu();
    }
    public virtual IEnumerator doLevels(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        menuCtrl.doLevelScreen();
    }
    public virtual IEnumerator doOptions(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        myUtilMgr.trackEv("misc", "reset", "try");
        myUtilMgr.showProfilePick();
    }
    public virtual IEnumerator doScores(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        // The alert counter is reset to 0 before the scoreboard opens.
        fs.SetInt("SL_alertNumber", 0);
        myUtilMgr.trackEv("score", "load","mm");
        myUtilMgr.displaySLEntryScreen();
    }
    public virtual IEnumerator ShowShareLinks(bool show)
    {
        while(rotInProgress) 			yield return null;
        // The flag changes before the piston moves, so a toggle issued while this runs reads the
        // new state.
        if (bIsShareVisible == show)	yield break;	bIsShareVisible = show;
        if (show)						audioS.PlayOneShot(sfxShare, 1.0f);
        rotInProgress = true;
        
        // A piston still moving ignores the request, so it is asked again until it takes it.
        if (bIsShareVisible)			while (!pistonShare.Show()) yield return null;
        else							while (!pistonShare.Hide()) yield return null;
        
        // Holds the lock for 0.375 s after the piston has taken the request, which delays other
        // transitions and button actions until then.
        yield return new WaitForSeconds(rotDuration/4);
        rotInProgress = false;
    }
    public virtual IEnumerator doToggleAudio(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        // Flips 0 to 1 and any other value to 0, updates the button material and volume to match,
        // then calls FlushSave.
        if (fs.GetInt("optsMUTE", 0) == 0)
        {
            fs.SetInt("optsMUTE", 1);
            butOptAudio.material = matAudioOff;
            AudioListener.volume = 0;
        }
        else
        {
            fs.SetInt("optsMUTE", 0);
            butOptAudio.material = matAudioOn;
            AudioListener.volume = 1;
        }
        fs.FlushSave();
    }
    public virtual IEnumerator ShowShareLinksAndOptions()
    {
        while(rotInProgress) 		yield return null;
        // Both flags are set true whatever they held, so the next toggle of either one closes it.
        // Each piston's Show is called once, without the retry loop that ShowShareLinks and
        // ShowOptions use.
        bIsShareVisible = true;
        bIsOptionsVisible = true;
        audioS.PlayOneShot(sfxShare, 1.0f);
        rotInProgress = true;
        
        pistonOptions.Show();
        pistonShare.Show();
        
        yield return new WaitForSeconds(rotDuration/4);
        rotInProgress = false;
    }
    public virtual IEnumerator ShowOptions(bool show)
    {
        while(rotInProgress) 			yield return null;
        if (bIsOptionsVisible == show)	yield break;	bIsOptionsVisible = show;
        if (show)						audioS.PlayOneShot(sfxShare, 1.0f);
        rotInProgress = true;
        
        if (bIsOptionsVisible)			while (!pistonOptions.Show()) yield return null;
        else							while (!pistonOptions.Hide()) yield return null;
        
        yield return new WaitForSeconds(rotDuration/4);
        rotInProgress = false;
    }
    
    public virtual void toggleShare()
    {
        // The target is read now. StartCoroutine runs ShowShareLinks up to its first yield, so if
        // the lock is free the flag is already flipped when this returns and a second toggle
        // closes the panel again. If the lock is held, two quick toggles both ask to open, and the
        // second exits on the equality check.
        StartCoroutine(ShowShareLinks(bIsShareVisible == false));
    }
    public virtual void toggleOptions()
    {
        // Same timing as toggleShare, applied to the options piston and its flag.
        StartCoroutine(ShowOptions(bIsOptionsVisible == false));
    }
    public virtual IEnumerator doFacebook(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();	
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        myUtilMgr.trackEv("rate", "mm", "");
        myUtilMgr.rateApp();
    }
    public virtual IEnumerator doHelp(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        myUtilMgr.trackEv("misc", "train", "");
        // Training is the level one past the configured maximum, for example I_NIV_MAX 13 opens
        // scene 14.
        StartCoroutine(menuCtrl.doLevel(1 + gConst.getInt("I_NIV_MAX")));
    }
    public virtual IEnumerator doAbout(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        menuCtrl.doAbout();
    }
    public virtual IEnumerator doAwards(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        // Unlike the other handlers, no tap sound is played before the achievements screen opens.
        myUtilMgr.trackEv("ach", "load", "mm");
        myUtilMgr.displaySLAchieveScreen();
    }
    public virtual IEnumerator doShareThis(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        myUtilMgr.trackEv("share", "this", "mm_title");
        myUtilMgr.shareThis();
    }
    public virtual IEnumerator doFBShare(MonoBehaviour button)
    {//	Facebook
        menuControl but = (menuControl) button;		but.Show();	
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        myUtilMgr.trackEv("fb", "like", "mm_title");
        myUtilMgr.openFacebookPage();
    }
    public virtual IEnumerator doFB(MonoBehaviour button)
    {//	Facebook
        menuControl but = (menuControl) button;		but.Show();	
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        
        // FBpost 0 gives the share prompt with the gift text, 1 gives the like prompt, and any
        // other value gives the share prompt without the gift text.
        if      (fs.GetInt("FBpost", 0) == 0)	myUtilMgr.displayFBShare(gConst.getText("S_FB_TELL_FRIENDS"),  gConst.getText("S_FB_TELL_FRIENDS_DESC_GIFT"), "MSG_DO_FB_SAY");
        else if (fs.GetInt("FBpost", 0) == 1)	myUtilMgr.displayFBLike (gConst.getText("S_FB_LIKE"), 		  gConst.getText("S_FB_LIKE_DESC"     	    ),  "MSG_DO_FB_LIKE");
        else									myUtilMgr.displayFBShare(gConst.getText("S_FB_TELL_FRIENDS"),  gConst.getText("S_FB_TELL_FRIENDS_DESC"    ), "MSG_DO_FB_SAY");
    }
    public virtual IEnumerator doTW(MonoBehaviour button)
    {//	Tweeter
        menuControl but = (menuControl) button;		but.Show();	
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        // Tweeter 0 selects the gift text; any other value selects the plain text.
        if (fs.GetInt("Tweeter", 0) == 0)	myUtilMgr.displayTweeterTweet(gConst.getText("S_TW_TELL_FRIENDS"), gConst.getText("S_TW_TELL_FRIENDS_DESC_GIFT"), "MSG_DO_TW_SAY");
        else								myUtilMgr.displayTweeterTweet(gConst.getText("S_TW_TELL_FRIENDS"), gConst.getText("S_TW_TELL_FRIENDS_DESC"), "MSG_DO_TW_SAY");
    }
    public virtual IEnumerator doGoogPlus(MonoBehaviour button)
    {
        menuControl but = (menuControl) button;		but.Show();	
        
        while(rotInProgress) 		yield return null;
        audioS.PlayOneShot(sfxTap, 1.0f);
        // Unlike doFB and doTW, no stored flag chooses the text here.
        myUtilMgr.displayGoogPlus (gConst.getText("S_GG_TELL_FRIENDS"),  gConst.getText("S_GG_TELL_FRIENDS_DESC"), "MSG_DO_GG_SAY");
    }
}
