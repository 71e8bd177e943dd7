/*
 * Runs a water flow effect that starts silent and invisible, then fades in and starts scrolling
 * its textures once it is started. Start sets the material's _Fadein and the audio volume to zero.
 * It also subscribes SoundManagerHook to the SoundMgr on the Player-tagged object. StartFlow, run
 * as a coroutine, ramps the fade, the scroll speed and the volume together, and Update applies
 * that speed to two texture offsets every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cascadaApaVert : MonoBehaviour {
	public Vector2 textureOffsetVector;
	public float startFlowSpeed = 3;

	private Material mat;
	private Vector2 internalOffsetVector = Vector2.zero;
	private AudioSource audioS;
	private bool hasStarted;

	public virtual void Start(){		
		mat = renderer.material;
		mat.SetFloat("_Fadein",0);
		audioS = gameObject.GetComponent<AudioSource>();
		audioS.volume = 0;
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(this.gameObject, "SoundManagerHook", 0, this);
	}

	public virtual void SoundManagerHook(object obj) {
		 var cmd = obj as string;
		  if(cmd == "PAUSE"){
		  	audioS.Pause();
		  }else if(cmd == "STOP")
		  {
		  	audioS.Stop();
		  }else if(cmd == "PLAY"){
		  	// PLAY resumes audio only after StartFlow has run, so a flow that has not started
		  	// stays silent.
		  	if(hasStarted)
		  		audioS.Play();
		  }
	}
 
	public virtual IEnumerator StartFlow()
	{
		if(hasStarted)
			yield break;
		hasStarted = true;
		audioS.Play();
		float progress = 0;
		while(progress < 1){
			// With startFlowSpeed 3 the progress reaches 1 in about a third of a second, and
			// _Fadein ends near 0.6; the last step can push progress slightly past 1.
			progress += Time.deltaTime * startFlowSpeed;
			mat.SetFloat("_Fadein",progress*0.6f);
			internalOffsetVector = Vector2.Lerp(Vector2.zero, textureOffsetVector, progress);
			audioS.volume = progress;
			yield return null;
		}
	}

	public virtual void Update () {
		mat.SetTextureOffset("_MainTex", mat.GetTextureOffset("_MainTex") + internalOffsetVector * Time.deltaTime);
		// The bump map scrolls the opposite way at a sixteenth of the main texture's speed.
		mat.SetTextureOffset("_BumpMap", mat.GetTextureOffset("_BumpMap") - internalOffsetVector * Time.deltaTime / 16);
	}
}
