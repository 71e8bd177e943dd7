/*
 * Makes a glow flicker by moving its material tint alpha up to 1 and back down to 0.5, at a
 * randomly jittered rate, only while the renderer is visible to some camera.
 */
using UnityEngine;

[System.Serializable]
public class conLumina : MonoBehaviour {
	public float flickerSpeed = 1;
	private Color glowColor;
	private Material mat;
	private bool bCountUp = true;

    public virtual void Start () {
	    mat = renderer.material;
		glowColor = mat.GetColor("_TintColor");
    }
	
	public virtual void OnBecameVisible () {
		// Toggling the component's enabled state stops Update from running while the object is
		// offscreen.
		this.enabled = true;
	}
	
	public virtual void OnBecameInvisible () {
		this.enabled = false;
	}

    // Update is called once per frame
    public virtual void Update () {
		if(bCountUp){
			// Each frame's step is between 0.5 and 1.5 times flickerSpeed per second.
			glowColor.a += flickerSpeed * (0.5f + Random.value) * Time.deltaTime;
			if(glowColor.a > 1){
				glowColor.a = 1;
				bCountUp = false;
			}
		}else{
			glowColor.a -= flickerSpeed * (0.5f + Random.value) * Time.deltaTime;
			if(glowColor.a < 0.5f){
				glowColor.a = 0.5f;
				bCountUp = true;
			}
		}
	    mat.SetColor("_TintColor", glowColor);
    }
}
