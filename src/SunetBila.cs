/*
 * Plays impact and rolling sounds for a ball. OnCollisionEnter plays an impact clip chosen by the
 * other collider's physics material name and, with autoRoll, swaps the looped roll clip to match;
 * OnRollMaterialUpdate makes the same swap from a name given by other code. OnCollisionStay tops
 * up isColliding and sets roll volume and pitch from horizontal speed and spin, while Update
 * drains isColliding and stops the roll once contact lapses. PAUSE and STOP from the sound manager
 * stop the roll, and PLAY restarts it.
 */
using UnityEngine;
[System.Serializable]
public class SunetBila : MonoBehaviour {
	public AudioSource audioSourceCiocnire = null;
	public AudioSource audioSourceRoll = null;
	public AudioClip[] soundCiocnire = null;
	public AudioClip[] soundRoll = null;
	public float thresCiocnire = 0.6f; //force required to be reached
	public bool autoRoll = true;
	
	GameController gameController;
	
	private float isColliding = 0;
	/// <summary>
	/// -1 matches no material index, so the first material seen loads a clip.
	/// </summary>
	private int currentMaterialIndex = -1;
	private bool isRollPlaying = false;
	private int nrCiocniri = 0;

	public virtual void  Start ( )	{
		gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
		
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(gameObject, "SoundManagerHook", 0, this);
		
		currentMaterialIndex = -1;
	}
	
	public virtual void  SoundManagerHook ( object obj  )	{
		string strMessage  = (obj as string) ;
		if (strMessage == "PAUSE")
		{
			doPauseSound(); //stop the audio
		}
		else
		if (strMessage == "STOP")
		{
			doPauseSound(); //stop the audio
		}
		else
		if (strMessage == "PLAY")
		{
			doResumeSound();
		}
	}

	public virtual void doPauseSound(){
		audioSourceRoll.Stop();
		isRollPlaying = false;
	}
	
	public virtual void doResumeSound(){
		// Resumes silent; the next OnCollisionStay sets the real volume.
		audioSourceRoll.volume = 0;
		isRollPlaying = true;
		audioSourceRoll.Play ();
	}
	
	public virtual void  OnCollisionExit ( Collision collisionInfo  )	{
		nrCiocniri--;
	}
	
	
	public virtual void  OnRollMaterialUpdate (string sMat){
		int noMat = 0;
		
		switch(sMat){
			case "Lemn": noMat=0;break;
			case "sticla": noMat=1; break;
			case "Plasa": noMat=2; break;
			// "NoSound" selects index 3, so soundRoll needs at least four clips.
			case "NoSound": noMat=3; break;
			// Unknown names fall back to index 0, the same as "Lemn".
			default: noMat=0;break;
		}
		
		// Restarts the roll only when the material actually changes, so repeated calls with the
		// same name leave the clip playing.
		if(currentMaterialIndex != noMat){
			currentMaterialIndex = noMat;
			audioSourceRoll.Stop();
			audioSourceRoll.clip = soundRoll[noMat];
			audioSourceRoll.volume = 0;
			audioSourceRoll.Play();
			isRollPlaying = true;
		}
	}

	public virtual void  OnCollisionEnter ( Collision collisionInfo  )	{
		
		// Impact speed is divided by 16 and clamped; with thresCiocnire 0.6 only relative speeds
		// of 9.6 or more make a sound.
		if(!(Mathf.Clamp01(collisionInfo.relativeVelocity.magnitude / 16) >= thresCiocnire))
				return;
		nrCiocniri++;
		string matName = null;
		// Colliders with no shared physics material are named "DEFAULT", which maps to index 0.
		if (collisionInfo.collider.sharedMaterial)
			matName = collisionInfo.collider.sharedMaterial.name;
		else
			matName = "DEFAULT";
		
		int noMat = 0;
		
		switch(matName){
			case "Lemn": noMat=0;break;
			case "sticla": noMat=1; break;
			case "Plasa": noMat=2; break;
			default: noMat=0;break;
		}
		
		audioSourceCiocnire.pitch = Random.Range(0.7f,0.8f);
		// The same ratio sets the one-shot volume: a speed of 12 gives 0.75.
		audioSourceCiocnire.PlayOneShot(soundCiocnire[noMat], collisionInfo.relativeVelocity.magnitude / 16);
		
		if(autoRoll && currentMaterialIndex != noMat){
			currentMaterialIndex = noMat;
			audioSourceRoll.Stop();
			audioSourceRoll.clip = soundRoll[noMat];
			audioSourceRoll.volume = 0;
			audioSourceRoll.Play();
			isRollPlaying = true;
		}
	}
	
	public virtual void  OnCollisionStay ( Collision collisionInfo  )	{
		if(audioSourceRoll && !gameController.isPlayerInvisible())
		{
			// Each stay step adds twice Time.deltaTime and Update subtracts one per frame, so the
			// counter grows during contact and Update stops the roll once it falls below zero.
			isColliding += 2 * Time.deltaTime;
			var vel  = rigidbody.velocity;
			vel.y = 0;
			// Only horizontal speed counts. alpha = speed² × 0.03 − 0.2, clamped: below about 2.58
			// units/s it is 0 and the roll stops, at 5 units/s it is 0.55, and it reaches 1 near
			// 6.32.
			var alpha  = Mathf.Clamp(vel.sqrMagnitude * 0.03f - 0.2f, 0, 1);
			
			if(alpha == 0){
				audioSourceRoll.Stop ();
				isRollPlaying = false;
			}
			else{
				if(!isRollPlaying){
					audioSourceRoll.Play ();
					isRollPlaying=true;
				}
					
				audioSourceRoll.volume = alpha;
				// Pitch goes from 0.8 and caps at 1.0 once the squared angular speed reaches 12.8.
				audioSourceRoll.pitch = 0.8f + Mathf.Clamp(rigidbody.angularVelocity.sqrMagnitude / 64, 0, 0.2f);
			}
		}
	}
	
	public virtual void  Update ( )	{
		if(audioSourceRoll)
		{
			// Only the player's own ball checks the frozen state.
			if(gameObject.tag == "Player")
			{
				if(gameController.IsBallFrozen())
				{
					audioSourceRoll.volume = 0;
					audioSourceRoll.Stop ();
					isRollPlaying = false;
				}
			}
			
			
			// Below zero means no stay callback has refilled the counter lately.
			if(isColliding < 0)
			{
				audioSourceRoll.volume = 0;
				audioSourceRoll.Stop ();
				isRollPlaying = false;
			}
			else
				isColliding -= Time.deltaTime;
		}
	}
	
	public virtual void  Main ( )	{}
}
