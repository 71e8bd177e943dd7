/*
 * A steam jet that pushes the player's rigidbody along its own up axis while the player stays in
 * its trigger, and fades its looping sound in while on and out while off. enableJet is the single
 * switch: on restores the emission rates read in Start and raises sundVolGoingUp, and off drops to
 * a small idle emission when autoStart is set or to zero when it is not. Update reads
 * sundVolGoingUp and bPlayAudio each frame to ramp the volume, and the sound manager's PAUSE, STOP
 * and PLAY messages set bPlayAudio. OnSequencerStart lets a sequence switch the jet on even after
 * autoStart has been cleared.
 */
using UnityEngine;
[System.Serializable]
public class JetAbur : MonoBehaviour {
	public float coefForta = 3.0f;
	public ParticleEmitter  emittor = null;
	public AudioSource myAudioSource = null;
	public bool autoStart = true;
	
	public bool  sundVolGoingUp = false;
	/// <summary>
	/// Placeholder rates; Start overwrites both with the emitter's own values so enableJet(true)
	/// can put them back.
	/// </summary>
	private float  initialMinEmission = 8;
	private float  initialMaxEmission = 10;
	private GameController  gameController;
	private bool  sequencerStart = false;
	public bool  bPlayAudio = true;
	public virtual void  SoundManagerHook ( object obj  )		{
		string strMessage  = (obj as string) ;
		if (strMessage == "PAUSE")
		{
			bPlayAudio = false;
		}
		else
		if (strMessage == "STOP")
		{
			bPlayAudio = false;
		}
		else
		if (strMessage == "PLAY")
		{
			bPlayAudio  = true;
		}
	}
	
	public virtual void  Start ( )		{
		gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
		// Volume starts low and Update ramps it from here.
		myAudioSource.volume = 0.1f;
		initialMinEmission = emittor.minEmission;
		initialMaxEmission = emittor.maxEmission;
		
		// Registers with the player's SoundMgr, naming SoundManagerHook as the method to call.
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(gameObject, "SoundManagerHook", 0, this);
		
		// Starts in the off state: with autoStart set the emitter idles at 1 to 2 particles until
		// the player arrives.
		enableJet (false);
	}
	
	
	/// <summary>
	/// Disabling clears autoStart before shutting the jet, so it drops to zero emission. Enabling
	/// only sets autoStart, and the jet fires again on the next player contact.
	/// </summary>
	public virtual void  onExternalEnable ( bool  enab  )		{
		autoStart = enab;
		
		if(!enab)
			enableJet(enab);
	}
	
	public virtual void  enableJet ( bool  bEnable  )		{
		if(bEnable)
		{
			emittor.minEmission = initialMinEmission;
			emittor.maxEmission = initialMaxEmission;
			sundVolGoingUp = true;
		}
		else
		{
			// An autoStart jet keeps a trickle of 1 to 2 particles while off; a jet with autoStart
			// cleared goes to zero.
			if(autoStart)
			{
				emittor.minEmission = 1;
				emittor.maxEmission = 2;
			}
			else
			{
				emittor.minEmission = 0;
				emittor.maxEmission = 0;
			}
			sundVolGoingUp = false;
		}
	}
	
	public virtual void  OnSequencerStart ( )		{
		sequencerStart = true;
		enableJet (true);
	}
	
	public virtual void  OnSequencerStop ( )		{
		sequencerStart = false;
		enableJet (false);
	}
	
	public virtual void  Update ( )		{
		if(!bPlayAudio)
		{
			// Held at zero every frame while paused; after PLAY the volume climbs or falls from
			// zero as sundVolGoingUp says.
			myAudioSource.volume = 0.0f;
			return;
		}
		
		if(sundVolGoingUp )
		{
			// Volume rises by one full unit per second: at 60 fps each frame adds about 0.0167, so
			// from 0.1 it reaches 1 in roughly 0.9 s.
			if(myAudioSource.volume < 1)
				myAudioSource.volume += Time.deltaTime;
		}
		else
		{
			// Fades down but stops near 0.03 instead of reaching silence.
			if(myAudioSource.volume > 0.03f)
				myAudioSource.volume -= Time.deltaTime;
		}
	}
	
	
	public virtual void  OnTriggerEnter ( Collider other  )		{
		if(other.gameObject.CompareTag("Player") && !gameController.isPlayerInvisible() && autoStart)
			enableJet(true);
	}
	
	
	public virtual void  OnTriggerExit ( Collider other  )		{
		// Fires for any collider leaving, not only the player, and only while autoStart is set.
		if(autoStart)
			enableJet (false);
	}
	
	public virtual void  OnTriggerStay ( Collider other  )		{
		if(other.gameObject.CompareTag("Player") && !gameController.isPlayerInvisible())
		{
			// sequencerStart keeps the jet pushing during a sequence even when autoStart is
			// cleared.
			if(autoStart || sequencerStart)
			{
				enableJet (true);
				// dist is the squared distance, clamped to 0.1 to 10. At 2 units dist is 4, pitch
				// 4/4 = 1 and the force is coefForta/4 = 0.75 with the default 3; at 1 unit the
				// pitch 4 clamps to 2.8.
				float dist = Mathf.Clamp((transform.position - other.gameObject.transform.position).sqrMagnitude, 0.1f, 10);
				float newPitch = Mathf.Clamp(4/dist, 0.8f, 2.8f);
				myAudioSource.pitch = newPitch;
				other.attachedRigidbody.AddForce(this.transform.up * coefForta / dist);
			}
		}
	}
	
	public virtual void  Main ( )	{}
}
