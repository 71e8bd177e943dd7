/*
 * Runs the main menu as a stack of up to 16 screens, where showing a screen hides the one beneath
 * it and Back restores it. PushScreen and PopScreen wait until a screen reports isReady, start its
 * de-init or init coroutine, and pause 0.3 s between the two so their transitions do not overlap.
 * Button handlers, the Escape key and the "MSG_IESIRE" message all end in a push, a pop, a level
 * load or a faded exit. Start must allocate the stack before the first push, and it picks the
 * first screen from a saved flag.
 */
using System;
using System.Collections;
[System.Serializable]
public class MainMenu : UnityEngine.MonoBehaviour
{
	public mainScreen 	mainScreen;
	public ScreenController 	levelsScreen;
		public ScreenController 	aboutScreen;
	
	//SCREEN STACK 
	public ScreenController	[]	screenStack;
	/// <summary>
	/// Capacity of screenStack; a push when the top is already at index 15 replaces that top entry
	/// instead of growing the stack.
	/// </summary>
	private int screenStackSize = 16;
	
	/// <summary>
	/// Index of the top screen; -1 until the first push, so the first push de-inits nothing and
	/// stores the screen at index 0.
	/// </summary>
	public int currentScreen = -1;
	private camMenu		ourCamera;
	private shop		myShop;
	/// <summary>
	/// Keeps repeated Escape presses from starting exitGame more than once.
	/// </summary>
	private bool		iAmExiting=false;//esc was pressed (to dimistify duplicate call, when on fast tap) 
	
	
	public virtual System.Collections.IEnumerator  PushScreen(ScreenController s){
		
		if(currentScreen >= 0){

			while (! screenStack[currentScreen].isReady)  yield return null;

			StartCoroutine( screenStack[currentScreen].OnScreenDeInit());
			yield return new UnityEngine.WaitForSeconds (0.3f);
		}
		
		// On a full stack the index stays at 15, so the new screen overwrites the top.
		if (currentScreen < screenStackSize-1) currentScreen ++;
		screenStack[currentScreen] = s;
		
		while (! screenStack[currentScreen].isReady)  yield return null;
		StartCoroutine( screenStack[currentScreen].OnScreenInit());
	}
	
	public virtual System.Collections.IEnumerator  ForcePopScreen(){

		// Only hides the bottom screen and leaves currentScreen unchanged; at -1 or above 0 it
		// does nothing.
		if (currentScreen ==0 ){
			while (! screenStack[0].isReady)  yield return null;
			StartCoroutine( screenStack[0].OnScreenDeInit());
			yield return new UnityEngine.WaitForSeconds (0.3f);
		}
	}
	
	
	
	
	public virtual System.Collections.IEnumerator  PopScreen(){

		// With more than one screen, hides the top, steps down one and re-inits the screen below.
		if (currentScreen > 0){
			while (! screenStack[currentScreen].isReady)  yield return null;
			StartCoroutine ( screenStack[currentScreen].OnScreenDeInit());
			yield return new UnityEngine.WaitForSeconds (0.3f);
			currentScreen --;
			while (! screenStack[currentScreen].isReady)  yield return null;
			StartCoroutine (screenStack[currentScreen].OnScreenInit());
		}else{ 
			// At the bottom, both coroutines start in the same frame: the bottom screen is hidden
			// and mainScreen is pushed to index 1.
			StartCoroutine (ForcePopScreen ());
			StartCoroutine (PushScreen (mainScreen));
		}
	}
	
	public virtual  void doExit(){
		UnityEngine.Application.Quit();
	}
	
	/// <summary>
	/// Hides the screen, fades out, then loads scene n. Past scene 2 the loading text shows n-1,
	/// so scene 3 is displayed as LEVEL 2.
	/// </summary>
	public virtual System.Collections.IEnumerator doLevel(int n){ 
		float fade_speed = 2.2f;
		StartCoroutine( screenStack[currentScreen].OnScreenDeInit());
		yield return new UnityEngine.WaitForSeconds (1);
		
		// (int)2.2 truncates, so the camera fades at speed 2.
		ourCamera.FadeOut((int)(fade_speed)); 

		yield return new UnityEngine.WaitForSeconds (0.9f);

		// Scenes past the saved I_NIV_MAX are loaded as training; scenes 1 and 2 within range show
		// no loading dialog.
		if(gConst.getInt("I_NIV_MAX")<n)
		{
			myUtilMgr.showProgressDialog("","Loading TRAINING",true);
			myUtilMgr.showToast("Hint: In this level, you can test all the powers at full capacity!");
		}else if(n>2){
			myUtilMgr.showProgressDialog("","Loading LEVEL "+(n-1),true);
			// The integer Range excludes its maximum, so with srvNumHints 3 the toast reads
			// srvHint0, srvHint1 or srvHint2.
			if(fs.GetInt("srvNumHints",0)!=0) myUtilMgr.showToast(fs.GetString("srvHint"+UnityEngine.Random.Range(0,fs.GetInt("srvNumHints",0)),""));
		}

		UnityEngine.Application.LoadLevel(n);
	}

