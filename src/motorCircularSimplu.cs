/*
 * Spins the object about Axa at a speed that eases toward a target, and keeps an optional
 * AudioSource in step with the motor. Start registers SoundManagerHook with the SoundMgr on the
 * Player-tagged object and sets the target to Viteza. OnTurbo and OnSlowDown switch the target
 * between Viteza*Turbo and Viteza, and Update eases theSpeed toward it before rotating.
 */
using System;
using UnityEngine;
[System.Serializable]
public class motorCircularSimplu : MonoBehaviour
{
	
	
	public Vector3 Axa = Vector3.up;
	public float Viteza = 100;    //grade pe secunda
	public float Turbo = 3.5f; //cu cat se inmulteste
	public  bool startOnAwake = true;
	public  bool rotateRelativeToSelf = true;
	public float accelerate = 150;
	private float targetSpeed;
	/// <summary>
	/// Eases towards targetSpeed each frame and stops on it, however small or uneven the step.
	/// </summary>
	private float theSpeed;
	private AudioSource audios;
	private bool bStarted =false;
	
	public virtual void doStart()
	{
		bStarted = true;
		if(audios) audios.Play();
		
	}
	public virtual void doStop()
	{
		bStarted = false;
		if(audios) audios.Stop();
	}
	
	public virtual void OnTrigger()
	{
		bStarted = true;
		if(audios) if(!audios.isPlaying) audios.Play();
		
	}
	
	public virtual void  OnTurbo()
	{
		// When the motor is stopped, the first turbo call only starts it at normal speed, and a
		// second call raises the target.
		if(bStarted==false) {bStarted = true;
		if(audios) if(!audios.isPlaying) audios.Play();}
		else
		{
			targetSpeed = Viteza*Turbo;
			if(audios)
			audios.pitch = 1.5f;
		}
	}
	
	public virtual void OnSlowDown()
	{
		if(bStarted)
		{
			targetSpeed = Viteza;
			if(audios) 
		 		audios.pitch = 1.0f;
		}
	}
	
		
	public virtual void SoundManagerHook(object obj)
	{
		string instr = (string) obj; // String in care s-a comunicat mesajul
		if(instr == "PAUSE")
		 		{ 
		 		 if(audios) 
		 		audios.Pause(); 
		 		} else 	
		if(instr == "STOP")  	
		{ 
		if(audios)
		  		audios.Stop(); 
		}else
		if(instr == "PLAY")	
		{ 
		 		 if(audios)
		 		 if(bStarted) 
		  		audios.Play(); 
		}
		
		
	}	
		

	public virtual void  Start()
	{
		audios = gameObject.GetComponent<AudioSource>();
		GameObject.FindWithTag("Player").GetComponent<SoundMgr>().RegisterListener(this.gameObject, "SoundManagerHook", 0f, this);
		 if(startOnAwake == true){ bStarted = true;
		  		if(audios) 
		  			if(!audios.isPlaying) audios.Play();
		 }
		 targetSpeed = Viteza;
	}
	
	public virtual void  Update()
	{
	  if(!bStarted) return;
	  
	  // Speeds up at accelerate degrees per second per second and slows at twice that rate; with
	  // accelerate 150, going from 0 to Viteza 100 takes about 0.67 s, and dropping from turbo 350
	  // back to 100 takes about 0.83 s.
	  if(theSpeed > targetSpeed+0.01f)
		{ theSpeed = Mathf.Max(theSpeed - 2*Time.deltaTime*accelerate, targetSpeed);
		}else
	  if(theSpeed < targetSpeed-0.01f)
		{ theSpeed = Mathf.Min(theSpeed + Time.deltaTime*accelerate, targetSpeed);
		}
		
		  
	  if(rotateRelativeToSelf) transform.Rotate(Axa*(theSpeed)*Time.deltaTime); else
	  transform.Rotate(Axa*(theSpeed)*Time.deltaTime,Space.World);
	}
	
	public virtual void  Main()
	{
	}
}
