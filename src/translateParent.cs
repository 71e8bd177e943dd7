using UnityEngine;
[System.Serializable]
public class translateParent   : MonoBehaviour
{

	// Update is called once per frame
	public   virtual  void Update ()
	{
		// Moves the parent by this child's local offset, then zeroes the offset, so animation of
		// the child drives the parent.
		gameObject.transform.parent.Translate(gameObject.transform.localPosition);
		gameObject.transform.localPosition = Vector3.zero;
	}
}
