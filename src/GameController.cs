using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


//==============================================================================================================
public class GameController : MonoBehaviour
{    
	#region public vars
	
	public string lvName;
	
	// Tutorial audios
    public AudioClip vo1minRemaining;
    public AudioClip vo30sRemaining;    
    public AudioClip vo10sRemaining;    
    public AudioClip sfxCountStats;

	// timers
	public float lvStartTimer = 90.0f;		// counted in seconds, used to dynamically set the level duration
	
	// timers - forced settings
	public int xpLoseOnRespawn = -5;
	public int xpLoseOnDie = -10;
	
	// extra buttons
	public bool butCampFortaViz;
	public bool butCampElectroViz;
	public bool butInvizibilitateViz;
	
	// the player renderers - we need this for black level fadein-fadeouts
	public Renderer[] playerRenderers;

	#endregion
	
	#region private vars
	
	// respawn thing
	bool isRespawnInProgress = false;
	
	// timers
	private float lvTimerSpeedModifier = 1.0f;
	private float startTime = 90;			// Time left, counted down from the level duration
	private bool m_bPauseLevelTimer = false;	// we'll pause level duration when needed

	// respawn position
	private Vector3 lastCheckPoint = Vector3.zero;
	private Vector3 firstCheckPoint = Vector3.zero;
	private bool registeredFirstChk = false;
		
	// the black bars hud
	private hud theHud;

	// number of saves
	private int numberSaved = 0;
	
	// the text dialog delivery mechanics
	private textDialog infoText;
	
	// camera zoom component - in level 19 we want this for the tunnel views
	private CameraZoomPinch cameraZoomComp;
	
	// our ball
	bilaNivel BilaNivel;
	
	// our accelerometer input controller
	accMove accInput;
	
	// the material of the player - we'll use it for fadein fadeout effects
	Material matPlayer;
	
	// the level number index
	private int lvNumber; 
	
	// Player position. We save this so that we don't run over and over GetComponent
	private Transform playerTransform;
	
	// Bomb shield
	private float bombShieldValue = 100, bombShieldApparentValue = 100;
	private float playerNormalMass = -1;
	
	// invisibility 
	bool bPlayerInvisible = false;
	
	// number of gold balls
	int numberGoldBallsTotal = 0, numberGoldBallsTaken = 0;
	int XPStartLevel = 0;
	
	// tutorial checks
	bool isInTrainingMode = false;
	bool played_1min = false, played_30s = false, played_10s = false;
	bool isTrainingMode = false;
	
	// The refrence to our audiosource
	AudioSource audios;
	
	// The camera follow component
	camFollow cameraFollowComp;
	
	// internal save points manager
	private SavepointMgr savePointManager;
	
	// lives feature
	private bool isLifeFeaturePresent;
	
	#endregion
	
	#region TUTORIAL
	
	public virtual bool IsTrainingLevel()
	{
		return isInTrainingMode;
	}
	
	public virtual void Awake()
	{
		// Find the player + save position
		playerTransform = GameObject.FindWithTag("Player").transform;
			
		// init the comms with the text mgr
		infoText	= playerTransform.GetComponent<textDialog>();
		
		// init comms with the hud
		theHud	= playerTransform.GetComponent<hud>();
		
		// get the audio source of the player
		audios	= playerTransform.GetComponent<AudioSource>();
		
		// save points manager
		savePointManager = playerTransform.GetComponent<SavepointMgr>();
		
		// get the cam comp
		cameraFollowComp = Camera.mainCamera.GetComponent<camFollow>();
		
		// get the zoom component
		cameraZoomComp = Camera.mainCamera.GetComponent<CameraZoomPinch>();
		
		// The lives feature is on only when this setting equals exactly 1.
		isLifeFeaturePresent = gConst.getInt("I_LIFE_FEATURE") == 1;
	}
	
