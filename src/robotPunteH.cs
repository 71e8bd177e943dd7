/*
 * Drives two wheel rigidbodies through a timed cycle of motion states. Update counts down six
 * seconds, advances the state, and ApplyState sets the target speed and facing for it. Every frame
 * CorrectMotors measures speed from the position change since the last frame and nudges equal
 * torque on both wheels toward that target. Start seeds lastPos, and CorrectMotors refreshes it
 * each frame.
 */
using UnityEngine;

public class robotPunteH : MonoBehaviour
{
	public Rigidbody roataStanga;
	public Rigidbody roataDreapta;
	
	private int stIdle;
	private int stFata = 1;
	private int stSpate = 2;
	private int stStanga = 3;
	private int stDreapta = 4;
	private int stCount =5;
	/// <summary>
	/// Current mode, matched by the cases below, which handle 0 to 4; it starts at 0, where the
	/// target speed is zero.
	/// </summary>
	private int state;

	/// <summary>
	/// Torques carried across frames and grown by the speed error; states 0, 3 and 4 reset them to
	/// zero every frame.
	/// </summary>
	private float fortaSt = 40.0f;
	private float fortaDrt = 40.0f;
	private float timpTest = 6.0f;
	private Vector3 desiredFacing = Vector3.forward;
	private float desiredSpeed;
	private Vector3 lastPos;
	
	public virtual void Start()
	{
		lastPos = transform.position;
	}

	public virtual void ApplyState()
	{
		switch (state)
		{
			case 0 :
				desiredSpeed = 0.0f;
				break;
			case 1 :
				desiredFacing = transform.forward;
				desiredSpeed = 0.1f;
				break;
			case 2 :
				desiredFacing = -transform.forward;
				desiredSpeed = 0.05f;
				break;
			case 3 :
				desiredSpeed = 0.0f;
				break;
			case 4 :
				desiredSpeed = 0.0f;
				break;
		}
	}

	public virtual void CorrectMotors()
	{
		float facingError = 0;	
		Vector3 angleError = new Vector3();
		Vector3 velocity = transform.position - lastPos;
		// One-frame displacement over deltaTime, the speed in units per second compared with
		// desiredSpeed. For example, 0.002 units moved at deltaTime 0.02 gives 0.1.
		float vel = (velocity.magnitude / Time.deltaTime);

		velocity.Normalize();
		// Updated only after the speed is measured, so the next frame measures only its own
		// movement.
		lastPos = transform.position;

		int Sens = 1;
		switch (state)
		{
			case 0 :
				fortaSt = 0;
				fortaDrt = 0;
				break;
			case 1 :				
				facingError = Mathf.Clamp(Vector3.Dot(desiredFacing, velocity), 0.001f, 1);
				angleError = Vector3.Cross(desiredFacing, velocity);
				break;
			case 2 :
				// Sens flips the torque sign in state 2.
				Sens = -1;
				facingError = Mathf.Clamp(Vector3.Dot(desiredFacing, -velocity), 0.001f, 1);
				angleError = Vector3.Cross(desiredFacing, -velocity);
				break;
			case 3 :
				fortaSt = 0;
				fortaDrt = 0;
				break;
			case 4 :
				fortaSt = 0;
				fortaDrt = 0;
				break;
		}
		// With desiredSpeed 0.1, a measured speed of 0.04 and deltaTime 0.02, the torque grows by
		// 0.0012.
		fortaSt += Time.deltaTime * (desiredSpeed - vel);
		fortaDrt += Time.deltaTime * (desiredSpeed - vel);	

		// Keeps forces within ±10.
		fortaSt = Mathf.Clamp (fortaSt, -10, 10);
		fortaDrt = Mathf.Clamp (fortaDrt, -10, 10);

		roataStanga.AddRelativeTorque(new Vector3(0, Sens*fortaSt, 0));
		roataDreapta.AddRelativeTorque(new Vector3(0, Sens*fortaDrt, 0));	
	}

	public virtual void ChangeState(int newState)
	{
		if (newState != state)
			state = newState;
	}
	
	public virtual void Update()
	{
		timpTest -= Time.deltaTime;
		if (timpTest < 0)
		{
	    	timpTest = 6.0f;
	    	// Cycles 0, 1, 2, 0, so this path never enters states 3 or 4.
	    	ChangeState((state + 1) % 3);
	    	ApplyState();
		}		
	    CorrectMotors();	
	}
}
