/*
 * Emits an EMP pulse. Apply plays a sound, sends doEMPShock to the object of each collider within
 * a radius that grows with the EMP level, skipping itself and the player, and spawns an explosion
 * effect slightly above.
 */
using UnityEngine;

[System.Serializable] 
public class campEMP : MonoBehaviour {

	public AudioSource myAudioSource;
	public AudioClip soundApply;

	public GameObject intentionalExplosion;

	private camFollow cameraShake;
	
	public float damageRadius = 0.5f;
	public float forceMultiplier = 10;

	// Use this for initialization
	public void Start () {
		cameraShake = Camera.main.GetComponent<camFollow>();
	}

	public void DoShock() {
		// Radius scales with level plus one: level 2 gives 0.5*3 = 1.5 units.
		float myDamageRadius = damageRadius * (inventory.getNivelEMP() + 1);
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPos, myDamageRadius);
		foreach (Collider col in colliders) {
			if(!col)
				continue;
			
			if(col.gameObject == gameObject) // this is our m8!
				continue;

			if(col.gameObject.CompareTag("Player"))
				continue;

			// An object with several colliders in range gets the message once per collider;
			// objects without a handler are skipped silently.
			col.gameObject.SendMessage("doEMPShock", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Apply() {
		myAudioSource.PlayOneShot(soundApply);
		DoShock();
		Spawner.Spawn(intentionalExplosion, transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
	}
}
