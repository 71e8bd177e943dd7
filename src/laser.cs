/*
 * Draws a pulsing, scrolling laser beam along this object's local forward axis out to whatever
 * PerFrameRaycast hits. It raises an alarm when the hit object is not tagged Laser and the player
 * is visible. The alarm sends enterSignals, plays the audio and can turn the camera toward a
 * target. The alarm stops once the beam hits a Laser-tagged object or the player is invisible. A
 * coroutine keeps drifting the scroll factor and the minimum width that Update reads each frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(PerFrameRaycast))]
public class laser : MonoBehaviour {
    public float scrollSpeed = 0.5f;
    public float pulseSpeed = 1.5f;
    public AudioSource myAudioSource;
    public float textureYOffset = 0;
    public float maxWidth = 0.5f;
	public float minWidth = 0.2f;
	public GameObject pointer;
	public Transform lookAtOnEnter;
	public float secToLookAt = 1.5f;
	public bool lookAtOnlyOnce = true;
	private bool lookedAt;
	private camFollow cameraFollowComp;

    private GameController gameCtrl;
    private LineRenderer lRenderer;
    private float aniTime = 0;
    private float aniDir = 1.0f;
    private bool isPlayingAlarm;
    private PerFrameRaycast raycast;
    private bool isEnabled = true;
    public SignalSender enterSignals;
	
	/// <summary>
	/// After the object is disabled, Update shows a zero-width beam until it is enabled again.
	/// </summary>
	public virtual void OnDisable () {
        isEnabled = false;
	}

	public virtual void OnEnable () {
        isEnabled = true;
	}

    public virtual void Start () {
        gameCtrl = GameObject.FindWithTag("Player").GetComponent<GameController>();
        lRenderer = GetComponent(typeof(LineRenderer)) as LineRenderer;
        aniTime = 0;
        Vector2 offset = renderer.material.mainTextureOffset;
        offset.y = textureYOffset;
        renderer.material.mainTextureOffset = offset;
        // The coroutine runs for the object's lifetime and keeps altering aniDir and minWidth.
        StartCoroutine(ChoseNewAnimationTargetCoroutine());
        cameraFollowComp = Camera.main.GetComponent<camFollow>();
        raycast = GetComponent<PerFrameRaycast>();
    }

    public virtual IEnumerator ChoseNewAnimationTargetCoroutine () {
        while(true){
            // aniDir moves 10% toward a random value between 0.5 and 1.5 on each pass, so the
            // scroll speed wanders smoothly around 1.
            aniDir = aniDir * 0.9f + Random.Range(0.5f, 1.5f) * 0.1f;
            yield return null;
			// minWidth likewise moves 20% toward a random value between 0.1 and 1, so the
			// inspector value fades out after a few passes.
			minWidth = minWidth * 0.8f + Random.Range(0.1f, 1f) * 0.2f;
            // Waits between 0 and 2 seconds.
            yield return new WaitForSeconds(1.0f + Random.value * 2 - 1);
        }
    }

    public virtual void Update () {
        if(!isEnabled) {
            lRenderer.SetWidth(0, 0);
            return;
        }
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.x -= Time.deltaTime * aniDir * scrollSpeed;
		renderer.material.mainTextureOffset = offset;
		// PingPong runs 0 to 1 and back over 2/pulseSpeed seconds.
		aniTime = Mathf.PingPong(Time.time * pulseSpeed, 1);
		// Flooring at minWidth and then scaling by maxWidth keeps the width between
		// minWidth*maxWidth and maxWidth: with the defaults, between 0.1 and 0.5.
		aniTime = Mathf.Max(minWidth, aniTime) * maxWidth;
		lRenderer.SetWidth(aniTime, aniTime);
		var hit = raycast.GetHitInfo();
		if(hit.transform){
            // The beam end point is set at the hit distance along local forward.
            lRenderer.SetPosition(1, hit.distance * Vector3.forward);
			Vector2 scale = renderer.material.mainTextureScale;
			// Tiling grows by 0.1 per unit of beam length, so the texture keeps its scale as the
			// beam lengthens or shortens.
			scale.x = 0.1f * hit.distance;
			renderer.material.mainTextureScale = scale;
		    if(pointer){
		    	pointer.renderer.enabled = true;
		    	// The pointer is moved 1% of the way back toward the emitter, so it sits just in
		    	// front of the hit surface.
		    	pointer.transform.position = hit.point + (transform.position - hit.point) * 0.01f;
		    }
			if(!hit.collider.gameObject.CompareTag ("Laser") && !gameCtrl.isPlayerInvisible()){
		        // isPlayingAlarm makes the signals, the sound and the camera look fire once per
		        // alarm rather than every frame.
		        if(!isPlayingAlarm){
                    enterSignals.SendSignals(this);
		            myAudioSource.Play();
					// With lookAtOnlyOnce false the camera looks at the target on every alarm.
					if(lookAtOnEnter && (!lookedAt || !lookAtOnlyOnce)){
						lookedAt = true;
						cameraFollowComp.LookAtMe(lookAtOnEnter, secToLookAt, 1);
					}
		            isPlayingAlarm = true;
		        }
		    }else{
		        if(isPlayingAlarm){
		            myAudioSource.Stop();
		            isPlayingAlarm = false;
		        }
		    }
		}else{
		    if(pointer) pointer.renderer.enabled = false;
		    // With no hit the beam is drawn at a fixed 200 units, and its tiling is set the same
		    // way.
		    var computedDistance = 200;
            lRenderer.SetPosition(1, computedDistance * Vector3.forward);
		    Vector2 scale = renderer.material.mainTextureScale;
		    scale.x = 0.1f * computedDistance;
		    renderer.material.mainTextureScale = scale;
		}
    }
}
