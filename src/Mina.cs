/*
 * A mine armed by its first collision with the player: it records the arming time, then blinks a
 * plane and ticks ever faster until timpArmare seconds pass, and then explodes. momentAmorsare
 * doubles as the armed flag, zero meaning idle, and Update drives the countdown from it. Explode
 * pushes nearby rigidbodies, with a weaker, upward-biased impulse and a camera shake for the
 * player, spawns an effect, hides pliciObj and destroys the mine one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class Mina : MonoBehaviour {
	public AudioSource  myAudioSource = null;
	public AudioClip  soundTrigger = null;
	public AudioClip  soundTic = null;
	
	public GameObject intentionalExplosion = null;
	public float  damageRadius = 3;
	public Transform  pliciObj = null;
	public float  forceMultiplier = 10;
	
	public GlowPlane  blinkPlane = null;
	public float  timpArmare = 4;
	public ParticleSystem  explEmitter = null;
	public camFollow  cameraShake = null;
	
	
	private float  blink;
	private float  lastBlinkTime;
	private float  momentAmorsare = 0;

	public virtual void  OnCollisionEnter ( Collision other  )	{
		// Only the first player contact arms the mine; later hits leave the timer untouched.
		if(momentAmorsare == 0)
		if(other.gameObject.CompareTag("Player"))
		{
			momentAmorsare = Time.time;
			myAudioSource.PlayOneShot(soundTrigger);
		}
	}
		
	public virtual void  Start ( )		{
		blinkPlane.renderer.enabled = false;
		
		// Falls back to the main camera's camFollow when none is set in the inspector.
		if(!cameraShake)
			cameraShake = Camera.main.GetComponent<camFollow>();
	}
	

	
	public virtual IEnumerator  Explode ( )		{
		Vector3 explosionPos = transform.position;
		
		Collider[] colliders = Physics.OverlapSphere (explosionPos, damageRadius);
		foreach (Collider hit in colliders) {
			// Destroyed colliders, triggers and the mine's own collider are skipped.
			if (!hit)
				continue;
			if (hit.isTrigger)
				continue;
				
			if (hit.gameObject == this.gameObject)
				continue;
			
			if (hit.rigidbody)
			{
				if(hit.gameObject.CompareTag("Player"))
				{
					// Turns off kinematic so the impulse can move the player.
					hit.gameObject.rigidbody.isKinematic = false;
					
					var dist = (hit.transform.position - explosionPos).sqrMagnitude;
					// strength comes from the squared distance: at 5 units 100/25 = 4, and at 2
					// units 25 clamps to 5. The shake passes strength/5, so 0.2 to 1.
					float strength = Mathf.Clamp(100 / dist, 1, 5);
					
					// The player gets forceMultiplier/100 with upwards modifier 5; any other body
					// gets the full forceMultiplier with -5.
					hit.rigidbody.AddExplosionForce(forceMultiplier / 100, explosionPos, damageRadius, 5.0f, ForceMode.Impulse);
					if(cameraShake)
						cameraShake.CameraShake(15, strength / 5, 1);
				}
				else
				{
					hit.rigidbody.AddExplosionForce(forceMultiplier, explosionPos, damageRadius, -5.0f, ForceMode.Impulse);
				}
			}
		}
		
		Spawner.Spawn(intentionalExplosion, transform.position, Quaternion.identity);
		
		if(explEmitter)
			explEmitter.Play();
		pliciObj.gameObject.SetActive(false);
		
		// The one-second wait lets the effect play before the mine is removed.
		yield return new WaitForSeconds(1);
		Destroy (this.gameObject);
	}
	
	public virtual void  Update ( )		{
		if(momentAmorsare == 0)
			return;
			
		
		// alpha is the elapsed fraction of the fuse: with timpArmare 4, two seconds after arming
		// alpha is 0.5.
		var alpha  = (Time.time - momentAmorsare) * 1f / timpArmare;
		if(alpha > 1)
		{
			//Explode the mina
			StartCoroutine(Explode());
			// Resetting to zero disarms, so the explosion starts once.
			momentAmorsare = 0;
		}
		
		// The blink interval shrinks from 1/2 s at arming to 1/30 s at the end; at alpha 0.5 the
		// lerp gives 16, about 0.0625 s.
		var minBlinkTime  = 1.0f / Mathf.Lerp(2, 30, alpha);
		if(Time.time > lastBlinkTime + minBlinkTime)
		{
			lastBlinkTime = Time.time;
			if(blinkPlane)
				blinkPlane.renderer.enabled = !blinkPlane.renderer.enabled;
				
			// A tick plays each time the plane turns on, so the tick rate follows the blink rate.
			if(blinkPlane.renderer.enabled)
				myAudioSource.PlayOneShot(soundTic);
		}
	}
	
	public virtual void  OnWillRenderObject ( )		{
		
	}
	
	public virtual void  Blink ( )		{
		blink = 1 - blink;
	}
	
	
	public virtual void  Main ( )	{}
}
