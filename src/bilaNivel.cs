/*
 * A level ball that leaves play in one of two ways. OnBallInWater grants its XP reward once, stops
 * its AudioSource for a transform sound, plays particles, drops the payload and starts a fade that
 * ends in destruction five seconds later. Explode pushes nearby rigidbodies other than the player
 * and "Buton"-tagged ones, spawns an explosion prefab, hides the ball and destroys it after one
 * second. SoundManagerHook, registered with the player's SoundMgr in Start, pauses, stops or
 * resumes the AudioSource.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bilaNivel : MonoBehaviour
{
	public AudioClip soundTransform;
	 
	public int 		xpAmmount=30;
	
	private	ParticleSystem			explEmitter; 
	public	GameObject				intentionalExplosion;
	/// <summary>
	/// The impulse strength Explode gives each body it pushes.
	/// </summary>
	public	float					fortaExpl;
	
	public Color					textOutlineColor=Color.white;
	
	private AudioSource myAudioSource ;
			
	private float alpha=1;
	private bool isDieing;
	
	private Material mat;		
	
	private bool xpGiven =false ;
		
	private hud theHud;
	private Transform payload;
	
	private GameController gameController;
	
	void SoundManagerHook( object obj )
	{
		// Messages other than these three are ignored.
		string msg = (string) obj;
		if( msg == "PAUSE" )
		{
			myAudioSource.Pause();
		}
		else if( msg == "STOP" )
		{
			myAudioSource.Stop();
		}
		else if( msg == "PLAY" )
		{
			myAudioSource.Play();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		explEmitter = transform.Find("particles").GetComponent<ParticleSystem> ()  ;
		payload = transform.Find("payload");
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
		gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
		
		mat = renderer.material;
		alpha = mat.GetFloat("_Fadein");
		
		myAudioSource = gameObject.GetComponent<AudioSource>();
		
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener( this.gameObject, "SoundManagerHook", 0.0f, this);
	}
	
	public void OnBallInWater()
	{
		// The isDieing check makes repeated calls do nothing.
		if( !isDieing)
		{
			if( ! xpGiven )
			{
				xpGiven=true;
				theHud.showReward("+" + xpAmmount + " XP" , transform.position, hud.RewardType.XP, xpAmmount , textOutlineColor );
			}
			
			rigidbody.isKinematic = true;
			collider.enabled = false;
					
			// Stopping the AudioSource first silences whatever it was playing before the one-shot
			// starts.
			myAudioSource.Stop();
			myAudioSource.pitch = Random.Range( 0.7f , 0.8f ) ;
			myAudioSource.PlayOneShot( soundTransform , 1 ) ;
		
			isDieing = true;
			
			if( explEmitter ) explEmitter.Play();
			
			if( payload ) Destroy( payload.gameObject );
		}
	}
	
	public	IEnumerator	DestroyMe()
	{
		yield return new WaitForSeconds(5);
		
		Destroy( this.gameObject );
	}
	
	public	IEnumerator	Explode()
	{
		// The radius is fixed at 3 units, and pushed bodies get less of fortaExpl the farther they
		// are within it.
		float damageRadius = 3f;
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere( explosionPos, damageRadius);
		foreach (Collider hit in colliders)
		{
			  if(!hit) continue;
			  if(hit.isTrigger)  continue;
			  if(hit.gameObject == gameObject)  continue;
			  if (!hit.rigidbody)  continue;
			  if (hit.gameObject.CompareTag("Player"))  continue;
			  if (hit.gameObject.CompareTag("Buton"))  continue;
			  
			  // An upward modifier of 5 puts the push's centre below the ball, which lifts the
			  // bodies it hits.
			  hit.rigidbody.AddExplosionForce( fortaExpl, explosionPos, damageRadius, 5f,  ForceMode.Impulse );
		}
		
		Spawner.Spawn(intentionalExplosion , transform.position, Quaternion.identity);
		
		gameObject.renderer.enabled = false;
		
		if( explEmitter ) explEmitter.Play();
		
		if( payload ) Destroy( payload.gameObject );
		
		yield return new WaitForSeconds( 1 );
		
		Destroy( gameObject );
	}
	
	void Update ()
	{
		// alpha is set to -1 when the fade ends, so DestroyMe is started only once.
		if( isDieing  && alpha != -1)
		{
			// At 2 per second a starting value of 1 reaches zero in about 0.5 s, and the object
			// then lives 5 s more.
			alpha -= 2* Time.deltaTime ;
			
			mat.SetFloat("_Fadein",alpha) ;
			
			if( alpha < 0 )
			{
				mat.SetFloat("_Fadein",0f) ;
				alpha = -1;
				StartCoroutine( DestroyMe() );
			}
		}
	}
}
