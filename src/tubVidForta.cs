/*
 * While a rigidbody stays inside the trigger and bIsEnabled is true, this pushes it each physics
 * step by forta as a mass-independent acceleration. The push is in world space, or rotated by this
 * object when relToSelf is set. Objects tagged "BombaMagnetica" are skipped.
 */
using UnityEngine;
[System.Serializable]
public class tubVidForta   : MonoBehaviour
{
	public Vector3 forta  = Vector3.zero;
	public  bool relToSelf ;	
	public  bool bIsEnabled = true;

	public   virtual  void OnTriggerStay ( Collider other )
	{
		if ( other.attachedRigidbody && bIsEnabled && ("BombaMagnetica"!= other.gameObject.tag ) )
		if ( relToSelf )
		other.attachedRigidbody.AddForce ( transform.TransformDirection ( forta ) , ForceMode.Acceleration );
		else
		other.attachedRigidbody.AddForce ( forta , ForceMode.Acceleration );
	}
	
	public   virtual  void doEnable ( bool enable )
	{
		bIsEnabled = enable;
	}
}
