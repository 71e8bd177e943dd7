using UnityEngine;

/// <summary>
/// The Player's savepoint manager: checkpoints register their SavepointHook here, and when a new one
/// is reached every listener gets its position as text, so only that checkpoint stays active.
/// </summary>
[System.Serializable]
public class SavepointMgr : MonoBehaviour
{
	public SignalSender savepointSignals;

	public virtual void RegisterListener(GameObject rx, string functionName, float lDelay, object lParam)
	{
		savepointSignals.RegisterReceiver(rx, functionName, lDelay, lParam);
	}

	public virtual void deactivateAllSavePoints(Vector3 pos)
	{
		savepointSignals.SendSignals(this, pos.ToString());
	}
}
