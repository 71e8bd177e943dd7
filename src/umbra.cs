/*
 * Keeps this object directly below the parent object, unrotated, at the highest ground point found
 * by three downward raycasts. The same height test tells the Player's accMove whether the ball is
 * in the air, and passes the physics material name under the centre ray to a SunetBila on this
 * object's parent.
 */
using UnityEngine;

[System.Serializable]
public class umbra : MonoBehaviour {
	
	public GameObject parent;
	public float offsetFromGround = 0.1f;
	public float lastH = 0;
	private int count = 0;
	private accMove accMoveCtrl;
	private SunetBila sunBila;
	
	public void  Start () {
		accMoveCtrl = GameObject.FindWithTag("Player").GetComponent<accMove>();
		sunBila = transform.parent.GetComponent<SunetBila>();
	}
	
	public void  Update () {
		// -50 marks a ray that hit nothing within 50 units; if all three miss, the height stays
		// -50.
		lastH = -50;
		float h1 = -50;
		float h2 = -50;
		float h3 = -50;
		RaycastHit raycastHit;
		
		if (Physics.Raycast(parent.transform.position, -Vector3.up, out raycastHit, 50)){
			h1 = parent.transform.position.y - raycastHit.distance + offsetFromGround;
		}
		
		string currentRollMat = "NoSound";
		if (raycastHit.collider != null && raycastHit.collider.sharedMaterial != null)
		  currentRollMat = raycastHit.collider.sharedMaterial.name;
		
		if (Physics.Raycast(parent.transform.position + new Vector3(0.5f,0,0.5f), -Vector3.up, out raycastHit, 50)){
			h2 = parent.transform.position.y - raycastHit.distance + offsetFromGround;
		}
		if (Physics.Raycast(parent.transform.position + new Vector3(-0.5f,0,-0.5f), -Vector3.up, out raycastHit, 50)){
			h3 = parent.transform.position.y - raycastHit.distance + offsetFromGround;
		}
		lastH = Mathf.Max(h1, h2);
		lastH = Mathf.Max(lastH, h3);
		// Airborne when the highest ground lies more than 1 unit below the parent; parent at y 3
		// and ground at 1.5 gives -1.5.
		if (lastH - parent.transform.position.y < -1) {
			accMoveCtrl.SetBallInAir(true);
			if (sunBila != null)
			  sunBila.OnRollMaterialUpdate("NoSound");
		} else {
			accMoveCtrl.SetBallInAir(false);
			if (sunBila != null)
			  sunBila.OnRollMaterialUpdate(currentRollMat);
		}
		
		transform.position = parent.transform.position;
		
		Vector3 pos = transform.position;
		pos.y = lastH;
		transform.position = pos;
		transform.rotation = Quaternion.identity;
	
	}
}
