/*
 * Moves the object back and forth between its start position and a destination offset by
 * deltaDestinatie, and waits TimpStationare seconds at each end. Start fixes both end points and
 * registers SoundManagerHook with the Player's SoundMgr. Update steps toward the current end point
 * at Viteza units per second and flips direction on arrival. OnTrigger and OnStart enable the
 * motion, OnStop halts it, and OneShot stops it after one round trip.
 */
using System;
using UnityEngine;
[System.Serializable]
public class motorLiniar : MonoBehaviour
{
	public AudioClip sfxDestination;
	
	public  Vector3 deltaDestinatie = Vector3.zero;
	public float Viteza = 3.0f; 
	public float TimpStationare = 3;
	public  bool startOnAwake = true;
	public  bool OneShot =false;
	private Vector3 Destinatie;
	private Vector3 posStart = Vector3.zero;
	private bool bGoTowardsDest = true;
	private float timpPlecare;
	public  bool translateRelToSelf = true;
	public float fEroare = 0.005f;
	private bool bStarted =false;
	private AudioSource audios;
	private bool bAudio = true;
	
	public virtual void OnTrigger()
	{
		bStarted = true;
	}
	
	public virtual void  OnStart()
	{
		bStarted = true;
	}
	
	public virtual void OnStop()
	{
		bStarted= false;
	}
	
		
	public virtual void SoundManagerHook(object obj)
	{
		string instr = (string) obj; // String in care s-a comunicat mesajul
		if(instr == "PAUSE")
		 		{ 
			 		 if(audios) { 
		 		audios.Pause(); bAudio = false;
		 		} } else 	
		if(instr == "STOP")  	
		{ 
		if(audios) { 
		  		audios.Stop(); bAudio = false; }
		}else
		if(instr == "PLAY")	
		{ 
		 		 // PAUSE and STOP silence the arrival clip through bAudio, and PLAY only
		 		 // re-enables it.
		 		 if(audios) { 
		   bAudio = true;}
		}
		
		
	}	
		

	public virtual void  Start()
	{
		posStart = transform.position;
		if(translateRelToSelf)
		{
		 // Each component is subtracted along the object's own axes, so a positive offset moves
		 // opposite to forward, up and right.
		 Destinatie = posStart ;
		 Destinatie -= deltaDestinatie.z *transform.forward;
		 Destinatie -= deltaDestinatie.y *transform.up;
		 Destinatie -= deltaDestinatie.x *transform.right;
		 Debug.Log ( this.gameObject.name   + "    AAA   " + Destinatie.ToString());
		 
		}
		else
		Destinatie = deltaDestinatie + posStart;
		if(startOnAwake) bStarted = true;
			
		audios = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(this.gameObject, "SoundManagerHook", 0f, this);
			
	}
	
	public virtual void  Update()
	{
		if(!bStarted) return;
		Vector3 deltaPos = new Vector3() ;
		if(bGoTowardsDest)
		{
			// In local mode the remaining distance is converted to local space, because Translate
			// without a Space argument moves along local axes.
			if(translateRelToSelf)
			 deltaPos = transform.InverseTransformDirection(Destinatie - transform.position);
			else
			deltaPos = Destinatie - transform.position ;
			// fEroare is compared with the squared distance, so the default 0.005 counts as
			// arrival within about 0.07 units.
			if(deltaPos.sqrMagnitude < fEroare)
			{
				timpPlecare = Time.time + TimpStationare ;
				bGoTowardsDest = false;
				if(bAudio)
				if(audios) 
		 		audios.PlayOneShot(sfxDestination);
			}else
			if(timpPlecare < Time.time)
			{
		 	   deltaPos.Normalize();
			   if(translateRelToSelf)
		       transform.Translate(deltaPos*Viteza*Time.deltaTime);
		       else
		       transform.Translate(deltaPos*Viteza*Time.deltaTime, Space.World);
			}
			
			
		}else
		{
			if(translateRelToSelf)
			 deltaPos = transform.InverseTransformDirection(posStart - transform.position);
			else
			deltaPos = posStart - transform.position;
			if(deltaPos.sqrMagnitude < fEroare)
			{	transform.position = posStart;
				
				timpPlecare = Time.time + TimpStationare ;
				bGoTowardsDest = true;
				if(bAudio)
				if(audios) 
		 		audios.PlayOneShot(sfxDestination);
		 		
				if(OneShot== true) bStarted = false;
			}else
			if(timpPlecare < Time.time)
			{
		 	   deltaPos.Normalize();
		 	   
			   if(translateRelToSelf)
		       transform.Translate(deltaPos*Viteza*Time.deltaTime);
		       else
		       transform.Translate(deltaPos*Viteza*Time.deltaTime, Space.World);
			  
			}
			
			
		}
	}
	
	public virtual void  Main()
	{
	}
}
