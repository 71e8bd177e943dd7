using UnityEngine;

[System.Serializable]
public class zone : MonoBehaviour {
	
	public bool applyOnSelf = false;
	
	public void Start () {
		// In children mode the zone's own collider stays active, so entering it can reveal the
		// children.
		if (applyOnSelf)
			gameObject.SetActive(false);
		else
        {
			// loop through all children
			foreach (Transform child in transform){
				child.gameObject.SetActive(false);
			}
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		// Only the object tagged Player shows the contents. Leaving hides them again.
		if (other.tag == "Player")
			if(applyOnSelf)
				gameObject.SetActive(true);
			else
            {
				// loop through all children
				foreach (Transform child in transform){
					child.gameObject.SetActive(true);
				}
			}		
	}
	
	public void OnTriggerExit(Collider other) {
		if (other.tag == "Player")
			if(applyOnSelf)
			  gameObject.SetActive(false);
			else{
				// loop through all children
				foreach (Transform child in transform){
					child.gameObject.SetActive(false);
				}
			}		
	}
}
