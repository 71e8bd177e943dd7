using System;
using UnityEngine;

/// <summary>
/// Drives a rigidbody towards a target angular velocity with torque, raising the torque while it
/// lags behind.
/// </summary>
[System.Serializable]
public class motorCircular : MonoBehaviour
{
	public Vector3 VitezaUnghiulara = Vector3.up;
	public float Forta = 100; //numarul de newtoni aplicat pentru rotatie
	public  bool startOnAwake = true;
	private bool bStarted = false;
	public float ultimaForta; // folosita in caz ca motorul e blocat
	public Vector3 deltaAngularVelocity ;
	public Vector3 medAngularVelocity;
	private Vector3 lastAng = Vector3.zero ;
	
	public virtual void OnTrigger()
	{
		bStarted = true;
	}
	
	public virtual void  Start()
	{
		ultimaForta = Forta;
		if(startOnAwake == true) bStarted = true;
		
	}
	
	public virtual void  FixedUpdate()
	{
	     if(!bStarted) return;
	     // Averages this step and the previous one to smooth the measured spin before comparing it
	     // to the target.
	     medAngularVelocity = (rigidbody.angularVelocity + lastAng)/2;
	     lastAng = rigidbody.angularVelocity;
	    deltaAngularVelocity = VitezaUnghiulara - medAngularVelocity;
	    if(deltaAngularVelocity.x > 0.001f ||
	       deltaAngularVelocity.y > 0.001f ||
	       deltaAngularVelocity.z > 0.001f)
	          {
	             // Grows by half each physics step while any axis lags, e.g. 100, 150, 225, up to ten
	             // times Forta, so a blocked motor pushes harder while its torque stays finite.
	             ultimaForta = Mathf.Min(ultimaForta * 1.5f, Forta * 10);
	          }	
	     	else
	     		ultimaForta = Forta;
	    
	    rigidbody.AddTorque(deltaAngularVelocity *ultimaForta);
	}
	
}
