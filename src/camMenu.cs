/*
 * Fades a menu scene in through the child fadein component, or disables that component when
 * doFadeIn is off. It ramps the global audio volume from 0 over about 8 seconds unless the mute
 * option is set, and FadeIn and FadeOut pass further fades to the same component.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable] 
public class camMenu : MonoBehaviour {
	private fadein fadeIn;
	public int fadeInStyle;
	public AudioListener al;

	public bool doFadeIn = true;

	IEnumerator Start() {
		
		fadeIn = transform.Find("fadein").GetComponent<fadein>();
		if(doFadeIn)
			StartCoroutine(fadeIn.FadeIn(fadeInStyle, true));
		else
			fadeIn.enabled = false;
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

}
