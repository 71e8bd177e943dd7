/*
 * An XP ball. Touching the player plays a sound and particles and shows its XP reward once.
 * Falling onto a lose plane removes it without a reward. Either way physics and the collider are
 * disabled, and Update hides the renderer and uses alpha as a countdown before destroying the
 * object.
 */
using UnityEngine;

[System.Serializable]
public class bilaNeagra : MonoBehaviour
{
	public AudioClip soundTaken;
	 
	public int xpAmmount=30;
	
	public Color textOutlineColor=Color.white;
	
	private ParticleSystem explEmitter ;
	private AudioSource myAudioSource ;
			
	private float alpha=1;
	private bool isDieing;
	
	private Material mat;		
	
	private bool xpGiven =false ;
	
	private hud theHud;
	
	Transform playerTransf ;
		
	// Use this for initialization
	void Start ()
	{
		explEmitter = transform.Find("particles").GetComponent<ParticleSystem> ()  ;
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
		
		playerTransf = GameObject.FindWithTag("Player").transform ;
		
		mat = renderer.material;
		// Here alpha only times the removal; the material is never updated.
		alpha = mat.GetFloat("_Fadein");
		
		myAudioSource = gameObject.GetComponent<AudioSource>();
	}

	void OnHitLosePlane()
	{
		rigidbody.isKinematic = true;
		collider.enabled = false;
		isDieing = true;
				
		if( explEmitter ) explEmitter.Play();
		
		// Marking XP as given makes any later player contact award nothing.
		xpGiven = true;
	}
		
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			rigidbody.isKinematic = true;
			collider.enabled = false;
			
			myAudioSource.pitch = Random.Range( 0.7f , 0.8f ) ;
			myAudioSource.PlayOneShot( soundTaken , 1 ) ;
			isDieing = true;
				
			if( explEmitter ) explEmitter.Play();
			
			if( ! xpGiven )
			{
				xpGiven=true;
				
				// Zero or negative amounts are shown without a plus sign, so -10 reads "-10 XP".
				if( xpAmmount > 0 ) theHud.showReward("+" + xpAmmount + " XP" , transform.position, hud.RewardType.XP, xpAmmount , textOutlineColor );
				else theHud.showReward( xpAmmount + " XP" , transform.position, hud.RewardType.XP, xpAmmount , textOutlineColor );
			}
		}
	}
	
	public	void	DestroyMe()
	{
		Destroy( this.gameObject );
	}
	
	void Update ()
	{
		if( isDieing)
		{
			// From a _Fadein of 1, removal comes about 0.5 s later.
			alpha -= 2* Time.deltaTime ;
			
			renderer.enabled = false;
			
			if( alpha < 0 )
			{
				alpha = 0;
				DestroyMe();
			}
		}
	}
}
