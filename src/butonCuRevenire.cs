/*
 * A button that slides its local position toward a target each frame. The target is the position
 * recorded when pressed while isPressed holds, and otherwise the rest position read in Start.
 * OnCustomTrigger and OnButtonStop set the state and zero the rigidbody's velocity.
 */
using UnityEngine;

[System.Serializable]
public class butonCuRevenire : MonoBehaviour
{
	private Vector3 butPos ;
	private Vector3 butPosPressed ;
	
	public bool autoDepress = true ; 
	
	public bool dbgStopped;
	
	public  bool isPressed;
	
	// Use this for initialization
	void Start ( )
	{
		butPos = transform.localPosition;
	}
	
	void OnCustomTrigger()
	{
		isPressed=true;
		butPosPressed = transform.localPosition;
		
		rigidbody.velocity = Vector3.zero;
		
		// With autoDepress on, the press is cleared at once, so the button heads straight back to
		// rest.
		if( autoDepress) dePress();
	}
	
	void OnButtonStop()
	{
		rigidbody.velocity = Vector3.zero;
		dbgStopped = true;
		isPressed = false;
	}
	
	public void dePress()
	{
		isPressed=false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		 Vector3 destinatie = new Vector3();
		 
		 float speed = 0.05f;
		 
		 if( isPressed )
		 {
			destinatie = butPosPressed - transform.localPosition;

			// Movement is 0.05 local units per second. It stops within a squared-distance
			// tolerance of 0.00001, about 0.003 units.
			if( destinatie.sqrMagnitude > 0.00001f )
			{
			 	destinatie.Normalize();
				transform.localPosition = transform.localPosition + destinatie * speed * Time.deltaTime;
			}
		 }
		 else
		 {
			destinatie = butPos - transform.localPosition;

			if( destinatie.sqrMagnitude > 0.00001f )
			{
			 	destinatie.Normalize();
				transform.localPosition = transform.localPosition + destinatie * speed * Time.deltaTime;
			}
		 }
	}
}
