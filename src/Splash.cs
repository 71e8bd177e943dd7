/*
 * Startup scene: it adds one to a persisted launch counter, waits two frames, calls
 * myUtilMgr.hideSigla, then loads scene index 1.
 */
using System;
using PreviewLabs;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Splash : MonoBehaviour
{
	public virtual void Awake()
	{
		if (PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1)
			UnityEngine.Debug.LogWarning(">>> AWAKE");
	}

	
	public virtual System.Collections.IEnumerator Start()
	{
		// The counter is incremented and flushed before the first yield, so it is saved before the
		// scene changes.
		fs.SetInt("nrLansari",fs.GetInt("nrLansari",0)+1);
		fs.FlushSave();
		yield return null;
		yield return null;
		if (PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1)
			UnityEngine.Debug.LogWarning(">>> LOAD MAIN MENU");
		myUtilMgr.hideSigla();
		UnityEngine.Application.LoadLevel(1);
	}
	
	public virtual void Main()
	{
	}
}
