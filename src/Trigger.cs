/*
 * A trigger volume that reacts only to colliders tagged sensibleTag. On enter it sends
 * enterSignals, can message the intruder and can turn the camera toward lookAtOnEnter; on exit it
 * sends exitSignals and can deactivate the intruder. With once set, enSignalsSent and
 * exSignalsSent limit each side to one firing per enter and exit pair.
 */
using UnityEngine;
[System.Serializable]
public class Trigger : MonoBehaviour {
	
	public string  sensibleTag = null;
	public bool  once = true;
	public SignalSender  enterSignals = null;
	public SignalSender  exitSignals = null;
	public bool  sendMessageToIntruder = true;
	public string  messageAction = "OnCustomTrigger";
	public bool  destroyOnExit = false;
	
	public Transform  lookAtOnEnter = null;
	public float  secToLookAt = 1.5f;
	
	
	private camFollow  cameraFollowComp;
	private bool  enSignalsSent = false;
	private bool  exSignalsSent = false;

	public virtual void  Start ( )	{
		cameraFollowComp = Camera.main.GetComponent<camFollow>();
	}
	
	public virtual void  OnTriggerEnter ( Collider other  )	{
		if(!other.gameObject.CompareTag(sensibleTag))
			return;
			
		// Entering rearms the exit signals and exiting rearms the enter ones, so with once set
		// they alternate rather than firing a single time ever.
		exSignalsSent = false;
		if(!once || !enSignalsSent) // Only send the signals first time!
		{
			enSignalsSent = true;
			enterSignals.SendSignals(this);
			
			if(sendMessageToIntruder)
				other.gameObject.SendMessage(messageAction, gameObject.name, SendMessageOptions.DontRequireReceiver);
				
			if(lookAtOnEnter)
				cameraFollowComp.LookAtMe(lookAtOnEnter, secToLookAt, 1);
		}
	}
	
	public virtual void  OnTriggerExit ( Collider other  )	{
		if(other.gameObject.CompareTag(sensibleTag))
		{
			enSignalsSent = false;
			if(destroyOnExit)
				other.gameObject.SetActive (false);
			
			if(!once || !exSignalsSent) // Only send the signals first time!
			{
				exSignalsSent = true;
				exitSignals.SendSignals(this);
			}
		}
	}
	
	
	public virtual void  Main ( )	{}
}
