/*
 * Runs the level-0 tutorial through dialogs. Start freezes the ball, holds the camera on the
 * bilaNivel object and makes the dialog component call back OnDialogDone, whose integer id picks
 * the next step. Entering the trigger opens the welcome dialog once. Step 2 makes the player
 * calibrate, and after calibration the ball is released and the timer resumes. Saved "_taken"
 * flags for the gold coins decide whether the coin hint is shown. Update shows a save hint once,
 * after the second save.
 */
using System;
using System.Collections;
using PreviewLabs;

[System.Serializable]
public class l0_init : UnityEngine.MonoBehaviour
{
	private textDialog text;
	private accMove		accInput;
	private boloboc		bolo;
	private GameController gameController;
	private bool		wasTriggerPlayed=false;
	private bool		wasCheckPointPlayed=false;
	private bool		ballsDropped=false;
	private bilaNivel	BilaNivel;
	private hud			theHud;
	
	public virtual void  Start(){
		gameController		=  UnityEngine.GameObject.FindWithTag("Player").GetComponent<GameController>();
		accInput 			=  UnityEngine.GameObject.FindWithTag("Player").GetComponent<accMove>();
		accInput.FreezeBall (true);
		theHud				=  UnityEngine.GameObject.FindWithTag("Player").GetComponent<hud>();
		UnityEngine.GameObject bn	= UnityEngine.GameObject.Find("bilaNivel");
		if(bn) BilaNivel = (bilaNivel)bn.GetComponent(typeof(bilaNivel));

		text	= 	 UnityEngine.GameObject.FindWithTag("Player").GetComponent<textDialog>();
		text.RegisterListener(gameObject, "OnDialogDone", 0f, null);

		gameController.LockCameraOnTransform (BilaNivel.transform);

		
	}


	
	public virtual System.Collections.IEnumerator OnDialogDone(object idobject){
		// The id arrives as an object and is converted to a string, then parsed to an int.
		var idString = int.Parse(idobject is string ? (string)idobject : (string)Boo.Lang.Runtime.RuntimeServices.Coerce(idobject, typeof(string)));

		switch (idString) {
		case 0:
			text.popModal(gConst.getText("S_TUT_WELCOME1"),0,true,"Next");
			gameController.UnLockCameraOnTransform();
			theHud.showTutArrow (6,0);
			break;
			
		case 1:
			text.popModal(gConst.getText("S_TUT_WELCOME2"),1,true,"Next");
			theHud.showTutArrow (7,0);
			break;
		
		case 2:
		case 3:
			// Step 3 skips the prompt and only waits for an existing calibration.
			if (idString == 2) {
				text.popModal(gConst.getText("S_TUT_0"),3,false,string.Empty);
				theHud.showTutArrow (8,1);
				accInput.UnCalibrate();
				theHud.ShowButCalibrate (true);
				theHud.ShowGlow ("calib", true);
			}

			while (!accInput.IsCalibrated()) yield return null;
			theHud.hideTutArrow ();
			accInput.FreezeBall (false);
			theHud.ShowGlow ("calib", false);
			gameController.PauseLevelTimer (false);
			theHud.ShowHUDStats (true);
			// Coins 0 and 1 both taken means the coin hint is skipped.
			bool allAreTaken = fs.GetInt("bilaGold_l0_0_taken",0)!=0 && fs.GetInt ("bilaGold_l0_1_taken",0)!=0;
			if (allAreTaken) text.hide();
			else	 text.showDialog(gConst.getText("S_TUT_1"),4,-1,false,true);

			yield break;

			
		case 4:
			// Blocks this coroutine frame by frame until both coins are taken; it then ends
			// without a further dialog.
			while (true) { // watch for any coins
				allAreTaken = fs.GetInt("bilaGold_l0_0_taken",0)!=0 && fs.GetInt ("bilaGold_l0_1_taken",0)!=0;
				if (allAreTaken){ 
					break;
				}else {yield return null;}
			}
			break;
			
		case 5:
			if (!ballsDropped) yield break;
			// Step 6 needs ballsDropped and all four of coins 0, 1, 3 and 5.
			allAreTaken = fs.GetInt("bilaGold_l0_0_taken",0)!=0 && fs.GetInt ("bilaGold_l0_1_taken",0)!=0
						 && fs.GetInt ("bilaGold_l0_3_taken",0)!=0 && fs.GetInt("bilaGold_l0_5_taken",0)!=0;
			if (!allAreTaken) yield break; 
			text.showDialog(" ",6,0,false);
			break;
			
		case 6:
			yield break;
			
		case 7:
			break;
		}
	}
	
	public virtual System.Collections.IEnumerator OnTriggerEnter(UnityEngine.Collider other){
			// One-shot: any later collider is ignored.
			if(wasTriggerPlayed) yield break ;
			gameController.PauseLevelTimer (true);
		accInput.FreezeBall(true);
		accInput.UnCalibrate();
			wasTriggerPlayed = true;
			yield return new UnityEngine.WaitForSeconds(0.7f);
		if(!text){
			text	= 	 UnityEngine.GameObject.FindWithTag("Player").GetComponent<textDialog>();
			text.RegisterListener(gameObject, "OnDialogDone", 0f, null);
		}
		// Repeated after the 0.7 s wait so the ball stays frozen and uncalibrated when the welcome
		// dialog opens.
		gameController.PauseLevelTimer (true);
		accInput.FreezeBall(true);
		accInput.UnCalibrate();
		text.popModal(gConst.getText("S_TUT_WELCOME"),-1,true,"Next");
		theHud.showTutArrow (5,0);
			
		
	}
	
	public virtual void  Update(){
		// timesSaved above 1 means at least two saves; the flag makes the dialog show once.
		if(!wasCheckPointPlayed && gameController.timesSaved ()>1){ 
			wasCheckPointPlayed = true;
			text.showDialog(gConst.getText("S_TUT_SAVE"),3,-1,true,"Next");
		}
	}
}
