// Replacement for the PerFrameRaycast sample script the game used (not in this repository): each
// frame it casts a ray forward from its transform and keeps the hit.
using UnityEngine;

public class PerFrameRaycast : MonoBehaviour
{
	RaycastHit hitInfo;

	void Update()
	{
		Physics.Raycast(transform.position, transform.forward, out hitInfo, Mathf.Infinity);
	}

	public RaycastHit GetHitInfo() { return hitInfo; }
}
