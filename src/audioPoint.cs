/*
 * Makes a spinning trigger object that plays a random clip from musicList whenever the Player
 * enters it. Start reads the material's starting _Fadein value and, after a random delay of 0.1 to
 * 1 second, sets a slow spin. Entering speeds the spin and clears isHiding, exiting slows it and
 * sets isHiding again, and Update eases _Fadein toward 0 or 1 according to that flag.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class audioPoint : MonoBehaviour
{
	public audioPoint()
	{
		alpha = 1f;
		isHiding = true;
	}

	private AudioSource myAudioSource;

	private float alpha;

	private Material mat;

	private bool isHiding;

	public virtual void OnDeactivate()
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public virtual void OnActivate()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public virtual IEnumerator Start()
	{
		mat = GetComponent<Renderer>().material;
		alpha = mat.GetFloat("_Fadein");

		myAudioSource = gameObject.GetComponent<AudioSource>();

		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1f));
		GetComponent<Rigidbody>().angularVelocity = Vector3.up * 3f;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			if (gameObject.activeSelf)
			{
				if (myAudioSource.isPlaying)
				{
					myAudioSource.Stop();
				}
				myAudioSource.clip = musicList[UnityEngine.Random.Range(0, musicList.Length)];
				myAudioSource.Play();
				GetComponent<Rigidbody>().angularVelocity = Vector3.up * 30f;
				isHiding = false;
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			if (gameObject.activeSelf)
			{
				GetComponent<Rigidbody>().angularVelocity = Vector3.up * 3f;
				isHiding = true;
			}
		}
	}

	public virtual void Update()
	{
		var oldAlpha = alpha;
		if (!isHiding)
		{
			alpha = alpha - Time.deltaTime;
		}
		else
		{
			alpha = alpha + Time.deltaTime;
		}
		alpha = Mathf.Clamp01(alpha);
		// Writing only on change skips SetFloat once alpha rests at 0 or 1; at one unit per
		// second, a full fade takes one second.
		if (oldAlpha != alpha)
		{
			mat.SetFloat("_Fadein", alpha);
		}
	}

	public AudioClip[] musicList;
}