	// START
	public virtual IEnumerator Start ()
	{
		// put the level loading stuff for locker! gather data etc etc
		myUtilMgr.showProgressDialog("", "", false);
		
		// The pool of lives defaults to 2 on first run; a saved pool is kept.
		if(fs.GetInt("poolVieti", -1) == -1)
			fs.SetInt("poolVieti", 2);
		
		// reset lives
		fs.SetInt("vietiPlayer", fs.GetInt("poolVieti"));
		
		//HUD timer settings
		startTime = lvStartTimer;
		
		// we may not have a ball to track - when it's a game over scene, we don't
		GameObject bilaNiv = GameObject.Find("bilaNivel");
		if(bilaNiv)
			BilaNivel = bilaNiv.GetComponent<bilaNivel>();
		
		// Find out which level number is going to be played			
		lvNumber = Application.loadedLevel;
		// Levels past I_NIV_MAX count as training scenes: the countdown never runs in them, and
		// the last level and temporary gadgets are left untouched.
		if(lvNumber <= gConst.getInt("I_NIV_MAX"))
		{
			fs.SetInt("ultimulNivel", lvNumber);
			// -1 marks a temporary gadget as unset. The training setup writes 0 to 4 over it.
			fs.SetInt("campFortaTemporar", -1);
			fs.SetInt("campElectroTemporar", -1);
			fs.SetInt("invizibilitateTemporar", -1);
			fs.SetInt("nivelScutBombaTemporar", -1);
		}
		else
		{
			isTrainingMode = true;
		}
		
		// Time stamp the level load
		myUtilMgr.trackEv("level", lvNumber - 1, "load");
		
		// get the user input controller - needed by reset level which can be triggered internally
		accInput = playerTransform.GetComponent<accMove>();
		
		// get the player material
		matPlayer = playerTransform.renderer.material;
		
		// FOV change
		StartCoroutine( cameraZoomComp.GotoFov(45, 5.0f));
        
        // normal mass of the player's ball
        playerNormalMass = rigidbody.mass;
        
        // Retain start level XP count
        XPStartLevel = inventory.CatXP();
        fs.SetInt("zcorJucatorAparent", XPStartLevel);

		// the level timer speed modifier contingent on how many nitrogen tanks has the user
		lvTimerSpeedModifier = 1 - (fs.GetInt("incetinitor", 0)*0.1f);
		
        theHud.butCampFortaViz = butCampFortaViz;
        theHud.butCampElectroViz = butCampElectroViz;
        theHud.butInvizibilitateViz = butInvizibilitateViz;
        theHud.RefreshButtonsVisibility();
        
        // wait a bit befor showing any ads
        yield return new WaitForSeconds(2.0f);
        
        // Init the ads controller and notify it is safe to show ads now
        AdManager.instance.showAds(true);
        
        // reset the permanent weapons panel flags
        fs.SetInt("plsUlkShp_mm", 0);
        // These flags are reset every time a level loads.
        fs.SetInt("plsUlkShp_igm0", 0);
        fs.SetInt("plsUlkShp_igm1", 0);
        
		// Register start position as first checkpoint
		RegisterCheckPoint(transform.position);
	}
	
	// show or hide the player for the current sequence
	public virtual void ShowThePlayer(bool bShow)
	{
		for(int a = 0; a < playerRenderers.Length; a++)
			playerRenderers[a].enabled = bShow;
	}
	
	// Used to reset all the temporar gadgets - starts the training mode
	public virtual void OnResetTraining()
	{
		// ResetTempGadgets ignores its level argument, so both branches behave the same.
		if(fs.GetInt("trainForceCompleted", 0) == 1 && 
			fs.GetInt("trainEMPCompleted", 0) == 1 &&
			fs.GetInt("trainInvisibilityCompleted", 0) == 1 &&
			fs.GetInt("trainBombCompleted", 0) == 1)
		ResetTempGadgets(4);
		else
		ResetTempGadgets(0);
			
		InhibateRewards(true);
		
		// Immediately stop the timer
		simplePauseLevelTimer(true);
		
		// remember this was a tutorial
		isInTrainingMode = true;
	}
	
