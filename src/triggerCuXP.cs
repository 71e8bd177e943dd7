/*
 * This gate opens for the Player when inventory.CatXP reaches xpPointsNeeded, or once its reward
 * has been taken. The taken flag is saved under a key built from the object name. Because of that,
 * Start sends unlockSignals at once for a gate already rewarded. A locked entry sends lockSignals
 * and shows textLocked, or a generated text with the needed XP when textLocked is empty.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class triggerCuXP   : MonoBehaviour
{
	public int xpPointsNeeded ;
	public  int awardXP ;
	public  Color textOutlineColor ;
	public  string textLocked ;
	public  SignalSender unlockSignals ;
	public  SignalSender lockSignals ;
	public  float displayTime  = 5;
	public  bool bHalfOpen  = true;

	private bool xpGiven ;
	private textDialog text ;
	private hud theHud ;
	
	// Use this for initialization
	public   virtual  void Start ()
	{
		text = GameObject.FindWithTag("Player").GetComponent<textDialog>();
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
		// An object named "Gate1" uses the key "xp_Gate1_taken", so objects that share a name also
		// share this flag.
		xpGiven = !( fs.GetInt("xp_" + (gameObject.name) + "_taken",0) == 0 );
		if ( xpGiven == true ) unlockSignals.SendSignals(this);
	}
	
	public   virtual  IEnumerator OnTriggerExit ( Collider collisionInfo )
	{
		if (collisionInfo.gameObject.CompareTag ("Player"))
		{
			yield return new WaitForSeconds(displayTime);
			text.hide();
		}
	}
	
	public   virtual  void OnTriggerEnter ( Collider collisionInfo )
	{
		if ( collisionInfo.gameObject.CompareTag ("Player") )
		{
			// Once xpGiven is set, the gate opens regardless of the current XP count.
			if ( inventory.CatXP () >= xpPointsNeeded || xpGiven )
			{
				unlockSignals.SendSignals(this);
				// With awardXP at 0, the flag is never set, so opening always depends on the XP
				// count.
				if ( awardXP != 0 && !xpGiven )
				{ xpGiven = true;
					fs.SetInt("xp_" + (gameObject.name) + "_taken",1);		
					theHud.showReward("+"+awardXP+" XP", transform.position , hud.RewardType.XP, awardXP , textOutlineColor);
				} 
			}
			else
			{
				lockSignals.SendSignals(this);
				if ( string.IsNullOrEmpty(textLocked) ) text.showDialog(gConst.  getText ( "S_XP_NEED", xpPointsNeeded ),-2,-1,false,bHalfOpen);
				else text.showDialog(textLocked,-2,-1,false,bHalfOpen);
			}
		}
	}
}
