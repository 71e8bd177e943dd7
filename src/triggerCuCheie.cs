/*
 * A door-like trigger checks, when the Player enters, the stored integer under the key name
 * cheieNecesara. A nonzero value sends unlockSignals and grants awardXP. A zero value shows the
 * locked-key text through textDialog and sends lockSignals. An empty key name always unlocks.
 * Leaving the trigger hides the dialog after displayTime seconds.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class triggerCuCheie   : MonoBehaviour
{
	public string cheieNecesara ;
	public  int awardXP ;
	public  Color textOutlineColor ;
	public  string textLocked ;
	public  SignalSender unlockSignals ;
	public  SignalSender lockSignals ;
	public  float displayTime  = 5;
	public  bool bHalfOpen  = true;

	/// <summary>
	/// This flag is only held in memory, so the XP reward is granted once per component instance.
	/// </summary>
	private bool xpGiven ;
	private textDialog text ;
	private hud theHud ;
	
	// Use this for initialization
	public   virtual  void Start ()
	{
		text = GameObject.FindWithTag("Player").GetComponent<textDialog>();
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
	}
	
	public   virtual  IEnumerator OnTriggerExit ( Collider collisionInfo )
	{
		if (collisionInfo.gameObject.CompareTag ("Player"))
		{
			yield return new WaitForSeconds(displayTime);
			// Each exit starts its own wait. Re-entering does not cancel it, so the dialog can
			// hide while the player is back inside.
			text.hide();
		}
	}
	
	public   virtual  void OnTriggerEnter ( Collider collisionInfo )
	{
		if ( collisionInfo.gameObject.CompareTag ("Player") )
		{
			if ( ! string.IsNullOrEmpty(cheieNecesara) )
			{
			if ( fs.GetInt(cheieNecesara, 0) != 0 )
			{
				unlockSignals.SendSignals(this);
				if ( awardXP != 0 && !xpGiven )
				{ xpGiven = true;
					theHud.showReward("+"+awardXP+" XP", transform.position , hud.RewardType.XP, awardXP , textOutlineColor);
				} 
			}
			else
			{
				// A time of -1 leaves textDialog's countdown idle, so this text stays until
				// OnTriggerExit hides it.
				text.showDialog(gConst.  getText ( "S_ID_KEY_DOOR", cheieNecesara ),-2,-1,false,bHalfOpen);
				lockSignals.SendSignals(this);
			}
			}
			else unlockSignals.SendSignals(this);
		}
	}
}
