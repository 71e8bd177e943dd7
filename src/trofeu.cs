/*
 * A trophy collectible. On Player contact it plays its sound, calls the motor's OnTurbo, stores a
 * flag under the object name, reports the pickup, and then removes itself. Start destroys it at
 * once when that flag is already set.
 */
using UnityEngine;

[System.Serializable]
public class trofeu   : MonoBehaviour
{
	public  motorCircularSimplu motor ;
	private AudioSource myAudioSource ;
	private float alpha  = 1;
	private bool isDieing ;
	private bool  isActive  = true;
	
	// Use this for initialization
	public   virtual  void Start ()
	{
		myAudioSource = gameObject.GetComponent<AudioSource>();
		if ( fs.GetInt(  name  , 0 ) != 0 ) Destroy ( gameObject );
	}

	public   virtual  void OnTriggerEnter ( Collider other )
	{
		if ( other.gameObject.CompareTag("Player") && !isDieing )
		{
			myAudioSource.Play();
			// This flag blocks repeat pickups while the trophy fades out.
			isDieing = true;
			motor.OnTurbo();
			fs.SetInt( name, 1 );
			achieve.onTrophyPickup(name);
		}
	}
	
	// Update is called once per frame
	public   virtual  void Update ()
	{
		if (  isDieing ) 
		{
			alpha -= Time.deltaTime;
			// alpha starts at 1 and drops by the frame time, so destruction comes about one second
			// after pickup.
			if ( alpha < 0 ) Destroy ( gameObject );
		}
	}
}
