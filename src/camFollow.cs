/*
 * Drives the gameplay camera. Each Update it chases the player, or a point blended toward a
 * FollowMe target, and levels its height to that point. It then adds a speed-scaled offset and an
 * optional vertical shake, and looks at the un-offset follow point, which can be blended toward a
 * LookAtMe target. Start fades the scene in, ramps the global audio volume and opens with a blend
 * from the camera's scene position. Single-touch input is read here too: a touch brakes the ball,
 * a short tap jumps, and a drag changes the offset depth.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable] 
public class camFollow : MonoBehaviour {

	/// <summary>
	/// Compared against squared distances, so 9 lets the player get 3 units away before a chase
	/// starts, and a chase ends only within the root of 9/8, about 1.06 units.
	/// </summary>
	public float allowedSQWindow = 9;
	public Vector3 camOffset = Vector3.zero;
	public int fadeInStyle;
	
	public AudioListener al;

	private hud theHud;
	private accMove accInput;
	private GameObject player;
	private float cameraInterpTime;
	private Vector3 desiredCamPos;
	private bool bFollowing = false;
	private Vector3 lastPlayerPos = Vector3.zero;
	private float interpFactor = 0f;
	private Vector3 lastCamPos = Vector3.zero;
	private int frameCounter = 0;
	
	private bool lookAtMeMode = false;
	private float lamInterpolate = 0f;
	private Transform lamTransform;
	private float lamTimer;
	private float lamSpeed;
	
	private bool followMeMode = false;
	private float fmInterpolate = 0f;
	private Transform fmTransform;
	private float fmTimer;
	private float fmSpeed;

	private float scTimer = 0f;
	private float scFreq = 0f;
	private float scAmplitude = 0f;
	private float scShakeFactor = 1f;
	
	private float curPlayerSpeedCoefInterp = 0;
	private float curPlayerSpeedCoefInterpTarget = 0;
	
	private bool initialCameraApproach = true;
	private float speedComeBack = 0.2f;
	/// <summary>
	/// Weight of the camera's start position in the opening blend; Start sets it to 1 and it falls
	/// by speedComeBack per second, so the blend lasts 5 seconds unless a touch ends it.
	/// </summary>
	private float comingBackFactor = 0f;
	private Vector3 lastShakePos = Vector3.zero;

	private float lastTapBeginStamp;

	private fadein fadeIn;

	void Awake() {
		player = GameObject.FindWithTag("Player");
		lastPlayerPos = player.transform.position;
	}
 
	IEnumerator Start() {
		player = GameObject.FindWithTag("Player");
		accInput = player.GetComponent<accMove>();
		theHud = player.GetComponent<hud>();
		fadeIn = transform.Find("fadein").GetComponent<fadein>();
		StartCoroutine(fadeIn.FadeIn(fadeInStyle, true));
		comingBackFactor = 1f;
		lastShakePos = transform.position;
		// Volume rises by deltaTime/8 per frame, about 8 seconds from silence to full, and the
		// loop also stops once the mute option is set; the lines after it pin the final level to 1
		// or 0.
		AudioListener.volume = 0;
		while(AudioListener.volume <= 1 && fs.GetInt("optsMUTE", 0) == 0) {
			AudioListener.volume += Time.deltaTime/8;
			yield return null;

		}
		if(fs.GetInt("optsMUTE", 0) == 0)
			AudioListener.volume = 1;
		else 
			AudioListener.volume = 0;

	}
	
	public void FadeIn(int fadeInStyle, bool disableOnEnd) {
		StartCoroutine(fadeIn.FadeIn(fadeInStyle, disableOnEnd));
	}
	public void FadeOut(int fadeStyle) {
		StartCoroutine(fadeIn.FadeOut(fadeStyle));
	}
	
	public void LookAtMe(Transform position, float duration, float speed) { // for setting the camera to point at a position for a given duration
		if(lookAtMeMode)
			return;
		lookAtMeMode = true;
		lamInterpolate = 0f;
		lamTransform = position;
		lamTimer = duration;
		lamSpeed = speed;
	}

	public void FollowMe(Transform objTransform, float duration, float speed) { // for making the camera follow an object for a given duration
		// Ignored while a follow is active. A duration of -1 holds on the target until
		// resetFollowMode zeroes the timer; any other duration blends back once it runs out.
		if(followMeMode)
			return;
		followMeMode = true;
		fmInterpolate = 0f;
		fmTransform = objTransform;
		fmTimer = duration;
		fmSpeed = speed;
	}

	public bool reachedCurrentFollowTarget() {
		return followMeMode && fmInterpolate >= 1;
	}
	public bool isInFollowTargetMode() {
		return followMeMode;
	}
	public void resetFollowMode() {
		fmTimer = 0;
	}

	public void CameraShake(float shakeFreq, float shakeAmplitude, float shakeTime) {
		// A zero time would make Update divide by zero when fading the shake, so it falls back to
		// 1 second.
		scTimer = (shakeTime != 0)?(shakeTime):(1);
		scFreq = shakeFreq;
		scAmplitude = shakeAmplitude;
		scShakeFactor = 1;
	}

	public void Update () {
		Vector3 playerPos = player.transform.position;

		if(followMeMode) {
			if(fmTimer > 0) {
				fmTimer -= Time.deltaTime;
				fmInterpolate += Time.deltaTime * fmSpeed;
				if(fmInterpolate > 1)
					fmInterpolate = 1;
				else
					bFollowing = true;

			} else {
				if(fmTimer == -1) {
					fmInterpolate += Time.deltaTime * fmSpeed;
					if(fmInterpolate > 1)
						fmInterpolate = 1;
					else
						bFollowing = true;
				}
				else {
					fmInterpolate -= Time.deltaTime * fmSpeed;
					if(fmInterpolate < 0) {
						fmInterpolate = 0;
						followMeMode = false;
					} else
						bFollowing = true;
				}
			}
			if(fmTransform)
				playerPos = Vector3.Lerp(playerPos, fmTransform.position, fmInterpolate);
		}

		// --- make sure we are not rotated AWAY from the ground
		Vector3 tmp = transform.position;
		tmp.y = playerPos.y;
		transform.position = tmp;	
		//---
		Vector3 deltaPos = playerPos - transform.position;
		// Position change is sampled every fourth frame, so it is divided by the time of the 1 to
		// 4 frames since that sample to give per-second speed; a frame time far from the average
		// skews it.
		Vector3 playerSpeed = (playerPos - lastPlayerPos)/((frameCounter == 0 ? 4 : frameCounter)*Time.deltaTime);
		float playerSpeedSQ = playerSpeed.sqrMagnitude;
		// Velocity squared over 16 plus 0.8, capped at 1: at rest it is 0.8, and at 2 units/s it
		// is 4/16 + 0.8 = 1.05, clamped to 1.
		curPlayerSpeedCoefInterpTarget = Mathf.Clamp01(player.transform.rigidbody.velocity.sqrMagnitude/16 + 0.8f);
		float curPlayerSpeedCoefInterpSpeed = .1f;
		// The coefficient moves only outside a 0.1 band around the target, falling at 0.1 per
		// second and rising four times as fast.
		if(curPlayerSpeedCoefInterp > curPlayerSpeedCoefInterpTarget + .1f)
			curPlayerSpeedCoefInterp -= Time.deltaTime*curPlayerSpeedCoefInterpSpeed;
		else
		if(curPlayerSpeedCoefInterp < curPlayerSpeedCoefInterpTarget - .1f)
			curPlayerSpeedCoefInterp += Time.deltaTime*curPlayerSpeedCoefInterpSpeed*4;

		if(deltaPos.sqrMagnitude > allowedSQWindow || bFollowing) {
			bFollowing = true;

			if(interpFactor == 0) 
				lastCamPos = transform.position;

			// Growth follows the squared gap and slows as the factor climbs: with a squared gap of
			// 16, a 0.02 s frame and a factor of 0, it adds 0.02*16/32 = 0.01.
			interpFactor += Time.deltaTime*deltaPos.sqrMagnitude/(32*(1+interpFactor));

			if(interpFactor > 1)
				interpFactor = 1;
				
			transform.position = Vector3.Lerp(lastCamPos, playerPos, interpFactor);
		}
		if(bFollowing) {
			// interpFactor goes back to 0 so the next chase captures a fresh start point in
			// lastCamPos.
			if(playerSpeedSQ < 0.001f && deltaPos.sqrMagnitude < allowedSQWindow/8) {
				bFollowing = false;
				interpFactor = 0;
			}
		}

		// ----------------------
		Vector3 tmpPos = transform.position;
		// tmpPos, taken just above, is the look-at point, so the offset and shake below move the
		// camera but not where it aims. During the opening the full camOffset is used, and a touch
		// ends the blend at once.
		if(comingBackFactor > 0) {
			transform.position = Vector3.Lerp(transform.position + camOffset, lastShakePos, comingBackFactor);
			comingBackFactor -= Time.deltaTime*speedComeBack;
			if(Input.touchCount > 0 && initialCameraApproach) {
				initialCameraApproach = false;
				comingBackFactor = 0;
				theHud.HideTouchToStartText();
			}
		} else {
			transform.position = transform.position + camOffset*curPlayerSpeedCoefInterp;
			if(initialCameraApproach) {
				initialCameraApproach = false;
				theHud.HideTouchToStartText();
			}
		}

		if(scShakeFactor > 0) {
			// Shake strength fades linearly over scTimer seconds, mixing in a vertical sine of
			// scAmplitude at scFreq radians per second of game time.
			scShakeFactor -= Time.deltaTime/scTimer;
			transform.position = Vector3.Lerp(transform.position, transform.position + new Vector3(0, 1, 0)*scAmplitude* Mathf.Sin(Time.time * scFreq) , Mathf.Clamp01(scShakeFactor));
		}


		if(Input.touchCount == 1 && theHud.CameraPanZoomAllowed()) {
			if(Input.GetTouch(0).phase == TouchPhase.Began) {
				accInput.BreakBall(true);
				lastTapBeginStamp = Time.realtimeSinceStartup;
			} else
			if(Input.GetTouch(0).phase == TouchPhase.Ended) {
				accInput.BreakBall(false);
			
				// Real time is used so that time scale does not change the 0.4 s tap limit.
				if(Time.realtimeSinceStartup - lastTapBeginStamp < .4f)
					accInput.Jump();
			}
			else
			if(Input.GetTouch(0).phase == TouchPhase.Moved){
				// Moves camOffset.z by 25 times the drag as a fraction of screen height, capped at
				// 2 per frame and kept within -10..-2. For example, an upward drag of a tenth of
				// the screen gives -2.5, which is capped to -2.
				camOffset.z += Mathf.Clamp(25*-Input.GetTouch(0).deltaPosition.y / Screen.height, -2, 2);
				if(camOffset.z > -2)
					camOffset.z = -2;
				if(camOffset.z < -10)
					camOffset.z = -10;

			}
		} else
			accInput.BreakBall(false);

		if(lookAtMeMode) {

			if(lamTimer > 0) {
				lamTimer -= Time.deltaTime;
				lamInterpolate += Time.deltaTime * lamSpeed;
				if(lamInterpolate > 1)
					lamInterpolate = 1;
			} else {
				lamInterpolate -= Time.deltaTime * lamSpeed;
				if(lamInterpolate < 0) {
					lamInterpolate = 0;
					lookAtMeMode = false;
				}
			}
			tmpPos = Vector3.Lerp(tmpPos, lamTransform.position, lamInterpolate);
		}
		
		transform.LookAt(tmpPos);
		if(frameCounter == 0){
			lastPlayerPos = playerPos;
		}
		frameCounter = (frameCounter+1)%4;

	}
}
