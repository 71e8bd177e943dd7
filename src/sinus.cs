/*
 * Moves the object back and forth along axa, its speed following a sine of time.
 */
using UnityEngine;

public class sinus : MonoBehaviour
{
	public Vector3 axa;
	public float frecventa;
	public float amplitudine;
	
	void Update ()
	{
		gameObject.transform.Translate(Time.deltaTime * amplitudine * axa * Mathf.Sin(frecventa * Time.time));
	}
}
