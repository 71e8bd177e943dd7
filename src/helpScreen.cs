/*
 * Help screen that unfolds a mechanical layout: pistons extend in sequence while three wheel
 * segments rotate open, and folding runs the steps in reverse. ShowMe and HideMe wait on
 * rotInProgress so they never overlap, and isVisible makes a repeated call do nothing. isReady is
 * false while a sequence runs. piston4 is the "more" piece, tracked by bMoreVisible and also
 * toggled on its own.
 */
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class helpScreen : ScreenController
{
	public MainMenu menuCtrl;
	public menuControl piston1;
	public menuControl piston2;
	public menuControl piston3;
	public menuControl piston4;
	public menuWheel segment1;
	public menuWheel segment2;
	public menuWheel segment3;
	
	
	bool rotInProgress;
	
	float rotDuration = 1.5f;
	float vitezaDesfasurare = 0.5f;
	
	public bool bMoreVisible;
	
	public override void Start()
	{
		base.Start();
	}
	
	
	public override System.Collections.IEnumerator OnScreenInit()
	{
		StartCoroutine_Auto(base.OnScreenInit());
		StartCoroutine_Auto(ShowMe());
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	public override System.Collections.IEnumerator OnScreenDeInit()
	{
		StartCoroutine_Auto(base.OnScreenDeInit());
		StartCoroutine_Auto(HideMe());
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual System.Collections.IEnumerator ShowMe()
	{
		// Waits for any running show or hide to finish. A call that matches the current state then
		// returns with isReady set to true.
		while (rotInProgress)
			yield return null;
		isReady = true;
		if (isVisible)
			yield break;
		isReady = false;
		isVisible = true;
		
		rotInProgress = true;
		piston1.Show();
		yield return new WaitForSeconds(0.3f);
		piston2.Show();
		// The rotations run as separate coroutines alongside the wait below. HideMe turns the
		// segments back by the opposite angles (-80, -90, 125).
		StartCoroutine_Auto(segment1.RotateEx(new Vector3(0, 80, 0), 2 * vitezaDesfasurare));
		StartCoroutine_Auto(segment2.RotateEx(new Vector3(0, 90, 0), 2 * vitezaDesfasurare));
		StartCoroutine_Auto(segment3.RotateEx(new Vector3(0, -125, 0), 2 * vitezaDesfasurare));
		piston3.Show();
		// rotInProgress stays set for rotDuration after the second group of pistons, so a full
		// show takes about 0.3 + 1.5 = 1.8 s.
		yield return new WaitForSeconds(rotDuration);
		rotInProgress = false;
		isReady = true;
		bMoreVisible = true;
		
		piston4.Show();
	}
	
	public virtual System.Collections.IEnumerator HideMe()
	{
		while (rotInProgress)
			yield return null;
		isReady = true;
		if (!isVisible)
			yield break;
		isVisible = false;
		isReady = false;
		
		rotInProgress = true;
		// piston4 is hidden only if it is out, because toggleMore may already have retracted it.
		if (bMoreVisible)
		{
			piston4.Hide();
			
		}
		yield return new WaitForSeconds(0.3f);
		piston3.Hide();
		piston2.Hide();
		StartCoroutine_Auto(segment3.RotateEx(new Vector3(0, 125, 0), 2 * vitezaDesfasurare));
		StartCoroutine_Auto(segment1.RotateEx(new Vector3(0, -80, 0), vitezaDesfasurare));
		StartCoroutine_Auto(segment2.RotateEx(new Vector3(0, -90, 0), vitezaDesfasurare));
		yield return new WaitForSeconds(0.3f);
		piston1.Hide();
		yield return new WaitForSeconds(rotDuration);
		rotInProgress = false;
		isReady = true;
	}
	
	/// <summary>
	/// Flips the "more" piece on its own, outside the show and hide sequences.
	/// </summary>
	public virtual void toggleMore()
	{
		bMoreVisible = !bMoreVisible;
		if (bMoreVisible)
			piston4.Show();
		else
			piston4.Hide();
	}
}
