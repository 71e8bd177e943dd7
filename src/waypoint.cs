/*
 * Hides this object's renderer when the scene starts.
 */
using UnityEngine;

[System.Serializable]
public class waypoint : MonoBehaviour {
	
	public void Start() {
		gameObject.renderer.enabled = false;
	}
}
