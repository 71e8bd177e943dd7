/*
 * Base class for menu screens. It keeps an ordered array of menu controls and shows them one by
 * one, waiting delayShow between each, then hides them in reverse order, waiting delayHide between
 * each. Subclasses override both coroutines and share the isVisible and isReady flags.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ScreenController : MonoBehaviour
{
	public float delayShow = 0.1f;
	public float delayHide = 0.05f;
	public menuControl[] buttons;
	public bool isVisible;
	public bool isReady = true;
	
	private Camera mainCamera;
	
	public virtual void Start()
	{
		mainCamera = Camera.main;
		isReady = true;
	}
	
	public virtual void RegisterButton(menuControl but)
	{
		// Copies the array into one a slot longer and appends the new button, so registration
		// order is also show order.
		menuControl[] buts = new menuControl[buttons.GetLength(0)+1];
		for (int i=0; i<buttons.GetLength(0); i++)
			buts[i] = buttons[i];
		buts[buttons.GetLength(0)] = but;
		buttons = buts;
	}
	
	public virtual IEnumerator OnScreenInit()
	{
		for (int i=0; i<buttons.GetLength(0); i++)
		{
			buttons[i].Show();
			yield return new WaitForSeconds(delayShow);
		}
	}
	public virtual IEnumerator OnScreenDeInit()
	{
		for (int i=buttons.GetLength(0)-1; i>=0; i--)
		{
			buttons[i].Hide();
			yield return new WaitForSeconds(delayHide);
		}
	}
}
