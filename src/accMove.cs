/*
 * Turns device tilt, or the Horizontal and Vertical input axes when either is nonzero, into a
 * force on the ball's rigidbody every physics step. Calibrate saves the resting orientation as a
 * rotation axis and angle through fs, and ReadCalibration reloads them at Start or calibrates when
 * nothing was saved. FixedUpdate undoes that resting tilt on the raw acceleration and records
 * pitch and roll for getPitch and getRoll. Unless the ball is frozen or uncalibrated, it then
 * either damps the motion while braking or pushes the ball, with a weaker push while airborne.
 */
using UnityEngine;

[System.Serializable]
public class accMove : MonoBehaviour {
	
	public float Sensitivity = 10f;					//Float defining how sensitive the device is
	
	public float speedGravityCoeff;				//Float defining the force Colider needs to push downwards
	
	bool isBallFreezed = false;					//Bool defining if the ball has been frozen

	Vector3 normalAcc;
	float fAlpha;

	GUIText gui;
	GUIText gui2;
	string info;

	float lastPitch;
	float lastRoll;

	float maxPitch = 0.5f;
	float maxRoll = 0.5f;
	
	bool isCalibrated = false;
	float kRescale = 1.6666666f;

	bool isBallInAir = false;
	float inAirModifier;

	GameController gameController;
	
	public virtual void  SetBallInAir(bool isAirborne)
	{
		isBallInAir = isAirborne;
		// The stored level is read on every call, so level 0 gives 0.25 and level 2 gives 0.61.
		inAirModifier = fs.GetInt("controlaerian", 0) * 0.18f + 0.25f;
	}

	public virtual void FreezeBall(bool bFreeze)
	{
		isBallFreezed = bFreeze;
		if(isBallFreezed == true)
		{
			// A kinematic body ignores AddForce, and FixedUpdate also returns early while the ball
			// is frozen.
			gameObject.rigidbody.isKinematic = true;
		}
		else
			gameObject.rigidbody.isKinematic = false;
			
	}
	
	public virtual void Jump()
	{
		if (isBallInAir == false && isBallFreezed == false) {		//Only if it can Jump
		}
	}

	public virtual bool isBallBreaked()
	{
		return isBallBreaking;
	}
	
	
	public bool isBallBreaking;
	public float coefBreak;

	public virtual void  BreakBall(bool bBreak)
	{
		isBallBreaking = bBreak;
		if (bBreak)
			coefBreak = 1;
		else
			coefBreak = 0;
	}
	
	
	Vector3 forceDirection;
	
	public virtual Vector3 getForceDirection()
	{
		return forceDirection;
	}
	
	public virtual bool IsBallFrozen()
	{
		return isBallFreezed;
	}

	public virtual bool IsCalibrated()
	{
		return isCalibrated;
	}

	public virtual void  UnCalibrate()
	{
		isCalibrated = false;
	}
	

	public virtual void Calibrate()
	{
		normalAcc = Input.acceleration;
		normalAcc.Normalize();
		
		// This is the negated angle in degrees between the rest reading and (0,0,-1). A device
		// lying flat reads about (0,0,-1), which gives 0. One tilted to (0,-1,0) gives acos(0) =
		// 90, so fAlpha is -90.
		fAlpha = -180.0f * Mathf.Acos( Vector3.Dot(new Vector3(0, 0, -1), normalAcc) ) / Mathf.PI;
		fs.SetFloat("calibAccfAlpha", fAlpha);
		normalAcc = Vector3.Cross(normalAcc, new Vector3(0, 0, -1));
		normalAcc.Normalize();
		
		isCalibrated = true;
		fs.SetFloat("calibAccX", normalAcc.x);
		fs.SetFloat("calibAccY", normalAcc.y);
		fs.SetFloat("calibAccZ", normalAcc.z);
		fs.SetInt("isAccCalibrated", 1);
		
	}
	
	public virtual void ReadCalibration()
	{
		// The saved flag is written by Calibrate, so the first run calibrates from whatever pose
		// the device has at Start.
		if (fs.GetInt("isAccCalibrated", 0) != 0)
		{
			normalAcc.x = fs.GetFloat("calibAccX", 0);
			normalAcc.y = fs.GetFloat("calibAccY", 0);
			normalAcc.z = fs.GetFloat("calibAccZ", 0);
			fAlpha = fs.GetFloat("calibAccfAlpha", 0);
			isCalibrated = true;
		}
		else
		{
			Calibrate();
		}      
	}
	
