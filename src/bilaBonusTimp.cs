/*
 * A time-bonus pickup. The first player collision shows a "+N s" reward of type TIME through the
 * hud, plays a sound and particles, disables physics and removes the payload child. Update then
 * fades the material's _Fadein and destroys the object once it passes zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bilaBonusTimp : MonoBehaviour
{
	public AudioClip soundTaken;
	 
	public int bonusQuantity=5;
	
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
		explEmitter = transform.Find("particles").GetComponent<ParticleSystem> ()  ;
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
		payload = transform.Find("payload");
		
		mat = renderer.material;
		// The fade starts from the material's own _Fadein, not from the field's initial 1.
		alpha = mat.GetFloat("_Fadein");
		
		myAudioSource = gameObject.GetComponent<AudioSource>();
	}
	
	void OnCollisionEnter(Collision collision)
	{		
		// isDieing and the disabled collider keep the reward from being granted twice.
		if (collision.gameObject.CompareTag("Player") && !isDieing)
		{
			theHud.showReward("+" + bonusQuantity + " s" , transform.position, hud.RewardType.TIME, bonusQuantity , textOutlineColor );
			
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
			// At 5 per second a starting value of 1 reaches zero in about 0.2 s. DestroyMe then
			// removes the object 0.5 s later.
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
