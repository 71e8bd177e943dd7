/*
 * Turns single-finger touches into two signal streams. Taps send the name of the collider hit by a
 * ray from the touch point. Swipes send, on each move, the change since the previous move as an
 * "x|y" string. A touch becomes a swipe once it strays past a pixel threshold from where it began,
 * and after that its release sends no tap. Receivers register through the RegisterButton and
 * RegisterSweepListener wrappers. Deactivate, or a shop that reports it is open, stops all
 * processing.
 */
using System;
using PreviewLabs;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class TapController : MonoBehaviour
{
	public SignalSender tapSignals;
	public SignalSender swipeSignals;
	
	private Camera mainCamera;
	private bool isActive = true;
	private shop myShop;
	
	private Vector2 startPos;
	private Vector2 curPos;
	private Vector2 oldPos;
	
	int swipeDistanceThresh = 30;
	
	bool swipeInProgress = false;
	
	public virtual bool isSwipe(Vector2 pos1, Vector2 pos2)
	{
		// Uses the larger axis offset. (0,0) to (20,30) is a swipe because 30 reaches the
		// threshold, while (25,25) is not.
		return !(Mathf.Max(Mathf.Abs(pos1.x - pos2.x), Mathf.Abs(pos1.y - pos2.y)) < swipeDistanceThresh);
	}
	
	public virtual void Start()
	{
		mainCamera = Camera.main;
		myShop = GameObject.FindWithTag("Player").GetComponent<shop>();
	}
	
	public virtual void Activate()
	{
		isActive = true;
	}
	
	public virtual void Deactivate()
	{
		isActive = false;
	}
	
	public virtual void RegisterButton(GameObject rx, string functionName, float lDelay)
	{
		RegisterButton(rx, functionName, lDelay, null);
	}
	
	public virtual void RegisterButton(GameObject rx, string functionName, float lDelay, object lParam)
	{
		tapSignals.RegisterReceiver(rx, functionName, lDelay, lParam);
	}
	
	public virtual void RegisterSweepListener(GameObject rx, string functionName, float lDelay)
	{
		RegisterSweepListener(rx, functionName, lDelay, null);
	}
	
	public virtual void RegisterSweepListener(GameObject rx, string functionName, float lDelay, object lParam)
	{
		swipeSignals.RegisterReceiver(rx, functionName, lDelay, lParam);
	}
	
	public virtual void Update()
	{
		if (!isActive) return;
		// The shop is looked up once in Start. If none was found, this check lets input through.
		if (myShop && myShop.isOpen()) return;
		Ray ray = default(Ray);
		RaycastHit hit = default(RaycastHit);
		if (Input.touchCount == 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				if (PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1)
					Debug.LogWarning("TapCtrl BEGAN");
				swipeInProgress = false;
				startPos = Input.GetTouch(0).position;
				oldPos =  Input.GetTouch(0).position;
			}
			else
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				curPos =  Input.GetTouch(0).position;
				if (PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1)
					Debug.LogWarning("TapCtrl MOVE ");
				if (!swipeInProgress)
					swipeInProgress = isSwipe(startPos, curPos);
				if (swipeInProgress)
				{
					if (PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1)
						Debug.LogWarning("TapCtrl SWIPE "+(curPos.x-oldPos.x));
					// The delta is measured from the previous move, not from the start. Moving x
					// from 100 to 112 with no change in y sends "12|0".
					swipeSignals.SendSignals(this, ((curPos.x-oldPos.x) + "|") + (curPos.y-oldPos.y));
				}
				oldPos = curPos;
			}
			else
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if (PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1)
					Debug.LogWarning("TapCtrl END");
				// Only touches that never became swipes produce a tap. The ray reaches 100 units,
				// and buttons compare the collider name with their own name.
				if (!swipeInProgress)
				{
					ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
					if (Physics.Raycast(ray, out hit, 100f))
					{
						tapSignals.SendSignals(this, hit.collider.name);
					}
				}
				else
					swipeInProgress = false;
			}
		}
	}
}