	public virtual float getPitch()
	{
		// maxPitch starts at 0.5 and only grows as FixedUpdate sees larger positive pitch, so the
		// result stays within [-1, 1]. For example, 0.25 / 0.5 gives 0.5.
		float retVal = lastPitch / maxPitch;

		if (retVal > 1)
			retVal = 1;
		if (retVal < - 1)
			retVal = - 1;


		return retVal;
	}
	
	
	
	public virtual float getRoll()
	{
		float retVal = lastRoll / maxRoll;
		if (retVal > 1)
			retVal = 1;
		if (retVal < - 1)
			retVal = - 1;
		return retVal;
	}
	
	public virtual void  OnModifySensitivity(object s)
	{
		Sensitivity = System.Convert.ToSingle(s);
	}
	
	public virtual void  Start()
	{
		//used in respawn method
		gameController = ((GameController) (transform.GetComponent(typeof(GameController))));
		
		// debug info start!!!!!
		
		if ( ! gui)
		{
			GameObject go = new GameObject("DEbug Display", (new System.Type[]{typeof(GUIText)}));
			go.hideFlags = HideFlags.HideAndDontSave;
			go.transform.position = new Vector3(0, 0, 0);
			gui = go.guiText;
			gui.pixelOffset = new Vector2(5, 100);
		}
		
		if ( ! gui2)
		{
			GameObject go2 = new GameObject("DEbug Display2", (new System.Type[]{typeof(GUIText)}));
			go2.hideFlags = HideFlags.HideAndDontSave;
			go2.transform.position = new Vector3(0, 0, 0);
			gui2 = go2.guiText;
			gui2.pixelOffset = new Vector2(5, 75);
		}
		
		// debug info end!!!!!
		
		ReadCalibration();
	}
	
	public virtual void OnDestroy()
	{
		// The debug displays are kept across scene loads (HideAndDontSave), so they go with the ball.
		if (gui) Destroy(gui.gameObject);
		if (gui2) Destroy(gui2.gameObject);
	}
	
	
	public virtual void FixedUpdate()
	{
		Vector3 accRelativeToGround = Input.acceleration;
		// Rotating by -fAlpha about the saved axis makes the calibrated pose read as level.
		accRelativeToGround = Quaternion.AngleAxis(-fAlpha, normalAcc) * accRelativeToGround;
		accRelativeToGround.z = accRelativeToGround.y; // don't ask why!!!!!!!
		// The vertical part becomes a downward term that grows with speed squared. For example, a
		// coefficient of 0.1, speed 10 and deltaTime 0.02 give -0.2.
		accRelativeToGround.y = - 1 * speedGravityCoeff * rigidbody.velocity.sqrMagnitude * Time.deltaTime;
		
		if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
		{
			accRelativeToGround.x = Input.GetAxis("Horizontal");
			accRelativeToGround.z = Input.GetAxis("Vertical");
		}
		
		lastPitch = - 1 * accRelativeToGround.z;
		lastRoll = accRelativeToGround.x;
		if (maxRoll < lastRoll)
			maxRoll = lastRoll;
		if (maxPitch < lastPitch)
			maxPitch = lastPitch;
		
		// Only x and z are clamped after scaling, so the speed term in y still reaches the force.
		accRelativeToGround *= 1.3f;
		
		accRelativeToGround.x = Mathf.Clamp(accRelativeToGround.x, - 1, 1);
		accRelativeToGround.z = Mathf.Clamp(accRelativeToGround.z, - 1, 1);
		
		forceDirection = accRelativeToGround;
		forceDirection.y = 0;
		
		if (isBallFreezed || ! isCalibrated)
			return ;
		
		
		Vector3 force = Vector3.zero;
		if (isBallBreaking)
		{
			// With coefBreak 1 and deltaTime 0.02, each step moves velocity 2% of the way toward
			// zero.
			rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, Vector3.zero, coefBreak * Time.deltaTime);
			rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, coefBreak * Time.deltaTime);
		}
		else
		{
			if (isBallInAir)
				force = inAirModifier * accRelativeToGround * Sensitivity * Time.deltaTime;
			else
				force = accRelativeToGround * Sensitivity * Time.deltaTime;
			
			try{
				rigidbody.AddForce(force);
			}
			catch(System.Exception)
			{
				// If AddForce throws, the ball is respawned instead of the exception being passed
				// on.
				gameController.DoRespawn();
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