	// like the function above - but only reset temporar - used to refresh after a lose
	public virtual void ResetTempGadgets(int level)
	{
		fs.SetInt("campFortaTemporar", 0);
		fs.SetInt("campElectroTemporar", 0);
		fs.SetInt("invizibilitateTemporar", 0);
		fs.SetInt("nivelScutBombaTemporar", 0);
		
		theHud.RefreshButtonsVisibility();
	}
	
	public virtual void trainForceCompleted()
	{
		if(1 != fs.GetInt("trainForceCompleted", 0))
		{
			fs.SetInt("trainForceCompleted", 1);
			
			// Achievement check
			achieve.onGeneralAchievement("com.adv.fbl.rew_trainforce", gConst.getText("S_NEW_ACHIEVE", "Force Trainee"));
		}
	}
	
	public virtual void trainEMPCompleted()
	{
		if(1 != fs.GetInt("trainEMPCompleted", 0))
		{
			fs.SetInt("trainEMPCompleted", 1);
			
			// Achievement check
			achieve.onGeneralAchievement("com.adv.fbl.rew_trainemp", gConst.getText("S_NEW_ACHIEVE", "EMP Trainee"));
		}
	}
	
	public virtual void trainInvisibilityCompleted()
	{
		if(1 != fs.GetInt("trainInvisibilityCompleted", 0))
		{
			fs.SetInt("trainInvisibilityCompleted", 1);
			
			// Achievement check
			achieve.onGeneralAchievement("com.adv.fbl.rew_traininvisibility", gConst.getText("S_NEW_ACHIEVE", "Stealth Trainee"));
		}
	}
	
	public virtual void trainBombCompleted()
	{
		if(1 != fs.GetInt("trainBombCompleted", 0))
		{
			fs.SetInt("trainBombCompleted", 1);
			
			// Achievement check
			achieve.onGeneralAchievement("com.adv.fbl.rew_trainbomb", gConst.getText("S_NEW_ACHIEVE", "Bomb Shield Trainee"));
		}
	}
	
	public virtual void trainForce1()
	{
		fs.SetInt("campFortaTemporar", 1);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButForce();
	}
	
	public virtual void trainForce2()
	{
		fs.SetInt("campFortaTemporar", 2);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButForce();
	}
	
	public virtual void trainForce3()
	{
		fs.SetInt("campFortaTemporar", 3);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButForce();
	}
	
	public virtual void trainForce4()
	{
		fs.SetInt("campFortaTemporar", 4);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButForce();
	}
	
	public virtual void trainEMP1()
	{
		fs.SetInt("campElectroTemporar", 1);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButEMP();
	}
	
	public virtual void trainEMP2()
	{
		fs.SetInt("campElectroTemporar", 2);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButEMP();
	}
	
	public virtual void trainEMP3()
	{
		fs.SetInt("campElectroTemporar", 3);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButEMP();
	}
	
	public virtual void trainEMP4()
	{
		fs.SetInt("campElectroTemporar", 4);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButEMP();
	}
	
	public virtual void trainInv1()
	{
		fs.SetInt("invizibilitateTemporar", 1);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButStealth();
	}
	
	public virtual void trainInv2()
	{
		fs.SetInt("invizibilitateTemporar", 2);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButStealth();
	}
	
	public virtual void trainInv3()
	{
		fs.SetInt("invizibilitateTemporar", 3);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButStealth();
	}
	
	public virtual void trainInv4()
	{
		fs.SetInt("invizibilitateTemporar", 4);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowButStealth();
	}
	
	public virtual void trainBombSh1()
	{
		fs.SetInt("nivelScutBombaTemporar", 1);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowShieldLabel();
	}
	
