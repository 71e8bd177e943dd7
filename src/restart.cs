/*
 * Handles objects entering this trigger: after delay seconds the Player respawns through
 * GameController and the object named bilaNivel ends the level as lost; any other object gets
 * OnHitLosePlane at once.
 */
using UnityEngine;
using System.Collections;

public class restart : MonoBehaviour
{
	public float delay;
	private GameController gameController;
	
	void Start()
	{
		gameController=(GameObject.FindWithTag("Player").GetComponent<GameController>());
	}
	
	IEnumerator OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			yield return new WaitForSeconds(delay);
			
			gameController.DoRespawn();
		}
		else
		if(other.gameObject.name == "bilaNivel")
		{
			yield return new WaitForSeconds(delay);
			
			gameController.onLose();
		}
		else
		{
			other.gameObject.SendMessage("OnHitLosePlane",null,SendMessageOptions.DontRequireReceiver);
		}
	}
}
