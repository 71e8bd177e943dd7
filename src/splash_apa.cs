/*
 * Handles bodies that fall into water. Start finds the particle child, the AudioSource and the
 * controller on the object tagged Player, and registers SoundManagerHook so that sound-manager
 * messages switch the splash sound on or off. On each trigger entry, a body with a rigidbody
 * splashes if it moves fast enough vertically. If it is the Player, the player is respawned after
 * respawnDelay. If its name is "bilaNivel", the win coroutine starts.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class splash_apa   : MonoBehaviour
{
	public   virtual  void SoundManagerHook ( object obj )
	{
		string aObj = ( obj as string);
		// Only string messages count. Any other object becomes null, and bAudio stays unchanged
		// while no AudioSource was found.
		if ( aObj ==  "PAUSE" && myAudioSource ) bAudio = false;
		else if ( aObj ==  "STOP" && myAudioSource ) bAudio = false;
		else if ( aObj ==  "PLAY" && myAudioSource ) bAudio = true;
	}
	
	public  AudioClip soundSplash ;
	public  float splashVelocityYThresh  = 2;
	public  float respawnDelay  = 1;
	
	private bool isRespawnInProgress ;
	private AudioSource myAudioSource ;
	private ParticleSystem explEmitter ;
	private GameController gameController ;
	private bool  bAudio  = true ;
	public   virtual  void Start ()
	{
		explEmitter = transform.Find("particles").GetComponent<ParticleSystem>();
		myAudioSource = gameObject.GetComponent<AudioSource>();
		gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(gameObject,  "SoundManagerHook" , 0,  this );
	}

	public   virtual  IEnumerator OnTriggerEnter ( Collider collision )
	{
		bool doSplash  = true;
		// A collider with no attached rigidbody ends the coroutine here, so it never splashes,
		// respawns or wins.
		if ( collision.attachedRigidbody )
		{
			// Only vertical speed counts, in either direction. With the default threshold of 2, a
			// y velocity of -3 splashes, but -1.5 does not, however fast the body moves sideways.
			if ( ! (Mathf.Abs(collision.attachedRigidbody.velocity.y) >= splashVelocityYThresh) ) doSplash = false;
		}
		else { yield break; }
		
		bool bPlayer  = collision.gameObject.CompareTag("Player");
		bool bBilaNivel  = collision.gameObject.name ==  "bilaNivel" ;
		if ( doSplash )
		{
			if ( bAudio ) myAudioSource.PlayOneShot(soundSplash, 1);
			if ( explEmitter )
			{
				explEmitter.transform.position = collision.transform.position;
				explEmitter.Play();
			}
		}
		
		if ( bPlayer && ! isRespawnInProgress )
		{
			// The flag stays set for the whole wait, so Player entries during the delay skip this
			// block and start no second respawn.
			isRespawnInProgress = true;
			yield return new WaitForSeconds(respawnDelay);
			StartCoroutine( gameController.DoRespawnWater( true ) );
			isRespawnInProgress = false;
		}
		
		// This runs whether or not the body splashed.
		if ( bBilaNivel ) StartCoroutine( gameController.  onWin () );
	}
}
