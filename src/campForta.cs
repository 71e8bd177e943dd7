/*
 * Pushes nearby non-trigger rigidbodies, except the player's, with an explosion force whose power
 * and radius grow with the Forta level, then plays a layered explosion effect. Apply is a
 * coroutine, so it runs only when started with StartCoroutine. It shocks first, then after 0.1 s
 * releases its own rigidbody and shakes the main camera through camFollow.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class campForta : MonoBehaviour {
	public AudioSource myAudioSource;
	public AudioClip soundApply;

	public GameObject intentionalExplosion;

	private camFollow cameraShake;
	
	public float damageRadius = 3;
	public float forceMultiplier = 10;

	// Use this for initialization
	public void Start () {
		cameraShake = Camera.main.GetComponent<camFollow>();
	}
	
	public void DoShock(float power) {
		// With level 2 the radius is 3*3 = 9, and Apply passes a force of 10*3 = 30.
		float myDamageRadius = damageRadius * (inventory.getNivelForta() + 1);
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPos, myDamageRadius);
		foreach (Collider col in colliders) {
			if(!col)
				continue;
			
			if(col.isTrigger)
				continue;
			if(col.gameObject == gameObject) // this is our m8!
				continue;

			if(col.rigidbody) {
				// The blast sits at the original x and z but half a unit below each body's own
				// height.
				explosionPos.y = col.transform.position.y - 0.5f;
				
				if(!col.gameObject.CompareTag("Player"))
					col.rigidbody.AddExplosionForce(power, explosionPos, myDamageRadius, -5, ForceMode.Impulse);
			}
		}
	}
	
	public IEnumerator Apply() {
		
		int nivForta = inventory.getNivelForta();
		myAudioSource.PlayOneShot(soundApply);
		DoShock(forceMultiplier*(nivForta + 1));
		Spawner.Spawn(intentionalExplosion, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.1f);
		rigidbody.isKinematic = false;
		// Amplitude is 0.2 per level, so level 0 shakes with zero amplitude.
		cameraShake.CameraShake(20, 0.2f*nivForta, 1.6f);

		Spawner.Spawn(intentionalExplosion, transform.position, Quaternion.identity);
		// Each level above 1 adds one more explosion 0.2 s later, giving five in all at level 4 or
		// higher.
		if(nivForta > 1) {
			yield return new WaitForSeconds(0.2f);
			Spawner.Spawn(intentionalExplosion, transform.position, Quaternion.identity);
			if(nivForta > 2) {
				yield return new WaitForSeconds(0.2f);
				Spawner.Spawn(intentionalExplosion, transform.position, Quaternion.identity);
				if(nivForta > 3) {
					yield return new WaitForSeconds(0.2f);
					Spawner.Spawn(intentionalExplosion, transform.position, Quaternion.identity);
				}
			}
		}
		
	}
	public void Update () {
	}

	void OnWillRenderObject () {
	}
}
