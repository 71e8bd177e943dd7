/*
 * Animates the shader float _Fadein on this object's material between bounds set per style. FadeIn
 * lowers it from the style's maxAlpha to its minAlpha and can disable the renderer at the end.
 * FadeOut raises it from minAlpha to maxAlpha and leaves the renderer on. Each style also swaps in
 * its own main texture. Start applies initAlpha and can optionally run FadeIn at once.
 */
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class fadeinParams
{
	public string fStyleName;
	public Texture texture;
	public float minAlpha;
	public float maxAlpha;
	public float speed;
}

[System.Serializable]
public class fadein : MonoBehaviour
{
	public float initAlpha = 1f;
	public fadeinParams[] styles;
	public int startStyle;
	public bool startDisableOnEnd = true;
	public bool fadeOutOnStart;
	
	float maxAlpha = 1f;
	float alpha = 1;
	Material mat;
	public virtual void Start()
	{
		// renderer.material returns this object's own material instance, so changing _Fadein does
		// not affect other objects.
		mat = renderer.material;
		alpha = initAlpha;
		mat.SetFloat("_Fadein", initAlpha);
		if (fadeOutOnStart)
			StartCoroutine_Auto(FadeIn(startStyle, startDisableOnEnd));
	}

	
	public virtual System.Collections.IEnumerator FadeIn(int style, bool disableOnEnd)
	{
		float speed = default(float);
		float stopAt = default(float);
		// If the style index is at or past the end of the array, the coroutine ends with no
		// change.
		if (style < styles.Length)
		{
			renderer.material.mainTexture = styles[style].texture;
			mat = renderer.material;
			speed = styles[style].speed;
			stopAt = styles[style].minAlpha;
			alpha = styles[style].maxAlpha;
			renderer.enabled=true;
			while (alpha > stopAt)
			{
				// Alpha drops by speed per second. With speed 2, going from 1 to 0 takes about 0.5
				// s. The clamp makes the last frame land exactly on minAlpha.
				alpha -= Time.deltaTime * speed;
				if (!(alpha >= stopAt))
					alpha = stopAt;
				mat.SetFloat("_Fadein", alpha);
				yield return null;
			}
			if (disableOnEnd)
				renderer.enabled = false;
		}
	}
	
	public virtual System.Collections.IEnumerator FadeOut(int style)
	{
		float speed = default(float);
		float stopAt = default(float);
		if (style < styles.Length)
		{
			renderer.enabled=true;
			renderer.material.mainTexture = styles[style].texture;
			mat = renderer.material;
			speed = styles[style].speed;
			stopAt = styles[style].maxAlpha;
			alpha = styles[style].minAlpha;
			while (alpha < stopAt)
			{
				// Mirrors FadeIn: it climbs toward maxAlpha, and the clamp stops it exactly at
				// that value.
				alpha += Time.deltaTime * speed;
				if (!(alpha <= stopAt))
					alpha = stopAt;
				mat.SetFloat("_Fadein", alpha);

				yield return null;
			}
		}
	}
}
