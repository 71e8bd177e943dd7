// Replacement for the SignalSender sample script the game used (not in this repository), written
// from its callers: a list of receivers, each a GameObject and the message sent to it after a delay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SignalSender
{
	[Serializable]
	public class Receiver
	{
		public GameObject receiver;
		public string action;
		public float delay;
		public object param;
	}

	public List<Receiver> receivers = new List<Receiver>();

	public void RegisterReceiver(GameObject receiver, string action, float delay, object param)
	{
		receivers.Add(new Receiver { receiver = receiver, action = action, delay = delay, param = param });
	}

	// Each receiver gets its action with the sender as the argument.
	public void SendSignals(MonoBehaviour sender) { SendSignals(sender, sender); }

	// Delivery runs as a coroutine on the sender, so it comes after the delay, at the earliest the next frame.
	public void SendSignals(MonoBehaviour sender, object payload)
	{
		foreach (Receiver r in receivers.ToArray()) sender.StartCoroutine(Deliver(r, payload));
	}

	static IEnumerator Deliver(Receiver r, object payload)
	{
		yield return new WaitForSeconds(r.delay);
		if (r.receiver) r.receiver.SendMessage(r.action, payload, SendMessageOptions.DontRequireReceiver);
	}
}