	public virtual void doBack(){		
		StartCoroutine(PopScreen());
	}
	
	public virtual void doMoreGames(){} 
	
	public virtual void doOptions(){}
	
	public virtual void doAbout(){
		myUtilMgr.trackEv("misc","about","");
		StartCoroutine(PushScreen(aboutScreen));		
	}
	
	public virtual void doShare(){

	}
	
	public virtual void doScores(){} 
	
	public virtual void doLevelScreen(){
		// While descuiat3 is 0, scene 2 loads directly and the levels screen is skipped.
		if(fs.GetInt("descuiat3",0)==0){ 
			StartCoroutine(doLevel(2));
		}else{ 
			// The visibility check keeps a second tap from pushing the levels screen twice.
			if(!levelsScreen.isVisible){
				StartCoroutine(PushScreen(levelsScreen));
			}
		}
	}
	
	public virtual System.Collections.IEnumerator exitGame(){
		// Hides the bottom screen only, then fades and quits after 0.9 s in total.
		StartCoroutine( screenStack[0].OnScreenDeInit());
		yield return new UnityEngine.WaitForSeconds (0.3f);
		ourCamera.FadeOut(2);
		yield return new UnityEngine.WaitForSeconds (0.6f);
		doExit();
	}
	
	public virtual void Update(){
		// Escape first closes an open shop, then pops any stacked screen unless the main screen is
		// showing, and quits only from the main screen.
		if(UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) { 
		//check shop
			if(myShop.isOpen())
				myShop.ShowShop(false);
			else
			if(currentScreen>0  && !mainScreen.isVisible)
				StartCoroutine(PopScreen());
			else	
			if(mainScreen.isVisible){
				if(!iAmExiting){
					iAmExiting=true;
					StartCoroutine(exitGame());
				}
			}else{
				StartCoroutine(PopScreen());
			}
		}
	}
	
	public virtual void Mesaje(string msg)
	{
		// Saves the backdoor flag to disk before exiting; this path does not check iAmExiting.
		if("MSG_IESIRE"==msg){
			fs.SetInt("backdoor",1);
			fs.FlushSave();
			StartCoroutine(exitGame());
		}
	}
	
	public virtual void doShowShareLinks(){
		StartCoroutine(mainScreen.ShowShareLinksAndOptions());
	}
	
	public virtual void Awake(){
		if(PreviewLabs.PlayerPrefs.GetInt("doLogs",0)==1) UnityEngine.Debug.LogWarning(">>> MAIN MENU AWAKE");
		
	}
	
	
	
	public virtual IEnumerator Start ()
	{
		myUtilMgr.showProgressDialog("","",false);

		if(PreviewLabs.PlayerPrefs.GetInt("doLogs",0)==1) 
		{						
			UnityEngine.Debug.LogWarning(">>> MAIN MENU START");	
		}
		myUtilMgr.hideAdmobForce();
		// Both screens start hidden so that only the pushed one becomes visible.
		StartCoroutine(mainScreen.OnScreenDeInit());
		StartCoroutine(levelsScreen.OnScreenDeInit());

		myShop = UnityEngine.GameObject.FindWithTag("Player").GetComponent<shop>();
		

		// Must come before the PushScreen calls below, which index into this array.
		screenStack = new ScreenController[screenStackSize];
		ourCamera = UnityEngine.Camera.mainCamera.GetComponent<camMenu>();
		
		// The flag is cleared and flushed at once, so the levels screen opens on only one start.
		if(fs.GetInt("autoLoadLevels",0)==1){
			yield return new UnityEngine.WaitForSeconds(0.6f);
			fs.SetInt("autoLoadLevels",0);//just once
			fs.FlushSave();
			StartCoroutine(PushScreen(levelsScreen));
		}else{
			StartCoroutine(PushScreen(mainScreen));
		}
		    
		int nrLansari=fs.GetInt("nrLansari",0);
		// True every tenth launch count, e.g. 0, 10 or 20; any other count passes false.
		if(nrLansari%10==0) myUtilMgr.getSetari(true);
		else myUtilMgr.getSetari(false);
		
		 
		yield return new UnityEngine.WaitForSeconds(1.5f);
		//review flow
		if(nrLansari>4)doShowShareLinks();
		//admob
		myUtilMgr.initAdmob();
	}
}
