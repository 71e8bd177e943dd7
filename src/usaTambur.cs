/*
 * Spins two motorCircular objects in opposite directions about the Y axis at equal speed, starting
 * at vitezaInitiala. Iesire sets the speed to minus vitezaInitiala, first pointing the camera here
 * if stealCameraOnAction is set, and InverseazaSens flips the current direction. Start must run
 * before Iesire, which uses cameraFollowComp.
 */
using UnityEngine;

[System.Serializable]
public class usaTambur : MonoBehaviour {
	
	public motorCircular tamburStang;
	public motorCircular tamburDrept;
	public float vitezaInitiala = 0.5f;
	
	public bool stealCameraOnAction = true;
	private camFollow cameraFollowComp;
	
	private float viteza;
	private bool shownExit = false;
	
	public void Iesire () {
		if (!shownExit && stealCameraOnAction) {
			shownExit = true;
			cameraFollowComp.LookAtMe(transform, 1.5f, 1f);
		}
		viteza = -vitezaInitiala;
		tamburStang.VitezaUnghiulara = new Vector3(0,viteza,0);
		tamburDrept.VitezaUnghiulara = new Vector3(0,-viteza,0);
	}
	
	public void InverseazaSens () {
		viteza = -viteza;
		tamburStang.VitezaUnghiulara = new Vector3(0,viteza,0);
		tamburDrept.VitezaUnghiulara = new Vector3(0,-viteza,0);
	}
	
	public void Start() {
		viteza = vitezaInitiala;
		tamburStang.VitezaUnghiulara = new Vector3(0,viteza,0);
		tamburDrept.VitezaUnghiulara = new Vector3(0,-viteza,0);
		cameraFollowComp = Camera.main.GetComponent<camFollow>();
	}
}
