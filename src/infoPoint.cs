/*
 * Runs a spinning info marker that fades while the player stands in it and shows a dialog text,
 * then fades back and hides the dialog displayTime seconds after the player leaves. Entering and
 * leaving also send the configured signals and switch the spin between fast and slow. isHiding
 * drives the fade in Update, and bWasShownByMe limits hiding to a dialog this marker opened.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class infoPoint : MonoBehaviour {
	public string infoText;
	public float displayTime = 5;
	public AudioSource myAudioSource;
	public bool halfOpen;
    public SignalSender enterSignals;
    public SignalSender exitSignals;
	
	private float alpha = 1;
	private Material mat;
	private bool isHiding;
	private textDialog text;
	private bool bWasShownByMe;
	private bool bSoundWasPlayed;

    public virtual void OnDeactivate()
	{
		if(gameObject.activeSelf)
			gameObject.SetActive(false);
	}
	
	public virtual void OnActivate()
	{
		if(!gameObject.activeSelf)
			gameObject.SetActive(true);
	}
	
    public virtual IEnumerator Start () {
	    mat = renderer.material;
	    alpha = mat.GetFloat("_Fadein");
		text = GameObject.FindWithTag("Player").GetComponent<textDialog>();
        // A random delay staggers when markers begin their slow spin; until isHiding is set,
        // Update keeps lowering alpha.
        yield return new WaitForSeconds(Random.Range(0.1f, 1f));
		rigidbody.angularVelocity = Vector3.up * 3;
		isHiding = true;
    }
	
    public virtual void OnTriggerEnter (Collider other) {
        if (other.gameObject.CompareTag("Player") && gameObject.activeSelf) {
			if(!bSoundWasPlayed){
				bSoundWasPlayed = true;
			    myAudioSource.Play();
			}
			rigidbody.angularVelocity = Vector3.up * 30;
            enterSignals.SendSignals(this);
			isHiding = false;
			bWasShownByMe = true;
			if(infoText.Length != 0)
				text.showDialog(gConst.getText(infoText), -1, -1, false, halfOpen);
        }
    }

    public virtual IEnumerator OnTriggerExit (Collider other) {
        if (other.gameObject.CompareTag("Player") && gameObject.activeSelf) {
			rigidbody.angularVelocity = Vector3.up * 3;
            exitSignals.SendSignals(this);
			isHiding = true;
			// If the player re-enters during this wait, isHiding is false again and the dialog
			// stays open.
			yield return new WaitForSeconds(displayTime);
			if(isHiding && bWasShownByMe){
				if(infoText.Length != 0){
					text.hide();
					bWasShownByMe = false;
				}
			}
        }
    }

    public virtual void Update () {
		var aux = alpha;
		// Alpha moves 1 per second, down while the player is inside and up otherwise, and is
		// clamped to 0–1; the material is written only when the value changed.
		if(!isHiding)
			alpha -= Time.deltaTime;
		else
			alpha += Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		if(aux != alpha)
			mat.SetFloat("_Fadein", alpha);
    }
}
