using UnityEngine;

[System.Serializable]
public class zone : MonoBehaviour {
	
	public bool applyOnSelf = false;
	
	public void Start () {
		// The zone's own collider stays active in both modes, so entering it can reveal the
		// children, or in self mode its own renderer.
		if (applyOnSelf)
			renderer.enabled = false;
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
				renderer.enabled = true;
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
			  renderer.enabled = false;
			else{
				// loop through all children
				foreach (Transform child in transform){
					child.gameObject.SetActive(false);
				}
			}		
	}
}