	public virtual void trainBombSh2()
	{
		fs.SetInt("nivelScutBombaTemporar", 2);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowShieldLabel();
	}
	
	public virtual void trainBombSh3()
	{
		fs.SetInt("nivelScutBombaTemporar", 3);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowShieldLabel();
	}
	
	public virtual void trainBombSh4()
	{
		fs.SetInt("nivelScutBombaTemporar", 4);
		theHud.RefreshButtonsVisibility();
		theHud.showArrowShieldLabel();
	}
	
	public virtual void SetFullGadgetsAll()
	{
		fs.SetInt("campFortaTemporar", 4);
		fs.SetInt("campElectroTemporar", 4);
		fs.SetInt("invizibilitateTemporar", 4);
		fs.SetInt("nivelScutBombaTemporar", 4);
		
		theHud.RefreshButtonsVisibility();
	}
	
	// counts a valid gold ball in the level
	public virtual void RegisterValidGoldBall()
	{
		numberGoldBallsTotal++;
	}
	
	public virtual void registerTimeBonus(float s)
	{
		lvStartTimer += s;
	}
	
	public virtual void updateTimerSpeedFactor()
	{
		lvTimerSpeedModifier = 1 - (fs.GetInt("incetinitor", 0)*0.1f);
		theHud.UpdateTimerIconNitrogen();
	}
	
	public virtual bool isPlayerInvisible()
	{
		return bPlayerInvisible;
	}

	public virtual IEnumerator makePlayerInvisible()
	{
		bPlayerInvisible = true;
		// Fades the shader's _Fadein value from 1 down to 0.25 over about 0.75 s. The flag is set
		// at the start so that enemies stop seeing the player right away.
		float alpha = 1.0f;
		while(alpha > 0.25f)
		{
			alpha -= Time.deltaTime*1;
			
			matPlayer.SetFloat("_Fadein", alpha);
			
			yield return null;
		}
	}
	
	public virtual IEnumerator makePlayerVisible()
	{
		float alpha = 0.25f;
		while(alpha < 1.0f)
		{
			alpha += Time.deltaTime*1;
			matPlayer.SetFloat("_Fadein", alpha);
			
			yield return null;
		}
		// The flag is cleared only after the fade ends, and the final value is set exactly to 1 to
		// remove any overshoot.
		bPlayerInvisible = false;
		matPlayer.SetFloat("_Fadein", 1f);
	}
	
	
	public virtual int timesSaved()
	{
		return numberSaved;
	}
	
	public virtual string GetLvName()
	{
		return lvName;
	}

	public virtual string GetStringTime()
	{
		string strTimeRemaining;
		
		if(startTime < 0)
		{	
			 strTimeRemaining = ("00:00");
		}
		else
		{						
		
			// Return 'paused' every second
			if(m_bPauseLevelTimer && (Mathf.Sin(Time.time*2) > 0))
				strTimeRemaining = ("PAUSE");		
			else
			{
				int minutes = (int) Mathf.Floor(startTime/60);
				int seconds = (int) Mathf.Floor(startTime - (minutes * 60));

				// Pads each field to two digits. Minutes above 99 are shown in full.
				strTimeRemaining = ( (Mathf.Floor(minutes/10) > 0 ? ("" + minutes): ("0" + minutes) ) + " : " + 
								(Mathf.Floor(seconds/10) > 0 ? ("" + seconds): ("0" + seconds) )	
				);
			}
		}
		
		return strTimeRemaining;
	}
	
