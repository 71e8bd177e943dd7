/*
 * Implements a collectible key. When the player touches it, it plays a sound, calls the motor's
 * OnTurbo, stores 1 under its name through fs, and then flies toward the main camera while fading
 * until it hides itself. With autoRemoveOnStart, Start resets that stored value to 0. Activate
 * shows or hides the renderer, and showing restores full alpha.
 */
using UnityEngine;

[System.Serializable]
public class cheie : MonoBehaviour {
	public bool autoRemoveOnStart = true;
	private AudioSource myAudioSource;
	private float alpha = 1;
	private bool isDieing;
	private Material mat;
	private bool isActive = true;
	private motorCircularSimplu motor;

    public virtual void Start () {
	    myAudioSource = gameObject.GetComponent<AudioSource>();
	    mat = renderer.material;
	    alpha = mat.GetFloat("_Fadein");
		motor = gameObject.GetComponent<motorCircularSimplu>();
		if(autoRemoveOnStart)
			fs.SetInt(name, 0);
    }
	
	public virtual void Activate(bool bActive) {
		if(bActive != isActive) {
			isActive = bActive;
			if(isActive){
				renderer.enabled = true;
				alpha = 1;
				mat.SetFloat("_Fadein",alpha);
			}else{
				renderer.enabled = false;
			}
		}
	}

    public virtual void OnTriggerEnter (Collider other) {
		if(!isActive) return;
        if (other.gameObject.CompareTag("Player") && !isDieing) {
            myAudioSource.Play();
			isDieing = true;
			motor.OnTurbo();
			fs.SetInt(name, 1);
        }
    }
	
	public virtual void Update () {
		if(!isActive) return;
		if(isDieing){
			transform.Translate((Camera.mainCamera.transform.position - transform.position) * Time.deltaTime * 2.5f, Space.World);
			// The fade rate is 1 per second divided by the squared camera distance capped at 0.3,
			// so it speeds up near the camera: at a squared distance of 0.1 it fades 10 per
			// second.
			alpha -= (1 * Time.deltaTime) / Mathf.Min(0.3f, (Camera.mainCamera.transform.position - transform.position).sqrMagnitude);
			mat.SetFloat("_Fadein", alpha);
			// After hiding, the early return at the top of Update stops the movement even though
			// isDieing stays true.
			if(alpha < 0)
				Activate(false);
		}
	}
}
