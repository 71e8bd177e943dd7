/*
 * A collectible gold ball whose taken state persists through fs under the object name plus
 * "_taken". In Start, a ball already taken is switched off; otherwise it registers with
 * GameController as a valid gold ball. A player collision grants one GOLD reward, stores the flag
 * and starts a fade. Update switches the ball off through Activate once the fade passes zero.
 */
using UnityEngine;

[System.Serializable]
public class bilaGold : MonoBehaviour
{
	
	public AudioClip soundTaken;	
	public Color textOutlineColor=Color.white;
	
	private ParticleSystem explEmitter ;
	private AudioSource myAudioSource ;
			
	private float alpha=1;
	private bool isDieing;
	
	private Material mat;		
	
	// daca se dezactiveaza, atunci nu mai participa la solutie
	private bool isActive=true;
	
	private hud theHud;
		
	// Use this for initialization
	void Start ()
	{
		explEmitter = transform.Find("particles").GetComponent<ParticleSystem> ()  ;
		
		myAudioSource = gameObject.GetComponent<AudioSource>();
		
		mat = renderer.material;
		alpha = mat.GetFloat("_Fadein");
		
		// The key uses the object name, so balls sharing a name share one flag.
		if( fs.GetInt(this.name + "_taken", 0) != 0 ) Activate( false );
		else
		GameObject.FindWithTag("Player").GetComponent<GameController>().RegisterValidGoldBall();
		
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
	}
	
	void OnCollisionEnter(Collision collision)
	{		
		if( !isActive ) return;
		
		if (collision.gameObject.CompareTag("Player") && !isDieing)
		{				
			rigidbody.isKinematic = true;
			collider.enabled = false;
					
			myAudioSource.pitch = Random.Range( 0.7f , 0.8f ) ;
			myAudioSource.PlayOneShot( soundTaken , 1 ) ;
		
			isDieing = true;
			
			theHud.showReward("+1 GOLD" , transform.position, hud.RewardType.GOLD, 1 , textOutlineColor );
			// Storing the flag here means the next Start finds this ball taken and switches it
			// off.
			fs.SetInt( this.name + "_taken", 1);
									
			if( explEmitter ) explEmitter.Play();
		}
	}

	void Update ()
	{
		if( !isActive ) return;
		
		if( isDieing )
		{
			// At 2 per second a starting value of 1 fades out in about 0.5 s.
			alpha -= 2* Time.deltaTime ;
			
			mat.SetFloat("_Fadein",alpha) ;
			
			// Activate(false) clears isActive, which ends all further Update work.
			if( alpha < 0 ) Activate( false );
		}
	}
	
	public	void	Activate( bool bActive )
	{
		// Calls that don't change the state do nothing.
		if( bActive != isActive )
		{		
			isActive = bActive;
			
			if( isActive )
			{
				collider.enabled = true;
				renderer.enabled = true;
				alpha = 1;
				mat.SetFloat("_Fadein",alpha) ;
			}
			else
			{
				// While hidden and without a collider, the body is taken off kinematic, has its
				// velocities zeroed and is put to sleep.
				rigidbody.isKinematic = false;
				
				collider.enabled = false;
				renderer.enabled = false;
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				rigidbody.Sleep();
			}
		}
	}
}