	// This function simulates an electric shield WRAPPING the player scaling it up and up and ending up by becoming invisible
	public virtual IEnumerator deployShield(float ammount)
	{
		Transform shieldObj = transform.Find("bombshield");
		
		float scale = 0.1f;
		Material mat = shieldObj.renderer.material;
		
		float alpha = 0.7f;
        
        // Mass goes up by amount/10 times the base mass while the shield is shown. Example:
        // absorbing 30 gives 4x mass. It is restored from playerNormalMass, which Start sets.
        rigidbody.mass *= (1.0f + (ammount/10));
		while (alpha >  0.001f)
		{
			// The fade lasts about 0.7 * clamp(amount/20, 0.3, 2) seconds. Example: amount 20
			// fades in about 0.7 s, and any amount of 40 or more is capped at about 1.4 s.
			alpha -= Time.deltaTime / (Mathf.Clamp( ammount/20, 0.3f, 2));
			
			if( scale < 1)
				scale += 30*Time.deltaTime;
			
			shieldObj.localScale = new Vector3(scale, scale, scale);
			
			mat.SetFloat("_Fadein", alpha);
			
			// Keeps the shield upright in world space while the ball rolls.
			shieldObj.rotation = Quaternion.identity;
			
			yield return null;
		}
		
        rigidbody.mass = playerNormalMass;
        
		mat.SetFloat("_Fadein", 0.7f);
		shieldObj.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	}
	
	public virtual int getRealBombShield()
	{
		return (int)bombShieldValue;
	}
	
	public virtual int getAparentBombShield()
	{
		return (int)bombShieldApparentValue;
	}
	
	// Engage the bomb shield
	public virtual float engageBombShield(float requiredBombShield)
	{
		// The reserve never goes below zero. The apparent value still holds the amount before this
		// call, so the difference below is exactly what the shield absorbed.
		if( bombShieldValue > requiredBombShield)
			bombShieldValue -= requiredBombShield;
		else
			bombShieldValue = 0;
		
		// Show the reward battle style
		theHud.showReward("-" + Mathf.Ceil(bombShieldApparentValue - bombShieldValue) + "% Shield", transform.position, 4, (int) -(bombShieldApparentValue - bombShieldValue), Color.red);
				
		StartCoroutine(deployShield(bombShieldApparentValue - bombShieldValue));
		
		// Returns the absorbed amount, which is 0 when the reserve was empty. Update resyncs the
		// apparent value on the next frame.
		return bombShieldApparentValue - bombShieldValue; // are we protected / no protected 
	}
	
	public virtual string getBombShieldText()
	{
		return (Mathf.Ceil(bombShieldApparentValue) + "%");
	}
	
	public virtual Color getBombShieldColor()
	{
		return ( bombShieldApparentValue > 70 ? Color.green : (bombShieldApparentValue > 30 ? Color.yellow : Color.red));
	}

	public virtual void RegisterCheckPoint(Vector3 point)
	{
		// Counts every checkpoint, including the start position registered in Start.
		numberSaved++;
		
		// In case we haven't registered any checkpoint yet, mark this point as the first point...
		// This will be the seed - the place the user will be respawned if there are not enough lives remaining
		if(!registeredFirstChk)
		{
			registeredFirstChk  = true;
			firstCheckPoint		= point;
		}
		
		// Maintain the 'last' checkpoint regardless
		lastCheckPoint = point;
		
		// Passes the new point so the manager can tell which save point is now current.
		savePointManager.deactivateAllSavePoints(point);
	}
	
	// From a sequence on level 17
	public virtual void DoRespawn()
	{
		StartCoroutine(DoRespawnWater(false));
	}
	
