/*
 * Steps through objects on a timer: every timeFrame seconds the current object gets actionOff and
 * the next gets actionOn, sent with no receiver required. The index wraps back to 0, or with
 * pingPong turns around at either end.
 */
using System;
using UnityEngine;

public class sequencer : MonoBehaviour
{
	public GameObject[] objects;
	public string actionOn = "OnSequencerStart";
	public string actionOff = "OnSequencerStop";
	public bool pingPong; //up down
	public float timeFrame = 1; 
	
	private bool countUp = true;
	private int curIndex;
	private float internalTimeFrame;
	
	// Use this for initialization
	void Start ()
	{
		internalTimeFrame = timeFrame;
		
		doActivateObject(curIndex, true);	
	}
	
	public bool doActivateObject(int index, bool activate)
	{
		if(index >= 0 && index < objects.Length )
		{
			if(activate)
				objects[index].SendMessage(actionOn, null, SendMessageOptions.DontRequireReceiver);
			else
				objects[index].SendMessage(actionOff, null, SendMessageOptions.DontRequireReceiver);
			
            return true;
		}
		else
			curIndex = 0;
		
        return false;
	}
	
	void Update ()
	{
		if(internalTimeFrame > 0)
			internalTimeFrame -= Time.deltaTime;
		else
		{
			internalTimeFrame = timeFrame;
			//stoping soon
			doActivateObject(curIndex,false);
			
			if(countUp)
			{
				curIndex++;	
				
				if(curIndex >= objects.Length )
					if(pingPong)
					{
						countUp = false;
						// End objects are not repeated: with four objects the order is 0, 1, 2, 3,
						// 2, 1, 0, 1, 2, 3; with one object both turns land on index 0.
						curIndex = Mathf.Max(objects.Length - 2, 0);
					}
					else
					{
						countUp = true;
						curIndex = 0;
					}
			}
			else
			{
				curIndex--;	
				
				if(curIndex < 0)
				{
					countUp = true;
					curIndex = Mathf.Min(1, objects.Length - 1);
				}
			}
			
			
			doActivateObject(curIndex,true);
			
		}
	}
}
