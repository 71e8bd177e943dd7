/*
 * Runs a level-select screen built from wheel meshes that unfold and fold through RotateEx
 * coroutines. On init it reads saved progress to choose the starting level and a carousel slot,
 * then plays the unfold; deinit folds the wheels back. Swipes from the tap controller and the
 * next/prev buttons step a three-slot carousel. A level button either starts that level or opens
 * an unlock-for-money prompt; proceeding with the unlock spends coins, saves state and refreshes
 * that button. The rotInProgress flag orders the show, hide and carousel animations: actions wait
 * on it or skip while it is set.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class newLevelsScreen : ScreenController {

	public AudioClip sfxWoosh;
	public AudioClip sfxShow;
	public AudioClip sfxTap;

	public TapController tapCtrl;
	public MainMenu menuCtrl;

	public menuWheel segment1;
	public menuWheel segment2;
	public menuWheel segment3;
	public menuWheel segment4;
	public menuWheel segment5;

//array of wheel mesh prefabs used by carousel
	public menuWheel[] segmentCarousel ;

	public menuWheel segmentMM_1;
	public menuWheel segmentMM_2;

	public menuControl[] levelButtons;

	private AudioSource audioS;

	private bool unlockDialogVisible;
	/// <summary>
	/// Stays -1 until OnScreenInit or levelInfo sets it; doPlay, the unlock prompt and
	/// doProceedUnlock all read it.
	/// </summary>
	private int curLevel = -1;

	/// <summary>
	/// Kept within 0..2 by doButtonNext and doButtonPrev; the ShowMe and HideMe switches handle
	/// only these three values.
	/// </summary>
	public int curCarouselSlot = 1;

	private TextMesh textTitluLockDialog;
	private TextMesh textCorpLockDialog;

	private bool rotInProgress = false;

	private float rotDuration = 1.5f;
	private float rotDurationCarousel = 0.7f;
	private float vitezaDesfasurare = 1;
	private float vitezaCarusel = 3.5f;

	private int maxLevels = 10;

	private int angleSnap =  45;
	/// <summary>
	/// Sums the scaled horizontal swipe movement and is reset to 0 after each step it triggers.
	/// </summary>
	private int movedAngle = 0;
	private int magnetAngle = 5;

	/// <summary>
	/// Multiplies raw swipe X before flooring; with 2, a swipe of 3.4 counts as 6.
	/// </summary>
	private float coefRotatieSweep = 2;

//end vars ----------------------------------------------


	public override void Start(){

		base.Start();

		buttons[0].Show();

		maxLevels = gConst.getInt("I_NIV_MAX");

		audioS = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
	
		// Makes the tap controller call OnSweep with "x|y" strings.
		tapCtrl.RegisterSweepListener(gameObject,"OnSweep", 0);

	}


	public override IEnumerator OnScreenInit() {

		StartCoroutine( base.OnScreenInit() );

		// Defaults to 2, the first level, when no progress has been saved.
		int ultimulNivel = fs.GetInt("ultimulNivel",2);

		if (ultimulNivel >=maxLevels ) {
			ultimulNivel = maxLevels; 
			fs.SetInt("ultimulNivel",ultimulNivel);
		}
		else if (fs.GetInt("descuiat"+(ultimulNivel+1),0)==1 ) {
			ultimulNivel++;
		}

	//make the carousel default place

		curCarouselSlot = (ultimulNivel-2)/4;

		curLevel = ultimulNivel;

		StartCoroutine(ShowMe());

		// The real work runs in started coroutines, so a caller yielding on this does not wait for
		// the animation.
		return UnityRuntimeServices.EmptyEnumerator;
		
	}

	public override IEnumerator OnScreenDeInit() {

		StartCoroutine( base.OnScreenDeInit() );

		StartCoroutine(HideMe());
		
		return UnityRuntimeServices.EmptyEnumerator;
	}


//getting sweep info xx|yy
	public virtual void OnSweep(object sweepObjectInfo)
	{
		if (!isVisible) return;

		string s = (string)sweepObjectInfo;
		int sepIndex = s.IndexOf("|");

		// Input without a "|" separator is ignored.
		if (sepIndex<0) return;

		float coordX = UnityBuiltins.parseFloat( s.Substring(0, sepIndex ) );
		float coordY = UnityBuiltins.parseFloat( s.Substring( sepIndex+1) );

		if (PreviewLabs.PlayerPrefs.GetInt("doLogs",0)==1) Debug.LogWarning("coord: "+coordX+"  / "+coordY);

		// Example: X 3.4 becomes floor(6.8) = 6, which is above magnetAngle 5 and steps back.
		// Positive X goes to the previous slot, negative X to the next.
		coordX = Mathf.Floor(coefRotatieSweep*coordX);

		movedAngle+= (int)coordX;

		if (movedAngle>0 && movedAngle > magnetAngle) {

			// Passes a null button, so no tap sound plays. movedAngle is reset even when the step
			// is refused because a rotation is running.
			StartCoroutine( doButtonPrev(null) );

			movedAngle = 0;

		}

		if (movedAngle<0 && movedAngle < -magnetAngle) {

			StartCoroutine( doButtonNext(null) );

			movedAngle = 0;

		}

	}


	public virtual IEnumerator ShowMe() {

		if (isVisible) yield break;

		// Set before waiting on rotInProgress, so a second call made during that wait returns at
		// once.
		isVisible = true;

		while (rotInProgress)
			yield return null;

		isReady = false;

		rotInProgress = true;

		StartCoroutine ( segment1.RotateEx(new Vector3(0, -60,0),1*vitezaDesfasurare )  );
		StartCoroutine ( segment2.RotateEx( new Vector3(0, 120,0),1*vitezaDesfasurare )  );
		StartCoroutine ( segment3.RotateEx( new Vector3(0, 60,0),1*vitezaDesfasurare )  );
		StartCoroutine ( segment4.RotateEx( new Vector3(0, 60,0),vitezaDesfasurare )  );

		// The pieces beside the current slot and segment5 turn by ±90 and ±45 depending on the
		// slot; HideMe applies the opposite angles.
		switch (curCarouselSlot) {
			case 0:
				StartCoroutine ( segment5.RotateEx( new Vector3(0, -45,0),vitezaDesfasurare )  );
				StartCoroutine( segmentCarousel[1].RotateEx( new Vector3(0, 90,0),vitezaDesfasurare  ) );
				StartCoroutine( segmentCarousel[2].RotateEx( new Vector3(0, 90,0),vitezaDesfasurare  ) );
				break;
			case 1:
				StartCoroutine( segmentCarousel[0].RotateEx( new Vector3(0, -90,0),vitezaDesfasurare  ) );
				StartCoroutine( segmentCarousel[2].RotateEx( new Vector3(0, 90,0),vitezaDesfasurare  ) );
				break;
			case 2:
				StartCoroutine ( segment5.RotateEx( new Vector3(0, 45,0),vitezaDesfasurare )  );
				StartCoroutine( segmentCarousel[0].RotateEx( new Vector3(0, -90,0),vitezaDesfasurare ) );
				StartCoroutine( segmentCarousel[1].RotateEx( new Vector3(0, -90,0),vitezaDesfasurare ) );
				break;
		}

		yield return new WaitForSeconds(0.3f);

		// Flags clear 1.8 s after the start on fixed timers, not when RotateEx finishes.
		yield return new WaitForSeconds(rotDuration);

		rotInProgress = false;

		isReady = true;
			
	}



	public virtual IEnumerator HideMe() {

		while (rotInProgress)
			yield return null;

		// Set before the visibility check, so hiding a screen that is already hidden still leaves
		// it ready.
		isReady = true;

		if (!isVisible) yield break;

		isVisible = false;

		isReady = false;

		rotInProgress = true;

		audioS.PlayOneShot(sfxShow, 1);

		ShowLockDialog(false);

		StartCoroutine ( segment1.RotateEx(new Vector3(0, 60,0),vitezaDesfasurare )  );
		StartCoroutine ( segment2.RotateEx(new Vector3(0, -120,0),vitezaDesfasurare )  );
		StartCoroutine ( segment3.RotateEx( new Vector3(0, -60,0),vitezaDesfasurare )  );
		StartCoroutine ( segment4.RotateEx(new Vector3(0, -60,0),vitezaDesfasurare )  );

		// The carousel pieces start folding 0.3 s after the outer wheels, whereas ShowMe starts
		// them together.
		yield return new WaitForSeconds(0.3f);

		switch (curCarouselSlot) {
		case 0:
				StartCoroutine ( segment5.RotateEx( new Vector3(0, 45,0),vitezaDesfasurare )  );
				StartCoroutine( segmentCarousel[1].RotateEx( new Vector3(0, -90,0),vitezaDesfasurare  ) );
				StartCoroutine( segmentCarousel[2].RotateEx( new Vector3(0, -90,0),vitezaDesfasurare  ) );
				break;
			case 1:
				StartCoroutine( segmentCarousel[0].RotateEx( new Vector3(0, 90,0),vitezaDesfasurare  ) );
				StartCoroutine( segmentCarousel[2].RotateEx( new Vector3(0, -90,0),vitezaDesfasurare  ) );
				break;
			case 2:
				// Slot 2 folds with half the speed value of the other slots.
				StartCoroutine ( segment5.RotateEx( new Vector3(0, -45,0),vitezaDesfasurare/2 )  );
				StartCoroutine( segmentCarousel[0].RotateEx( new Vector3(0, 90,0),vitezaDesfasurare/2 ) );
				StartCoroutine( segmentCarousel[1].RotateEx( new Vector3(0, 90,0),vitezaDesfasurare/2 ) );
				break;
		}



				yield return new WaitForSeconds(rotDuration);

		
		rotInProgress = false;

		isReady = true;
	}


	public virtual IEnumerator doPlay(MonoBehaviour button) {

		menuControl but = (menuControl)button;

		// Null-checked, unlike in doBack, where a null button would throw.
		if (but)
			but.Show();


		while (rotInProgress) {
			yield return null;
		}

		StartCoroutine(menuCtrl.doLevel(curLevel));


		yield break;
	}

	public virtual IEnumerator doBack(MonoBehaviour button) {

		menuControl but = (menuControl)button;

		but.Show();


		while (rotInProgress) {
			yield return null;
		}

		menuCtrl.doBack();

		yield break;

	}


	public virtual IEnumerator levelInfo(MonoBehaviour button) {

		while (rotInProgress) {
			yield return null;
		}

		// Takes the level from the name after its first 8 characters, e.g. "butLevel7" gives 7; a
		// non-numeric suffix throws.
		int level = int.Parse (button.name.Substring(8));

		audioS.PlayOneShot(sfxTap, 1);

	// Level 2 counts as unlocked without a saved flag; every other level needs descuiat<n> set to
	// 1.
	if (fs.GetInt("descuiat"+level,0)==0 && level != 2 ) {

		// Stored so that doProceedUnlock knows which level to unlock.
		curLevel = level;
		menuControl but = (menuControl)button;
		but.Show();

//euare nivelul BLOCAT!! DEblocati pentru AA LEI
		myUtilMgr.displayUnlockForMoney( gConst.getText("S_LEV_LOCKED",level-1) , 
			                             gConst.getText("S_LEV_LOCKED_QUESTION", (1+fs.GetInt("deCateOriALuatUnlock",0) )*gConst.getInt("UNLOCK_LEV_STEP_PRICE")  ) ,
			                             "MSG_UNLK_MENU|"+level,"");


	} else {

		curLevel = level;

		// Calls Show on every other level button before starting the tapped level.
		ShowAllExcept( button.name );
		StartCoroutine(menuCtrl.doLevel(curLevel));
		}


		yield break;
	}



	public virtual IEnumerator doCancelUnlock(MonoBehaviour button) {

		menuControl but = (menuControl)button;

		but.Show();

		while (rotInProgress) {
			yield return null;
		}

		ShowLockDialog(false);

		yield break;
	}

	public virtual IEnumerator doProceedUnlock(MonoBehaviour button) {

		menuControl but = (menuControl)button;

		but.Show();

		audioS.PlayOneShot(sfxTap, 1);

		while (rotInProgress) {
			yield return null;
		}
		
		// Price grows by 50 per earlier unlock: 50, then 100, then 150 after two.
		int pret = 50 + fs.GetInt("deCateOriALuatUnlock",0)*50;


		if (inventory.CatiBani()>=pret ) {

			// Sets the unlock flag, deducts the coins and raises the unlock count, then FlushSave
			// persists all three together.
			fs.SetInt("descuiat"+curLevel,1);
			inventory.Venit(-pret );
//creste numarul de nivele deja deblocare - ca sa creasca pretul in continuare
			fs.SetInt("deCateOriALuatUnlock",fs.GetInt("deCateOriALuatUnlock",0)+1);
			fs.FlushSave();

			menuControl i = null;
			System.Collections.IEnumerator iterator = levelButtons.GetEnumerator();
			while ( iterator.MoveNext())
			{
				object item = iterator.Current;
				i = (menuControl)item;
			
				// Looks up the button by the same "butLevel" + number naming that levelInfo
				// parses, then refreshes its "stelute" child.
				if (i.name == "butLevel"+curLevel ) {
					                 
			        i.transform.Find("stelute").GetComponent<steluteBut>().Refresh();
					break;

				}
			}


			ShowLockDialog(false);

		}
		else  
			{
				// Passes the shortfall to the shop, e.g. price 100 with 30 coins passes 70.
				GameObject.FindWithTag("Player").transform.GetComponent<shop>().ShowShop(3,  pret - inventory.CatiBani() ,true );
			}

		yield break;
	}



	public virtual void ShowAllExcept(string butName) {

		menuControl i = null;
		System.Collections.IEnumerator iterator = levelButtons.GetEnumerator();
		while ( iterator.MoveNext())
		{
			object item = iterator.Current;
			i = (menuControl)item;

			if (i.name == butName) {
				continue;

			}

			i.Show();


		}


	}



	public virtual  void ShowLockDialog(bool show) {

		// Returns early when already in the requested state. Showing turns segmentMM_2 by -180 and
		// hiding by +180, so this flag keeps the mesh orientation paired.
		if (unlockDialogVisible == show) return;

		if (show)
				StartCoroutine( segmentMM_2.RotateEx( new Vector3(-180, 0,0 ),3*vitezaDesfasurare )  );
		else StartCoroutine( segmentMM_2.RotateEx( new Vector3(180, 0,0 ),3*vitezaDesfasurare )  );
	


		unlockDialogVisible = show;
	}



//go to the slot/carousel next to the right


	public virtual IEnumerator doButtonNext(MonoBehaviour button) {

		// Refused while rotating or hidden; button is null when the call comes from a swipe.
		if (rotInProgress) yield break;

		if (!isVisible) yield break;

		menuControl but = (menuControl)button;
		if (but)
		{
			audioS.PlayOneShot(sfxTap, 1);
			but.Show();
		}

		// At the last slot nothing moves, although the tap sound has already played.
		if (curCarouselSlot<2) curCarouselSlot++; else yield break;

		if (!audioS.isPlaying)
				audioS.PlayOneShot(sfxWoosh, 1);

		rotInProgress = true;

		// The piece for the slot being left and the piece for the new slot both turn -90 while
		// segment5 turns 45.
		StartCoroutine ( segment5.RotateEx( new Vector3(0, 45,0),2* vitezaDesfasurare )  );
		StartCoroutine( segmentCarousel[curCarouselSlot-1].RotateEx( new Vector3(0, -90,0),2*vitezaCarusel  ) );
		StartCoroutine( segmentCarousel[curCarouselSlot].RotateEx( new Vector3(0, -90,0),vitezaCarusel*1.5f  ) );

		// The lock clears after a fixed 0.7 s.
		yield return new WaitForSeconds(rotDurationCarousel);

		rotInProgress = false;
	}


//opposite
	public virtual IEnumerator doButtonPrev(MonoBehaviour button){

		if (rotInProgress) yield break;

		if (!isVisible) yield break;

		menuControl but = (menuControl)button;
		if (but)
		{
			audioS.PlayOneShot(sfxTap, 1);
			but.Show();
		}

		// At slot 0 nothing moves.
		if (curCarouselSlot>0) curCarouselSlot--; else yield break;

		if (!audioS.isPlaying)
			audioS.PlayOneShot(sfxWoosh, 1);

		rotInProgress = true;

		StartCoroutine ( segment5.RotateEx( new Vector3(0, -45,0),2* vitezaDesfasurare )  );
		// Mirrors doButtonNext with every angle reversed.
		StartCoroutine( segmentCarousel[curCarouselSlot+1].RotateEx( new Vector3(0, 90,0),2*vitezaCarusel  ) );
		StartCoroutine( segmentCarousel[curCarouselSlot].RotateEx( new Vector3(0, 90,0),vitezaCarusel*1.5f  ) );

		yield return new WaitForSeconds(rotDurationCarousel);

		rotInProgress = false;
	}

}
