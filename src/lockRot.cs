/*
 * Keeps chosen rotation axes pinned: Start records the euler angles once, replacing any of RotX,
 * RotY or RotZ that is not 999, and Update rewrites the rotation whenever a locked axis drifts
 * from them.
 */
using System;
using UnityEngine;

[System.Serializable]
public class lockRot : MonoBehaviour
{
	public bool lockRotX = false;
	public bool lockRotY = false;
	public bool lockRotZ = false;
	public float RotX = 999;
	public float RotY = 999;
	public float RotZ = 999;
	private bool inited = false;
	private Vector3 initialRot = Vector3.zero;
	
	public virtual void  Start()
	{
		if(!inited)
		{
			initialRot = transform.rotation.eulerAngles;
			if(RotX != 999) initialRot.x = RotX;
			if(RotY != 999) initialRot.y = RotY;
			if(RotZ != 999) initialRot.z = RotZ;
			inited = true;
		}
			
	}
	
	public virtual void  Update()
	{	
		// Returns only when every locked axis equals its stored angle exactly; when it does not,
		// unlocked axes are copied back unchanged.
		if(!lockRotX || initialRot.x==transform.rotation .eulerAngles.x)
		if(!lockRotY || initialRot.y==transform.rotation.eulerAngles.y)
		if(!lockRotZ || (initialRot.z==transform.rotation.eulerAngles.z))
			return;
		transform.rotation = Quaternion.Euler(!lockRotX ? transform.rotation.eulerAngles.x : initialRot.x,
		                                      (!lockRotY ? transform.rotation.eulerAngles.y : initialRot.y),
		                                      !lockRotZ ? transform.rotation.eulerAngles.z : initialRot.z);
	}
	
}
