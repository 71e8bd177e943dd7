/*
 * Screen that starts the base button sequence and also switches on or off the about component
 * found on the Player-tagged object.
 */
using PreviewLabs;
using UnityEngine;

[System.Serializable]
public class aboutScreen : ScreenController
{
	public MainMenu menuCtrl;
	
	private about myAbout;
	
	public override void Start()
	{
		base.Start();
		myAbout = GameObject.FindWithTag("Player").GetComponent<about>();
	}
	
	public override System.Collections.IEnumerator OnScreenInit()
	{
		// The base sequence runs as its own coroutine and an empty enumerator is returned, so the
		// caller does not wait for the buttons to finish.
		StartCoroutine_Auto(base.OnScreenInit());
		ShowMe();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	public override System.Collections.IEnumerator OnScreenDeInit()
	{
		StartCoroutine_Auto(base.OnScreenDeInit());
		HideMe();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual void ShowMe()
	{
		myAbout.ShowAbout(true);
	}
	
	public virtual void HideMe()
	{
		myAbout.ShowAbout(false);
	}
}
