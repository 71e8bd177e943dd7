using UnityEngine;

/// <summary>
/// The Player's sound manager: sounding objects register their SoundManagerHook here, and a general
/// pause or play is sent to all of them ("PAUSE" / "PLAY").
/// </summary>
[System.Serializable]
public class SoundMgr : MonoBehaviour
{
	public SignalSender soundSignals;

	public virtual void RegisterListener(GameObject rx, string functionName, float lDelay, object lParam)
	{
		soundSignals.RegisterReceiver(rx, functionName, lDelay, lParam);
	}

	public virtual void doGeneralPause()
	{
		soundSignals.SendSignals(this, "PAUSE");
	}

	public virtual void doGeneralPlay()
	{
		soundSignals.SendSignals(this, "PLAY");
	}
}
