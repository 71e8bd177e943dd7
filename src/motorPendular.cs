/*
 * Swings the object back and forth about Axa. Its speed eases toward a target set by OnTurbo and
 * OnSlowDown, and it has audio hooks and a SoundMgr registration. Each Update measures the current
 * angle as the euler angles projected onto AxaCalculUnghi, minus unghiReferinta, then rotates a
 * step. When the angle passes the limit, it reverses both Axa and the sign of maxAngle, so the
 * next check watches the opposite limit.
 */
using System;
using UnityEngine;

[System.Serializable]
public class motorPendular : MonoBehaviour
{
	public Vector3 Axa = Vector3.up;
	public float Viteza = 100;     //grade pe secunda
	public float maxAngle = 45; // limita de rotatie in dreapta/stanga
	public float Turbo = 3.5f; //cu cat se inmulteste
	public  bool startOnAwake = true;
	public  bool rotateRelativeToSelf = true;
	public float accelerate = 150;
	public float unghiReferinta;
	public Vector3 AxaCalculUnghi; // Axa dupa care se calculeaza deplasarea fata de pozitia initiala
	public float curAngle;
	private Vector3 AxaInitiala;
	private float targetSpeed;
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
	
	public virtual void  OnTrigger()
	{
		bStarted = true;
		
		if(audios) if(!audios.isPlaying) audios.Play();
	}
	
	public virtual void  OnTurbo()
	{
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
		 // AxaCalculUnghi is copied only here, so later changes to it do not affect how the angle
		 // is measured.
		 AxaInitiala = AxaCalculUnghi;
		 targetSpeed = Viteza;
	}
	
	public virtual void  Update()
	{
	  if(!bStarted) return;
	  
	  if(theSpeed > targetSpeed+0.01f)
		{ theSpeed = Mathf.Max(theSpeed - 2*Time.deltaTime*accelerate, targetSpeed);
		}else
	  if(theSpeed < targetSpeed-0.01f)
		{ theSpeed = Mathf.Min(theSpeed + Time.deltaTime*accelerate, targetSpeed);
		}
		
		  
	  if(rotateRelativeToSelf){
		// Euler angles come back between 0 and 360; with AxaCalculUnghi (0,1,0) and unghiReferinta
		// 0, a yaw of 350 projects to 350 and wraps to -10.
		curAngle = Vector3.Dot(transform.localEulerAngles, AxaInitiala)-unghiReferinta; // Formeaza o projectie
		if(curAngle > 180) curAngle = curAngle - 360;
		  transform.Rotate(Axa*(theSpeed)*Time.deltaTime);
		  // The sign of maxAngle says which side is watched: with 45 the swing turns back once
		  // curAngle exceeds 45, then maxAngle becomes -45 and it turns again below -45. The check
		  // uses the angle from before this step, so the swing can pass the limit by one frame's
		  // rotation.
		  if(maxAngle > 0)
				{ if(curAngle > maxAngle){ 
				  	maxAngle = -maxAngle;
					Axa *= -1;
				}}
				else 
				{if(curAngle < maxAngle){ 
					maxAngle = -maxAngle;
					Axa *= -1;
				}
				}
		  }
		  else
		  {
		  	curAngle = Vector3.Dot(transform.eulerAngles, AxaInitiala)-unghiReferinta; 
		  	if(curAngle > 180) curAngle = curAngle - 360;
		  transform.Rotate(Axa*(theSpeed)*Time.deltaTime,Space.World);
		  if(maxAngle > 0)
				{ if(curAngle > maxAngle){ 
				  	maxAngle = -maxAngle;
					Axa *= -1;
				}}
				else 
				{if(curAngle < maxAngle){ 
					maxAngle = -maxAngle;
					Axa *= -1;
				}}
		  }
	}
	
	public virtual void  Main()
	{
	}
}
