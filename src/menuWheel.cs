using UnityEngine;
using System.Collections;

[System.Serializable]
public class menuWheel : MonoBehaviour {

	public float Viteza = 3;
	public AudioSource audios;
	public Vector3 axaSiUnghi = Vector3.up;
	public bool relativetoSelf=false;
	public float acceleratie=0f; // 0-1
	private bool rtInPrgress = false; // rotate in progress bool 

	public virtual IEnumerator RotateOnce (int directie) {
		if (rtInPrgress) // already in progress, so abort. 
			yield break;
		rtInPrgress = true;
		
		Quaternion oldRotation = relativetoSelf ? transform.localRotation : transform.rotation; // daca e setat relative to self, roteste local, altfel rotation
		// Rotate is applied once to find the end rotation, then the loop slerps back from the
		// start; directie of -1 turns the opposite way.
		transform.Rotate(directie*axaSiUnghi.x, directie*axaSiUnghi.y, directie*axaSiUnghi.z);
		Quaternion newRotation = relativetoSelf ? transform.localRotation : transform.rotation;

		float t = 0;
		float v;
		
		// t runs from 0 to just past 1; at Viteza 3 and 60 fps a turn takes about 20 frames with
		// no acceleration.
		while(t <= 1.0f) {
			if(relativetoSelf)
				transform.localRotation = Quaternion.Slerp(oldRotation, newRotation, Mathf.Min(t, 1.0f));
			else
				transform.rotation = Quaternion.Slerp(oldRotation, newRotation, Mathf.Min(t, 1.0f));
			// Acceleration raises speed as t grows; a negative value slows it, floored at 0.1 so
			// the turn always ends.
			v = (1.0f + t * acceleratie);
			if(v < 0.1f) v = 0.1f;
			t += Time.deltaTime * Viteza * v;
			yield return null;
		}
		// Snaps to the exact target because the last slerp step stops below t = 1.
		if(relativetoSelf)
			transform.localRotation = newRotation;
		else
			transform.rotation = newRotation;
		rtInPrgress = false;
	}

	/// <summary>
	/// Overwrites axaSiUnghi and Viteza for later RotateOnce calls, even though directie is not
	/// applied here.
	/// </summary>
	public virtual IEnumerator RotateEx (Vector3 axaSiUngh, float vit) {
		if (rtInPrgress) // already in progress, so abort. 
			yield break;
		axaSiUnghi = axaSiUngh;
		Viteza = vit;
		rtInPrgress = true;
	
		Quaternion oldRotation = relativetoSelf ? transform.localRotation : transform.rotation; // daca e setat relative to self, roteste local, altfel rotation
		transform.Rotate(axaSiUnghi.x, axaSiUnghi.y, axaSiUnghi.z);
		Quaternion newRotation = relativetoSelf ? transform.localRotation : transform.rotation;
  
		float t = 0;
		float v = 0;
		
		while(t <= 1.0f) {
			if(relativetoSelf)
				transform.localRotation = Quaternion.Slerp(oldRotation, newRotation, Mathf.Min(t, 1.0f));
			else
				transform.rotation = Quaternion.Slerp(oldRotation, newRotation, Mathf.Min(t, 1.0f));
				
			// viteza accelerata - acceleratia se lasa pozitiva si mica increasing speed.
			v = (1.0f + t * acceleratie);
			if(v < 0.1f) v = 0.1f;
			t += Time.deltaTime * Viteza * v;
			
			yield return null;
		}
		if(relativetoSelf)
			transform.localRotation = newRotation;
		else
			transform.rotation = newRotation; // murdar hack, sa nu se faca 0.9999998 din eroare .
		rtInPrgress = false;
	}
	public virtual bool isRotInProgress () {
		return rtInPrgress;
	}


	public virtual void Start () {}
	public virtual void Main () {}
}
