/*
 * An extra-life pickup. The first player collision shows a "+1 LIFE" reward of type LIFE, plays a
 * sound and particles, disables physics and drops the payload child. Update then fades the
 * material's _Fadein and destroys the object half a second after it passes zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bilaBonusViata : MonoBehaviour
{
	public AudioClip soundTaken;
		
	public Color textOutlineColor=Color.white;
	
	private ParticleSystem explEmitter ;
	private AudioSource myAudioSource ;
			
	private float alpha=1;
	private bool isDieing;
	
	private Material mat;		
	private hud theHud;
	
	private Transform payload;
		
	// Use this for initialization
	void Start ()
	{
		if( gConst.getInt("I_LIFE_FEATURE") == 0 )
		{
			// Deactivation returns before any field is set. An inactive object gets no Update or
			// collision calls, so those fields are never read.
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		explEmitter = transform.Find("particles").GetComponent<ParticleSystem> ()  ;
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
		payload = transform.Find("payload");
		
		mat = renderer.material;
		alpha = mat.GetFloat("_Fadein");
		
		myAudioSource = gameObject.GetComponent<AudioSource>();
	}
	
	void OnCollisionEnter(Collision collision)
	{		
		// isDieing and the disabled collider keep the life from being granted twice.
		if (collision.gameObject.CompareTag("Player") && !isDieing)
		{
			theHud.showReward("+1 LIFE" , transform.position, hud.RewardType.LIFE, 1 , textOutlineColor );
			
			rigidbody.isKinematic = true;
			collider.enabled = false;
					
			myAudioSource.pitch = Random.Range( 0.7f , 0.8f ) ;
			myAudioSource.PlayOneShot( soundTaken , 1 ) ;
	
			isDieing = true;
			
			if( explEmitter ) explEmitter.Play();
			
			if( payload ) Destroy( payload.gameObject );
		}
	}
	
	public	IEnumerator	DestroyMe()
	{
		yield return new WaitForSeconds(0.5f);
		
		Destroy( this.gameObject );
	}
	
	void Update ()
	{
		if( isDieing )
		{
			// At 5 per second a starting _Fadein of 1 is gone in about 0.2 s.
			alpha -= 5 * Time.deltaTime ;
			mat.SetFloat("_Fadein",alpha) ;
			
			if( alpha < 0 )
			{
				alpha = 0;
				StartCoroutine( DestroyMe() );
			}
		}
	}
}
