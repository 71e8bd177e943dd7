using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera: eases its field of view to a new value over a given time.
/// </summary>
[System.Serializable]
public class CameraZoomPinch : MonoBehaviour
{
	public virtual IEnumerator GotoFov(float fov, float time)
	{
		Camera cam = GetComponent<Camera>();
		float startFov = cam.fieldOfView;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			cam.fieldOfView = Mathf.Lerp(startFov, fov, t / time);
			yield return null;
		}
		cam.fieldOfView = fov;
	}
}
