/*
 * Acts as an earthquake trigger. When the Player-tagged object enters, it plays a sound and shakes
 * the camera. It then pushes every non-trigger rigidbody within damageRadius in three pulses of
 * falling strength, 0.1 seconds apart.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutremur : MonoBehaviour {
	public AudioSource myAudioSource;
    public AudioClip soundApply;
    public float damageRadius = 30;
    public float forceMultiplier = 1;
    public camFollow cameraShake;

    public virtual void Start () {
		if(!cameraShake) cameraShake = Camera.main.GetComponent<camFollow>();
	}
	
    public virtual void DoShock (float power) {
	    var explosionPos = transform.position;
	    var cols = Physics.OverlapSphere(explosionPos, damageRadius);
	    foreach (Collider col in cols) {
	        if (!col) continue; //object was deleted somewhere else
	        if (col.isTrigger) continue;  //is this a trigger?
	        if (col.gameObject == gameObject) continue;
            // The force falls off with distance out to damageRadius, and the upward modifier 5
            // lifts the push.
            if(col.rigidbody) col.rigidbody.AddExplosionForce(power, explosionPos, damageRadius, 5);
	    }
	}
	
    public virtual IEnumerator Apply() {
        myAudioSource.PlayOneShot(soundApply);
        cameraShake.CameraShake(2, 1, 3);
	    // With forceMultiplier 1 the three pulses have power 1, 0.5 and 0.25.
	    DoShock(forceMultiplier);
        yield return new WaitForSeconds(0.1f);
	    DoShock(forceMultiplier / 2);
        yield return new WaitForSeconds(0.1f);
	    DoShock(forceMultiplier / 4);
    }
    public virtual void Update () {
    }

    public virtual void OnTriggerEnter(Collider collisionInfo) {
        // Each entry starts a new sequence, so entering again during one makes them overlap.
        if (collisionInfo.gameObject.CompareTag("Player")) StartCoroutine(Apply());
    }

}
