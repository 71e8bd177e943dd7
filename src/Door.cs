/*
 * Slides a door by easing its local position toward a closed or open position, picked by a state
 * that Start, Inchide and Deschide set. Each call plays the attached audio if it is not already
 * playing, and Update stops it once the door nears its target; the first call of each kind may
 * point the camFollow camera at the door. Start must run first, since it fetches the audio source
 * and camera component.
 */
using UnityEngine;

[System.Serializable]
public class Door : MonoBehaviour {
	public bool stealCameraOnAction = false;
	public bool startClosed = true;
	public Vector3 pozInchis = Vector3.zero;
	public Vector3 pozDeschis = Vector3.zero;
	public float Viteza = 3f;
	
	private AudioSource audios;
	private camFollow cameraFollowComp;
	private int actiune = 0; // 0 - close, 1 - open
	
	private bool isPlaying = false;
	private bool shownOpen = false;
	private bool shownClose = false;
	
	public void Inchide () {
		if (actiune == 0)
			return;
		if (!shownClose) {
			if (cameraFollowComp && stealCameraOnAction)
			  cameraFollowComp.LookAtMe(transform, 1.5f, 1f);
			shownClose = true;
		}
		actiune = 0;
		if (!isPlaying) {
			isPlaying = true;
            audios.Play();
		}
	}
	    
	public void Deschide () {
		if (actiune == 1)
			return;
		if (!shownOpen) {
			shownOpen = true;
			if (cameraFollowComp && stealCameraOnAction)
			  cameraFollowComp.LookAtMe(transform, 1.8f, 1f);
		}
		actiune = 1;
		if (!isPlaying) {
			isPlaying = true;
            audios.Play();
		}
	}
	
	public void Start () {
		cameraFollowComp = Camera.main.GetComponent<camFollow>();
		audios = gameObject.GetComponent<AudioSource>();
		
		if (startClosed)
			actiune = 0;
		else
			actiune = 1;
	}
	
	public void Awake () {
	}
	
	// Update is called once per frame
	public void Update () {
		if (actiune == -1)
		  return;
		if (actiune == 0)
		{
			// Moves a fixed fraction, Viteza times frame time, of the remaining gap, so motion
			// slows near the target; Viteza 3 at 60 fps covers 5% per frame.
			transform.localPosition = transform.localPosition + ((pozInchis - transform.localPosition) * Viteza*Time.deltaTime);
			if ((pozInchis - transform.localPosition).sqrMagnitude < 0.05f &&  isPlaying)
			{
			    audios.Stop();
				isPlaying = false;
			}
		}
		else if (actiune == 1)
		{
			transform.localPosition = transform.localPosition + ((pozDeschis - transform.localPosition) * Viteza*Time.deltaTime);
			if ((pozDeschis - transform.localPosition).sqrMagnitude < 0.05f &&  isPlaying)
			{
			    audios.Stop();
				isPlaying = false;
			}
		}
	}
}
