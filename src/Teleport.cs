/*
 * A teleporter trigger that hides the player, waits a second, moves it to newPosition and shows it
 * again. OnTriggerEnter runs as a coroutine, so the player stays kinematic and hidden through the
 * wait while the spawned effect plays. A pad whose target equals its own position is disabled in
 * Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class Teleport : MonoBehaviour {
	public Transform  newPosition = null;
	public GameObject  effect = null;
	
	public SignalSender  enterSignals = null;
	
	private bool  isDisabled = false;
	private invizibilitate  inv;
	private GameController gameController;
	
	public virtual IEnumerator  OnTriggerEnter ( Collider collisionInfo  )	{
		if(isDisabled)
			yield break;
		
		
		if(collisionInfo.gameObject.CompareTag("Player"))
		{
			GameObject player2teleport = collisionInfo.gameObject;
			// Kinematic holds the ball still during the delay.
			player2teleport.rigidbody.isKinematic = true;
			
			//lanseaza particule
			Spawner.Spawn(effect,transform.position, Quaternion.identity); 			
			
			gameController.ShowThePlayer(false);
			
			yield return new WaitForSeconds(1);
			// Signals go out after the delay, just before the move.
			enterSignals.SendSignals(this);
			player2teleport.transform.position = newPosition.position;
			player2teleport.rigidbody.isKinematic = true;
			
			gameController.ShowThePlayer(true);
			// Sets the player material's _Fadein shader property to 1.
			player2teleport.renderer.material.SetFloat("_Fadein",1);
			player2teleport.rigidbody.isKinematic = false;
			
			// Invisibility state is recomputed after the player reappears.
			inv.UpdateInvisibility();
		}
	}
	
	public virtual void  Start ( )	{
		// Uses Unity's approximate Vector3 equality; a target on the pad itself disables it.
		isDisabled = newPosition.position == transform.position;
			
		inv = GameObject.FindWithTag("Player").transform.GetComponent<invizibilitate>();
		gameController = GameObject.FindWithTag("Player").transform.GetComponent<GameController>();
	}
	
	
	public virtual void  Main ( )	{}
}