	// Full respawn, asynchronous
	public virtual IEnumerator DoRespawnWater(bool water)
	{
		// No respawn happens while rewards are inhibited, for example during the win or lose
		// sequences, unless we are in a tutorial.
		if(theHud.AreRewardsInhibated() && !isInTrainingMode)
			yield break;
	
		// First, reposition the player...
		if(!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		
		// This only reads the life count; the life is taken away later through the "-1 LIFE"
		// reward (type 2). Without the lives feature the ball always respawns at the last
		// checkpoint.
		int livesRemaining = fs.GetInt("vietiPlayer") - 1;

		// use either a default life check > 0, or a None Lives across all levels check
		if(livesRemaining >= 0 || !isLifeFeaturePresent)
		{
			// Reposition the ball
			transform.position = lastCheckPoint;
			
			// inhibit several spams
			if(isRespawnInProgress)
				yield break;
			
			isRespawnInProgress = true;
			yield return null;
			
			if( !rigidbody.isKinematic && water == false)
			{
				// Show the reward battle style
				bool valid = theHud.showReward(-1*Mathf.Floor(inventory.CatXP()*0.01f) + " XP", transform.position, hud.RewardType.XP, (int) (-1*Mathf.Floor(inventory.CatXP()*0.01f)), Color.red);
				// If the XP reward was not accepted, the guard is cleared here. Otherwise
				// giveReward clears it when a negative type-1 reward is counted out.
				if(!valid)
					isRespawnInProgress = false;
				
				// The following gets shown only with the lives feature
				if(isLifeFeaturePresent)
					if(!valid)
					{
						theHud.showReward("-1 LIFE", transform.position, hud.RewardType.LIFE, -1, Color.red);
					}
					else
					{
						// The other one in second place
						yield return new WaitForSeconds(0.5f);
						theHud.showReward("-1 LIFE", transform.position, hud.RewardType.LIFE, -1, Color.red);
					}
			}
			else isRespawnInProgress = false;
		}
		else // No lives left
		{
			// Reposition the ball - first one  
			transform.position = firstCheckPoint;
			// Resets the chain so that later respawns also use the start position.
			lastCheckPoint = firstCheckPoint;
			
			isRespawnInProgress = false;
			
			// Give back the live
			fs.SetInt("vietiPlayer", fs.GetInt("poolVieti"));
			yield return null;

			if(!rigidbody.isKinematic)
				theHud.showReward(xpLoseOnDie + " XP", transform.position, hud.RewardType.XP, xpLoseOnDie, Color.red);
		}
	}
	
	public virtual void LockCameraOnTransform(Transform t)
	{
		cameraFollowComp.FollowMe(t, -1,2);
	}
	
	public virtual void UnLockCameraOnTransform()
	{
		cameraFollowComp.resetFollowMode();
	}
	
	// Called by the bilanivel once it has hit the water on the trigger of the waterfall
	public virtual void OnWaterfallStart()
	{
		cameraFollowComp.FollowMe(BilaNivel.transform, 30, 2);
		accInput.FreezeBall(true);
		StartCoroutine(cameraZoomComp.GotoFov(75, 15));
		
		m_bPauseLevelTimer = true;
	}
	
	public virtual IEnumerator ShowBomb()
	{
		if(!isInTrainingMode)
		{
			simplePauseLevelTimer(true);
			accInput.FreezeBall(true);
			cameraFollowComp.FollowMe(BilaNivel.transform, 1.5f, 2);
		
			while(cameraFollowComp.isInFollowTargetMode())
				yield return null;
			
			simplePauseLevelTimer(false);
			accInput.FreezeBall(false);
		}
	}
	
	public virtual IEnumerator onWin()
	{
		simplePauseLevelTimer(true);
		accInput.FreezeBall(true);
		cameraFollowComp.FollowMe(BilaNivel.transform, -1,2);
			
		// Waits until the camera reaches the ball, then gives a short pause before the water
		// sequence.
		while(!cameraFollowComp.reachedCurrentFollowTarget())
			yield return null;
		yield return new WaitForSeconds(0.4f);
		
		BilaNivel.OnBallInWater();
		
		yield return new WaitForSeconds(1.0f);
		
		// Passes the remaining time and the original duration. Time bonuses raise lvStartTimer,
		// not the countdown.
		theHud.ShowWinScreen(lvNumber + 1, numberGoldBallsTotal, numberGoldBallsTaken, XPStartLevel, startTime, (int)lvStartTimer);
	}
	
	public virtual void OnLevelPreWin()
	{
		simplePauseLevelTimer(true);
		accInput.FreezeBall(true);
		cameraFollowComp.FollowMe(BilaNivel.transform, -1,2);
	}
	
	public virtual void OnLevelResume()
	{
		simplePauseLevelTimer(false);
		accInput.FreezeBall(false);
		cameraFollowComp.resetFollowMode();
	}
	
	public virtual void onLose()
	{
		StartCoroutine(onTimesUp(false));
	}
	
	public virtual void InhibateRewards(object inh)
	{
		theHud.InhibateRewards(System.Convert.ToBoolean(inh));
	}
	
	public virtual bool IsBallFrozen()
	{
		if(accInput)
			return accInput.IsBallFrozen();
		else
			return true;
	}
	
	public virtual IEnumerator onTimesUp(bool timesup)
	{
		// Get rid of the timer
		theHud.HideHUD();
		
		// Rewards are inhibited first, which also blocks any DoRespawnWater call during the
		// explosion.
		theHud.InhibateRewards(true);
		accInput.FreezeBall(true);
		simplePauseLevelTimer(true);
		cameraFollowComp.FollowMe(BilaNivel.transform, -1,2);
		
		while(!cameraFollowComp.reachedCurrentFollowTarget())
			yield return null;
		yield return new WaitForSeconds(0.3f);

		StartCoroutine(BilaNivel.Explode());
		
		// The lose screen appears 1 s after the fade begins.
		cameraFollowComp.FadeOut(0);		
		yield return new WaitForSeconds(1.0f);
		
        theHud.ShowLoseScreen(lvNumber + 1, numberGoldBallsTotal, numberGoldBallsTaken, XPStartLevel, startTime, (int)lvStartTimer, timesup);
	}
	
	// Stop timer only
	public virtual void simplePauseLevelTimer(bool bPause)
	{
		m_bPauseLevelTimer = bPause;
	}
	
	// Used in story mode to pause the level timer and controls when telling our player ...your time isn't ticking
	public virtual void PauseLevelTimer(bool bPause)
	{
		m_bPauseLevelTimer = bPause;
		
		// if we are pausing the timer, also freeze the ball
		if(m_bPauseLevelTimer)
			 accInput.FreezeBall(true);
		else
			 accInput.FreezeBall(false);
		
	}
	
	public virtual Color getLevelTimerColor()
	{
		Color back;
		Color orange = new Color(1.0f, 0.5f, 0.0f, 1.0f);
		
		// Color bands: above 60 s green, above 40 yellow, above 20 orange, otherwise red, always
		// at 65% alpha.
		if(startTime > 60)
			 back = Color.green;
		else
		if(startTime > 40)
			 back = Color.yellow;
		else
		if(startTime > 20)
			 back = orange;
		else
			 back = Color.red;
		
		// Update alpha
		back.a = 0.65f;
		
		return back;
	}
	
	public virtual void giveInstantReward(int type, int quantity)
	{
		// Gold ball
		if(type == hud.RewardType.GOLD)
		{
			inventory.Venit(quantity);
			numberGoldBallsTaken += quantity;
		}
		// XP addon until the end of lvl!!!
		else if (type == hud.RewardType.XP)
		{
			// Changes only the displayed XP. Permanent XP goes through giveRealInstantReward.
			fs.SetInt("zcorJucatorAparent", fs.GetInt("zcorJucatorAparent") + quantity);
		}
		// Lives
		else if(type == hud.RewardType.LIFE)
		{
			fs.SetInt("vietiPlayer", fs.GetInt("vietiPlayer") + quantity);
		}
		// Time
		else if(type == hud.RewardType.TIME)
		{
			// Adds directly to the remaining time and does not pass through the 15-per-second
			// animation.
			startTime += quantity;
		}

	}
	
	public virtual void giveRealInstantReward(int type, int quantity)
	{
		// XP addon up real
		if (type == hud.RewardType.XP)
		{
			inventory.VenitXP(quantity);
			achieve.onXPGain();
		}
	}
	
	// make one ball per time go from one object to another
	// type: 0 = gold balls; 1: zcors; 2: lives;
	public virtual IEnumerator giveReward(int type, int quantity, float speed)
	{
		// Accumulation object...
		float incr = 0;
		
		// Detect balls taken or returned
		int giveOrTake = 1; // default return
		
		// Did we make a mistake and give back more balls than we own?
		if(quantity < 0)
		{
			// A negative quantity means points are taken: they are counted out one at a time as -1
			// steps, and no count sound plays.
			giveOrTake = -1;
			quantity = -quantity;
			
			// couple this with the respawn inhibiter logic - when we reset respawn lives, it means
			// it can be started again
			if(type == hud.RewardType.XP)
				isRespawnInProgress = false;
		}
		
		while(quantity > 0)
		{
			incr += Time.deltaTime * speed;
			
			// Example: at speed 10 one unit moves about every 0.1 s. The remainder is dropped, so
			// at most one unit moves per frame.
			if(incr > 1)
			{
				incr = 0;
				
				giveInstantReward(type, giveOrTake * 1);
				
				if(giveOrTake > 0)
					audios.PlayOneShot(sfxCountStats);
				
				quantity--;
			}
			
			yield return null;
		}
	}
	
	public virtual IEnumerator IncreaseLevelTimer(int quantity)
	{
		// Accumulation object...
		float incr = 0;
		
		while(quantity > 0)
		{
			// Roughly 15 seconds are added per real second, and at most one per frame.
			incr += Time.deltaTime * 15; 
			
			if(incr > 1)
			{
				incr = 0;
				
				startTime++;
				
				quantity--;
			}
		
			yield return null;
		}
        
        theHud.registerStatChange(3);
	}
	#endregion
	
	public virtual void Update ()
	{
		// Out of bounds respawn
		if( playerTransform )
			if(playerTransform.position.x > 100 || playerTransform.position.x < -100 || 
				playerTransform.position.y > 100 || playerTransform.position.y < -100 || 
					playerTransform.position.z > 100 || playerTransform.position.z < -100 )
						DoRespawn();
		
		// Part of the original level timer stuff - we body count from here whoo!
		if(startTime > 0 && !m_bPauseLevelTimer && !isTrainingMode)
		{
			// Example: with 3 nitrogen tanks the modifier is 0.7, so one real second removes 0.7 s
			// and a 90 s level lasts about 128 real seconds.
			startTime -= Time.deltaTime * lvTimerSpeedModifier;
			
			// The thresholds sit about 2 seconds above the spoken value, so each warning starts
			// before the displayed time reaches it. Each one plays only once per level.
			if(startTime < 62 && !played_1min)
			{
				played_1min = true;
				
				audios.PlayOneShot(vo1minRemaining);
			}
			
			if(startTime  < 32 && !played_30s)
			{
				played_30s = true;
				
				audios.PlayOneShot(vo30sRemaining);
			}
			
			if (startTime < 12 && !played_10s)
			{
				played_10s = true;
				
				audios.PlayOneShot(vo10sRemaining);
				
				theHud.showTutArrow(5, 0);
			}
		}
		
		// The ball explosion when all times up
		if(startTime < 0 && startTime != -1)
		{
			// Setting the timer to exactly -1 also stops the countdown above, because it only runs
			// while startTime > 0.
			startTime = -1;
			
			StartCoroutine(onTimesUp(true));	
		}
		
		// Restore bomb shield value at a rate taken from the level of the bomb shield upgrades
		if(bombShieldValue < 100)
			bombShieldValue += ( (1 << Mathf.Max(fs.GetInt("nivelScutBomba"), fs.GetInt("nivelScutBombaTemporar"))) * 0.7f) * Time.deltaTime;
		else
			bombShieldValue = 100;
		
		// keep the apparent bomb shield value in sync with the real one
		if(bombShieldApparentValue != bombShieldValue)
			bombShieldApparentValue = bombShieldValue;
	}
}
