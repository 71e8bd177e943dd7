/*
 * A proximity bomb. While the player is close, at nearly the same height and not invisible,
 * FixedUpdate pulls the bomb toward the player and sets a beep interval. Update turns that
 * interval into ticking sounds and a pulsing glow on the child "lumina". Touching the player or a
 * lose plane starts Explode, which hides the bomb, pushes nearby rigidbodies, calls onLose if a
 * "BilaNivel"-tagged body is in range, and destroys the bomb a second later. SoundManagerHook,
 * registered in Start, decides whether sound and explosion effects play.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bilaBomba : MonoBehaviour
{
	
	public	 AudioClip soundTic ;
	public GameObject	intentionalExplosion;
	
	public float damageRadius = 3f;
	
	public float activationRadius = 3f;
	public float activationDeltaHeight = 0.01f;
	public float magneticAttraction = 0.4f;
	public float forceMultiplier = 10f;
	
	private camFollow cameraShake;
	private GameController gameController;	

	public ParticleSystem explEmitter;
	private AudioSource myAudioSource ;
	private accMove acc;
	private Transform playerTransf;
	private float	frecvBeep = 1.0f;
	/// <summary>
	/// -1 means idle. Any other value is the countdown to the next beep, reset to 1 on each beep
	/// and shared between FixedUpdate and Update.
	/// </summary>
	private float	timerBeep = -1.0f;
	
	private Material matLumina;
	
	private bool	isExploded = false;
	
	private bool	bPlayAudio = true;

	void SoundManagerHook( object obj )
	{
		string msg = (string) obj;
		if( msg == "PAUSE" )
		{
			bPlayAudio = false;
		}
		else if( msg == "STOP" )
		{
			bPlayAudio = false;
		}
		else if( msg == "PLAY" )
		{
			bPlayAudio = true;
		}
	}
	
	void FixedUpdate()
	{		
		// update forces
		Vector3 direction = playerTransf.position - transform.position;
		
		float sqrMag = direction.sqrMagnitude;
				
		// The squared distance is compared with activationRadius itself, so the default 3 admits a
		// player closer than about 1.73 units.
		if( Mathf.Abs(direction.y) < activationDeltaHeight && sqrMag < activationRadius && ! gameController.isPlayerInvisible() )
		{
			// -0.5 starts the countdown already below zero, so the first Update after activation
			// beeps at once.
			if( timerBeep == -1 ) timerBeep = -0.5f;
			// Dividing by the squared distance leaves a vector of length 1/distance, so the pull
			// grows as the player nears. At 1.5 units the force is 0.667 × 0.4 ≈ 0.27.
			direction /= sqrMag;
			rigidbody.AddForce( direction * magneticAttraction );
			
			// The interval runs from 0.1 to 1.1 seconds. For example, sqrMag 2 gives a beep every
			// 0.3 s.
			frecvBeep = Mathf.Clamp01( sqrMag/10 ) + 0.1f;
		}
		else
		{
			timerBeep = -1f;
			matLumina.SetFloat("_Fadein", 0.0f );	
		}
	}
	
	void Update ()
	{
		if( timerBeep != -1 )
		{
			// Dividing by frecvBeep makes the countdown from 1 last frecvBeep seconds, and the
			// glow set below fades from 1 toward 0 between beeps.
			timerBeep -= Time.deltaTime/frecvBeep; 
			if( timerBeep <= 0 ) 
			{
				timerBeep = 1f;
				if( bPlayAudio )
					myAudioSource.PlayOneShot( soundTic );
			}
			
			matLumina.SetFloat("_Fadein", timerBeep );
		}
	}
	
	void OnCollisionEnter(Collision other)
	{		
		if (other.gameObject.CompareTag("Player"))
		{			
			StartCoroutine( Explode() );
		}
	}
	
	void OnHitLosePlane()
	{
		StartCoroutine( Explode() );
	}
	
	void Start()
	{
		playerTransf = GameObject.FindWithTag("Player").transform ;
		cameraShake = Camera.main.GetComponent<camFollow>();
		myAudioSource = transform.GetComponent<AudioSource>();
		gameController	= playerTransf.GetComponent<GameController>();
		acc	 = playerTransf.GetComponent<accMove>();
		
		playerTransf.GetComponent<SoundMgr>().RegisterListener( this.gameObject, "SoundManagerHook", 0.0f, this );
		
		matLumina			 = transform.Find("lumina").renderer.material;
	}
	
	public IEnumerator Explode()
	{
		// Stops a second explosion from repeated collisions or a lose-plane hit during the
		// one-second wait.
		if( isExploded ) yield break;
		isExploded = true;
		transform.Find("lumina").renderer.enabled=false;
		renderer.enabled = false;
		
		// The explosion prefab and particles are skipped while sound is paused or stopped, but the
		// forces below still apply.
		if( bPlayAudio )
		{
			Spawner.Spawn(intentionalExplosion, transform.position, Quaternion.identity);
			if( explEmitter ) explEmitter.Play();
		}
		
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPos, damageRadius);
		foreach( Collider hit in colliders )
		{
			  if(!hit) continue;
			  if(hit.isTrigger) continue; 
			  if(hit.gameObject == gameObject) continue;
			  if (!hit.rigidbody) continue;
			
			// This is the squared distance plus 0.1, so the divisions below never divide by zero.
			float distance = ( hit.transform.position - explosionPos ).sqrMagnitude + 0.1f;
			
			if (hit.gameObject.CompareTag("Player") )
			{
				// With forceMultiplier 10 and a body 0.95 units away (0.9025 + 0.1 ≈ 1), strength
				// is about 40, clamped to 1..100.
				float strength = Mathf.Clamp( forceMultiplier*4 / distance, 1, 100 );
				
				// bile cu shield
				strength -= gameController.engageBombShield( strength );
				
				// A ball that is not braking takes a tenth of the force; a braking one takes ten
				// times it.
				if( ! acc.isBallBreaked() ) strength /= 10;
				else strength *= 10;
					
				hit.gameObject.rigidbody.isKinematic = false;
				// A radius of 0 applies the full strength whatever the distance. The player is
				// made non-kinematic first because kinematic bodies ignore forces.
				hit.rigidbody.AddExplosionForce ( strength, explosionPos, 0, 0.5f, ForceMode.Impulse );
				
				if( cameraShake ) cameraShake.LookAtMe( this.gameObject.transform , 0.1f , 1 );
			}
			else if (hit.gameObject.CompareTag("BilaNivel") )
				gameController.onLose();
			else if( hit.gameObject.CompareTag("BombaMagnetica") )
				hit.rigidbody.AddExplosionForce(forceMultiplier / (20 * distance) , explosionPos, damageRadius , 1, ForceMode.Impulse );
			else
				hit.rigidbody.AddExplosionForce ( forceMultiplier / distance , explosionPos, damageRadius , 1, ForceMode.Impulse );
		}
		
		// The bomb stays hidden for one second before being destroyed.
		yield return new WaitForSeconds( 1f );
		
		Destroy( this.gameObject );
	}
}
