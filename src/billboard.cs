using UnityEngine;

[System.Serializable]
public class billboard : MonoBehaviour {
	
	private Camera m_Camera;
	
	// Use this for initialization
	void Start () {
		m_Camera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 V = m_Camera.transform.position - transform.position ;
		// With V.x zeroed, the look target is the camera's X at this object's height and depth, so
		// only the X offset remains.
		V.x = 0;
		transform.LookAt( m_Camera.transform.position - V );
	}
}
