using UnityEngine;
using System;


[Serializable]
public class TuretaCopil : MonoBehaviour
{
	//	This script is attached as a componont to the 'child' object in the 'child-parent'
	//	script arch.
	//
	//	The idea is to have the child be rendered and the parent to be used as a
	//	proximity sensor. Triggers can not be deollizing object and rendered on screen
	//	at the same time so they MUST be on two different dups, hence my incvention...
	//	PARENT -> CHILD-PARENT

	public float turningSpeed = 3; // speed with which the turret rotates towards the ball

	public Transform parent; // the Transform of the object that will trigger the  child

	public Texture textBase;

	public Texture[] texCursors; // array of textures to play back and fro

	GameController gameController;

	bool bBroken; // is broken from EMP shock ?
	Quaternion targetRotation; // where the turret is looking at

	JetAbur mJetAbur;
	Vector3 relativePos; // turret's position relative to the parent's position
	float rotateAngleTimer; // timer to point a random direction if broken
	Rect offsetCursorRect = new Rect(117, 60, 347, 36);
	float hReferinta = 480;
	float coefScaleH;
	float brokenTimerMax; // initial time for jammed pointing 
	float brokenTimer; // timer container
	int curEMPLevel;

	public virtual void  Start()
	{
		gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();

		mJetAbur = transform.Find("turetaAbur").GetComponent<JetAbur>();


		relativePos = transform.position - parent.position;

		// Divides by 2400 (five times the 480 reference height), so on a 480-pixel-high screen
		// every rect below shrinks to a fifth.
		coefScaleH = (float)Screen.height / ((int)(hReferinta * 5));
		offsetCursorRect.x *= coefScaleH;
		offsetCursorRect.y *= coefScaleH;
		offsetCursorRect.width *= coefScaleH;
		offsetCursorRect.height *= coefScaleH;
		
	}

	public virtual void  OnGUI()
	{
		// Nothing is drawn unless an EMP countdown is running.
		if (brokenTimer <= 0)
			return;
		

		Rect rect = new Rect(0, 0, 512, 128);
		rect.height *= coefScaleH;
		rect.width *= coefScaleH;

		Vector3 pos = Camera.main.WorldToScreenPoint(transform.position - new Vector3(0, 2, 0));
		rect.x = pos.x;
		rect.y = Screen.width / 2 - pos.y;
		GUI.DrawTexture(rect, textBase);

		rect.x += offsetCursorRect.x;
		rect.y += offsetCursorRect.y;
		// The bar width shrinks linearly with time left, e.g. 1.5 s left of 3 s draws half of
		// offsetCursorRect.width.
		rect.width = offsetCursorRect.width * ( brokenTimer / brokenTimerMax );
		rect.height = offsetCursorRect.height;
		// curEMPLevel indexes texCursors directly, so the array needs an entry for every EMP level
		// inventory can return.
		GUI.DrawTexture(rect, texCursors[curEMPLevel]);

	}

	public virtual void  Update()
	{
		// countdown to guild up some suspence
		if (brokenTimer <= 0)
		{
			// Runs once, on the first frame after the countdown ends, to restart the jet and clear
			// the broken flag.
			if (bBroken)
			{
				mJetAbur.onExternalEnable(true);
				bBroken = false;
			}
			return ;
		}
		
		brokenTimer -= Time.deltaTime;
		
		// choose some random angle if turret is broken
		if (rotateAngleTimer >= 0)
			rotateAngleTimer -= Time.deltaTime;
		else 
		{
			// While broken, a new random heading is chosen every 0.1 s, within 30 units on x and
			// z.
			rotateAngleTimer = 0.1f;
			targetRotation = Quaternion.LookRotation(new Vector3(UnityEngine.Random.Range(- 30.0f, 30.0f), 0, UnityEngine.Random.Range(- 30.0f, 30.0f)), Vector3.up);
		}
		
	}

	public virtual void  doEMPShock()
	{ // EMP shock ?

		curEMPLevel = inventory.getNivelEMP();

		// Jam time in seconds is 2 plus the EMP level, e.g. level 1 jams for 3 s.
		brokenTimerMax = brokenTimer = 1 * (2 + curEMPLevel);
		// A negative timer makes the next Update pick a random heading at once.
		rotateAngleTimer = - 1;
		bBroken = true;

		mJetAbur.onExternalEnable(false);
	}

	bool inFocus; // is the fackin' ball following me ?

	Vector3 lastFacingDir = Vector3.zero;
	float dErr = 0.01f;

	public virtual void  FixedUpdate()
	{

		if (!inFocus)
			return;


		Quaternion rotDiff = targetRotation * Quaternion.Inverse(transform.rotation);

		Vector3 torq;
		float angle;
		rotDiff.ToAngleAxis(out angle, out torq);
		// Asks for an angular velocity of at most turningSpeed along the shortest axis, minus the
		// current spin, so torque damps overshoot.
		Vector3 torqueDiff = torq * Mathf.Clamp(angle, - turningSpeed, turningSpeed) - rigidbody.angularVelocity;
		rigidbody.AddTorque(torqueDiff);

		// Pins the turret to its offset from the parent, because physics rotation may drift its
		// position.
		transform.position = parent.position + relativePos;
	}

	public virtual void  Awake()
	{
		rigidbody.AddTorque(Vector3.up * 2);
	}

	public virtual void  OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
			inFocus = false;
	}

	public virtual void  OnTriggerStay(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			// Invisible player or broken turret: the turret stops tracking and FixedUpdate stops
			// steering it.
			if (!(gameController.isPlayerInvisible() || bBroken))
			{
				// in focus!
				inFocus = true;
				// update targetRotation as ball moves around
				Vector3 relPosV3 = other.transform.position - transform.position;

				// targetRotation is rebuilt only when the ball has moved more than 0.1 units
				// (squared distance 0.01).
				if ((lastFacingDir - relPosV3).sqrMagnitude > dErr)
				{
					lastFacingDir = relPosV3;
					targetRotation = Quaternion.LookRotation(relPosV3, Vector3.up);
				}

			}
			else
				inFocus = false;
		}
	}

	public virtual void Main()
	{
	}

}
