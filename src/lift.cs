/*
 * Moves an elevator between floors minEtaj and maxEtaj, one floor of deltaYEtaj at a time. LevelUp
 * and LevelDown change the floor counter, set a destination and run gotoDestination. bIsRunning
 * blocks new moves until the lift arrives. On arrival the lift plays a sound and sends dePress to
 * the up and down buttons where a further move that way is still possible. SoundManagerHook
 * follows the sound manager's commands, and bAudio records whether the arrival sound may play.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class lift : MonoBehaviour {
    public AudioClip sfxDestination;
    const float fEroare = 0.005f;
    public float deltaYEtaj = 5;
    private Vector3 Destinatie;
    public float Viteza = 2;
    public int maxEtaj = 1;
    public int minEtaj;
    public int startEtaj;
    private int curEtaj;
    private bool bIsRunning;
    public GameObject butUp;
    public GameObject butDown;
    private AudioSource audios;
    private bool bAudio = true;

    public virtual void Start () {
        curEtaj = startEtaj;
        audios = gameObject.GetComponent<AudioSource>();
        GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(this.gameObject, "SoundManagerHook", 0, this);
    }
	
	public virtual void SoundManagerHook(object obj) {
		 var cmd = obj as string;
		  if(cmd == "PAUSE"){
		  	if(audios){
		  		audios.Pause();
		  		bAudio = false;
		  	}
		  }else if(cmd == "STOP")
		  {
		  	if(audios){
		  		audios.Stop();
		  		bAudio = false;
		  	}
		  }else if(cmd == "PLAY"){
		  	if(audios){
		  		audios.Play();
		  		bAudio = true;
		  	}
		  }
	}

	public virtual void LevelUp() {
		if(curEtaj < maxEtaj && !bIsRunning) {
		  bIsRunning = true;
		  curEtaj++;
		  // The destination is measured from where the lift last stopped, and bIsRunning ensures
		  // that the previous move has ended.
		  Destinatie = transform.position + new Vector3(0, deltaYEtaj, 0);
		  StartCoroutine(gotoDestination(true));
		}
	}

	public virtual void LevelDown() {
		if(curEtaj > minEtaj && !bIsRunning) {
		  bIsRunning = true;
		  curEtaj--;
		  Destinatie = transform.position + new Vector3(0, -deltaYEtaj, 0);
		  StartCoroutine(gotoDestination(false));
		}
	}

	public virtual IEnumerator gotoDestination(bool goingUp) {
		var heading = transform.InverseTransformDirection(Destinatie - transform.position);
		// fEroare is compared against the squared local distance, so the lift stops within about
		// 0.07 units of the target.
		while (heading.sqrMagnitude > fEroare){
			heading = transform.InverseTransformDirection(Destinatie - transform.position);
			// The heading is normalized only while more than 1 unit away, so the lift slows down
			// over its last unit.
			if(1 < heading.sqrMagnitude) 
			  heading.Normalize();
			// The heading is in local space to match Translate's default local space; going down
			// runs at half speed.
			transform.Translate(heading * (goingUp ? 1 : 0.5f) * Viteza * Time.deltaTime);
			yield return null;
		}
		if(bAudio) audios.PlayOneShot(sfxDestination);
		bIsRunning = false;
		if(curEtaj < maxEtaj)
		  butUp.SendMessage("dePress");
		if(curEtaj > minEtaj)
		  butDown.SendMessage("dePress");
    }
}
