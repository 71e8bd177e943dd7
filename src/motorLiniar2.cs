/*
 * Moves a Rigidbody back and forth between its start position and start plus deltaPos in
 * FixedUpdate using MovePosition, and pauses TimpStationare seconds at each end. Start is a
 * coroutine: it can place the body at a random point on the path, then waits a random 0.5 to 10
 * seconds before startOnAwake enables motion.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//com executa deplasari fara animatii
[System.Serializable]
public class motorLiniar2 : MonoBehaviour
{
	public  Vector3 deltaPos = Vector3.zero; // relativ la Pozitia curenta
	public float Viteza = 3.0f;   // in metri pe secunda
	public float TimpStationare = 3;
	public  bool startOnAwake = true;
	public  bool OneShot =false;
	public  bool startRandom = false;
	public Rigidbody rb ;
	private Vector3 posStart = Vector3.zero;
	private bool bGoTowardsDest = true;
	/// <summary>
	/// Compared with the squared distance, so arrival counts within about 0.32 units.
	/// </summary>
	private float fEroare = 0.1f;
	private float timpPlecare;
	private bool bStarted =false;
	
	public virtual void OnTrigger()
	{
		bStarted = true;
	}
	
	public virtual IEnumerator Start()
	{
		posStart = transform.position;
		if(startRandom)
		transform.position = Vector3.Lerp(posStart, deltaPos + posStart,
		                                   UnityEngine.Random.Range(0.0f,1.0f));
		
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f,10.0f));
		if(startOnAwake) bStarted = true;
	}
	
	public virtual void  Awake()
	{
		
	}
	
	public virtual void  FixedUpdate()
	{
		// Nothing moves until rb is assigned.
		if(!bStarted || !rb ) return;
		Vector3 toTarget = new Vector3() ;
		if(bGoTowardsDest)
		{
			toTarget = deltaPos + posStart - rb .position;
			if(toTarget.sqrMagnitude < fEroare)
			{
				timpPlecare = Time.time + TimpStationare ;
				bGoTowardsDest = false;
			}else
			if(timpPlecare < Time.time)
			{
		 	   toTarget.Normalize();
			   
		       rb.MovePosition(rb.position + toTarget*Viteza*Time.deltaTime);
			}
			
			
		}else
		{
			toTarget = posStart - rb.position;
			if(toTarget.sqrMagnitude < fEroare)
			{
				timpPlecare = Time.time + TimpStationare ;
				bGoTowardsDest = true;
				// With OneShot the body stops after returning to its start, and OnTrigger sends it
				// on another trip.
				if(OneShot== true) bStarted = false;
			}else
			if(timpPlecare < Time.time)
			{
		 	   toTarget.Normalize();
		 	   rb.MovePosition(rb.position + toTarget*Viteza*Time.deltaTime);
			   
			  
			}
			
			
		}
	}
	
	public virtual void  Main()
	{
	}
}
