using UnityEngine;
using System.Collections;
[System.Serializable]
public class sticla   : MonoBehaviour
{
	public  GameObject intentionalExplosion ;
	public  float  duritate  = 5;
	public  ParticleSystem explEmitter ;
	public  Color textOutlineColor ;
	
	private hud theHud;
	// Use this for initialization
	public   virtual  void Start ()
	{
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
	}

	public   virtual  IEnumerator OnCollisionEnter ( Collision collision )
	{
		// Only impacts faster than duritate break the bottle; slower hits leave it intact.
		if ( collision.relativeVelocity.magnitude > duritate )
		{
			Vector3 position  = collision.contacts[0].point;
			// Score rises with impact speed, for example a relative speed of 10 gives Ceil(2.5)+1
			// = 4 XP.
			int score  = (int)(Mathf.Ceil(collision.relativeVelocity.magnitude/4)+1);
			if ( collision.gameObject.CompareTag("Player") )
			{
				if ( ! theHud ) theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
				achieve.onGlassBroken();
				theHud.showReward("+"+score+" XP", position , hud.RewardType.XP, score , textOutlineColor);
			}
			Spawner.Spawn (intentionalExplosion,position,Quaternion.identity);
			if ( explEmitter )
			{
				explEmitter.transform.position = position;
				explEmitter.Play();
			}
			// Deactivating first hides the bottle and stops further collisions while the destroy
			// is delayed one second. The engine does the delayed destroy, since deactivating also
			// stops this coroutine.
			gameObject.SetActiveRecursively(false);
			Destroy(gameObject, 1f);
			yield break;
		}
	}
}
