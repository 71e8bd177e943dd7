/*
 * A physics-driven turret that turns toward the visible player while the player stays in its
 * trigger, by applying damped torque toward targetRotation in FixedUpdate. doEMPShock switches off
 * the child steam jet and starts a timer whose length comes from the inventory's EMP level; while
 * it runs Update picks random target rotations, OnGUI draws a shrinking bar, and when it ends
 * Update switches the jet back on. Start scales the GUI rectangles to the screen height.
 */
using UnityEngine;
[System.Serializable]
public class Tureta : MonoBehaviour {
	
	public float turningSpeed = 3.0f;
	public Texture textBase = null;
	public Texture[] texCursors = null;
	
	/// <summary>
	/// Offset and size of the timer bar relative to the 512×128 base drawn in OnGUI; Start scales
	/// it by coefScaleH.
	/// </summary>
	Rect offsetCursorRect = new Rect(117, 60, 347, 36);
	float hReferinta = 480;
	float coefScaleH;
	private float  brokenTimerMax;
	private float  brokenTimer;
	private float  rotateAngleTimer;
	private bool  bBroken = false ;
	int curEMPLevel = 0;
	private GameController gameCtrl;
	Quaternion targetRotation;
	JetAbur mJetAbur;
	Vector3 lastFacingDir = Vector3.zero;
	float dErr = 0.01f;
	bool inFocus = false;

	public virtual void  Start ( )	{
		gameCtrl = GameObject.FindWithTag("Player").GetComponent<GameController>();
		mJetAbur = transform.FindChild("turetaAbur").GetComponent<JetAbur>();
		
		// On a 960-pixel-high screen coefScaleH = 960/2400 = 0.4, so the base texture draws at
		// 204.8×51.2.
		coefScaleH = Screen.height / (hReferinta * 5);
		offsetCursorRect.x = offsetCursorRect.x * coefScaleH;
		offsetCursorRect.y = offsetCursorRect.y * coefScaleH;
		
		offsetCursorRect.width = offsetCursorRect.width  * coefScaleH;
		offsetCursorRect.height = offsetCursorRect.height  * coefScaleH;
	}
	
	public virtual void  doEMPShock ( )	{
		curEMPLevel = inventory.getNivelEMP();
		// Broken time is 2 s plus one second per EMP level, so level 1 gives 3 s; curEMPLevel also
		// indexes texCursors, which needs an entry for each level.
		brokenTimerMax = brokenTimer = 1.0f * (2 + curEMPLevel);
		rotateAngleTimer = -1;
		bBroken = true;
		
		// Clearing autoStart takes the jet to zero emission until Update re-enables it.
		mJetAbur.onExternalEnable(false);
	}
	
	public virtual void  FixedUpdate ( )	{

		if (!inFocus) {
			return;
		}
		// rot is the rotation still left from the current orientation to the target.
		Quaternion rot = targetRotation * Quaternion.Inverse(transform.rotation);
		
		Vector3 axe;
		float unghi;
		rot.ToAngleAxis(out unghi, out axe);
		// A torque toward the target, growing with the angle up to turningSpeed, minus the
		// current spin, which damps overshoot.
		Vector3 torque = axe * Mathf.Clamp(unghi, -turningSpeed, turningSpeed) - rigidbody.angularVelocity;
		rigidbody.AddTorque(torque);
	}
	
	public virtual void  OnGUI ( )	{
		if(brokenTimer > 0){
			
			Rect r = new Rect(0, 0, 512.0f, 128.0f);
			r.height = r.height * coefScaleH;
			r.width = r.width * coefScaleH;
			var pos = Camera.main.WorldToScreenPoint(transform.position - new Vector3(0,2,0));
			r.x = pos.x;
			r.y =  Screen.width / 2 - pos.y  ;
			
			GUI.DrawTexture(r, textBase);
			r.x += offsetCursorRect.x;
			r.y += offsetCursorRect.y;
			// The bar shrinks with the remaining time: halfway through it is half the scaled
			// cursor width.
			r.width = offsetCursorRect.width * (brokenTimer / brokenTimerMax);
			r.height = offsetCursorRect.height;
			GUI.DrawTexture(r, texCursors[curEMPLevel]);
		}
	}
	
	public virtual void  Update ( )	{
		if(brokenTimer > 0)
		{
			brokenTimer -= Time.deltaTime;
			
			if(rotateAngleTimer < 0)
			{
				// A new random horizontal facing every 0.1 s while broken.
				rotateAngleTimer = 0.1f;
				targetRotation = Quaternion.LookRotation (new Vector3(Random.Range(-30.0f, 30.0f), 0, Random.Range(-30.0f, 30.0f)), Vector3.up);
			}
			else
				rotateAngleTimer -= Time.deltaTime;
		}
		else
		if(bBroken)
		{
			// bBroken makes this run once, when the timer reaches zero.
			mJetAbur.onExternalEnable(true);
			bBroken = false;
		}
	}
	
	
	public virtual void  Awake ( )	{
		// Gives the turret an initial spin about the up axis.
		rigidbody.AddTorque(Vector3.up * 2);
	}

	public virtual void  OnTriggerExit ( Collider other  ){
		if(other.gameObject.CompareTag("Player"))
			inFocus = false;
	}

	public virtual void  OnTriggerStay ( Collider other  )	{
		if(other.gameObject.CompareTag("Player"))
		if(!gameCtrl.isPlayerInvisible() && !bBroken)
		{
			inFocus = true;
			
			var relativePos = other.transform.position - transform.position;
			var toCurrentFacingDir = lastFacingDir - relativePos;
			// Moves under 0.1 units (0.01 squared) are ignored, so targetRotation is not rebuilt
			// for tiny changes.
			if(toCurrentFacingDir.sqrMagnitude <= dErr)
				return;
			
			lastFacingDir = relativePos;
			targetRotation = Quaternion.LookRotation(lastFacingDir, Vector3.up);
		}
		else
			inFocus = false;
	}
	
	
	public virtual void  Main ( )	{}
}
