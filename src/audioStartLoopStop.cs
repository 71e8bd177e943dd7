/*
 * Loops an AudioSource between timeLoopStart and timeLoopEnd until Stop, which ends the looping
 * but lets playback run on.
 */
using System;
using UnityEngine;

[Serializable]
public class audioStartLoopStop : MonoBehaviour
{
	public virtual void Play()
	{
		source.Play();
		bFinished = false;
	}

	public virtual void Stop()
	{
		bFinished = true;
	}

	public virtual void Update()
	{
		if (source.isPlaying && !bFinished && !(source.time <= timeLoopEnd))
		{
			source.time = timeLoopStart;
		}
	}

	public AudioSource source;

	public float timeLoopStart;

	public float timeLoopEnd;

	private bool bFinished;
}
