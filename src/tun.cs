/*
 * A turret that fires while the Player is inside its trigger and the controller reports the player
 * as not invisible. Each shot spawns ammo at relativePos from the turret, pushes it by forta, and
 * destroys it after fAmmoLifetime seconds. SoundManagerHook sets bPlayAudio, which gates the
 * optional explosion effect. onLockCamera and onUnlockCamera forward camera locking to the
 * controller.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class tun   : MonoBehaviour
{
	public float freqency  = 1;
	public  Vector3 forta = Vector3.zero;	
	public  bool relToSelf ;
	public  AudioClip sfxFire ;
	public  GameObject ammo ;
	public  GameObject explosion ;
	public  Vector3 relativePos ;
	public  float fAmmoLifetime = 2;
	public  Transform tLockObject ;
	
	private AudioSource audios ;
	/// <summary>
	/// Starting below zero makes the first shot fire on the first frame the player is in range.
	/// </summary>
	private float counterShoot  = -1;
	private bool bIsShooting ;
	
	private GameController gameController ;
	
	private bool  bPlayAudio  = true ;
	public   virtual  void SoundManagerHook ( object obj )
	{
		string aObj = ( obj as string);
		if ( aObj == "PAUSE") bPlayAudio = false;
		else if ( aObj == "STOP")      bPlayAudio = false;
		else if ( aObj == "PLAY")      bPlayAudio = true;
	}
	
	// Use this for initialization
	public   virtual  void Start ()
	{
		audios  = gameObject.GetComponent<AudioSource>();
		gameController  = GameObject.FindWithTag("Player").GetComponent<GameController>();
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(gameObject,"SoundManagerHook" ,0, this);
	}
	
	
	public   virtual  void onLockCamera ()
	{
		gameController.  LockCameraOnTransform ( tLockObject );
	}
	
	public   virtual  void onUnlockCamera ()
	{
		gameController.  UnLockCameraOnTransform (  );
	}
	
	public   virtual  void OnTriggerEnter ( Collider other )
	{
		if ( other.gameObject.CompareTag("Player") )
		{
			bIsShooting = true;
		}
	}
	
	public   virtual  void OnTriggerExit ( Collider other ) 
	{
		if ( other.gameObject.CompareTag("Player") )
		{
			bIsShooting = false;
		}
	}
	
	
	public   virtual  IEnumerator Shoot ()
	{
			GameObject spawned  = Spawner.Spawn ( ammo , transform.position + relativePos , Quaternion.identity );
		// The explosion is spawned only while audio is enabled, so pausing sound also suppresses
		// this effect.
		if ( explosion && bPlayAudio)
		{
			Spawner.Spawn ( explosion , transform.position + relativePos , Quaternion.identity );
		}
			// The force is applied once at spawn. With ForceMode.Acceleration it changes velocity
			// by forta times the physics step, so forta (0,0,500) with a 0.02 s step adds 10
			// units/s.
			if ( relToSelf )
				spawned.rigidbody.AddForce( transform.TransformDirection(forta) , ForceMode.Acceleration );
			else
				spawned.rigidbody.AddForce( forta , ForceMode.Acceleration );
			
			// Each round is tracked by its own coroutine, so several rounds can be alive at once.
			yield return new WaitForSeconds(fAmmoLifetime);
			DestroyObject(spawned);	
	}
	
	// Update is called once per frame
	public   virtual  void Update ()
	{
		// The countdown only runs while the firing conditions hold, so leaving range keeps the
		// remaining wait for the next entry.
		if ( bIsShooting && !gameController.isPlayerInvisible() )
		if ( counterShoot < 0 )
		{
			StartCoroutine (  Shoot (  ) );
			// The interval is 1/(0.1+freqency): freqency 1 gives about 0.91 s between shots, and 0
			// gives 10 s.
			counterShoot = 1/ ( 0.1f + freqency );
		}
		else counterShoot -= Time.deltaTime;
	}
}
