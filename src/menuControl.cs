using UnityEngine;

[System.Serializable]

public class menuControl : MonoBehaviour {
	public float Viteza = 7;
	public Vector3 DeplasareHide = Vector3.up; // max offset of text while animating
	public Vector3 DeplasareApasat = Vector3.up; // max offset when button is pressed
	public bool isChild; // is this control a child of a gameobject ?
	public AudioSource audios;
	public ScreenController screenCtrl;
	protected TextMesh textMesh = null;
	protected Material textMaterial = null;
	protected Vector3 pozHide = Vector3.zero;
	protected Vector3 pozShow = Vector3.zero;
	protected Vector3 pozApasat = Vector3.zero;
	protected int actiune = -1; // 1=show, 2=hide
	protected bool isPlaying = false;
 	protected Camera mainCamera;

	public  virtual void SetText(string newText)
	{
		textMesh.text = newText;
	}

	/// <summary>
	/// Only starts when no animation is running; returns false so the caller knows the request was
	/// ignored.
	/// </summary>
	public virtual bool Show () {
		if (actiune != -1) 
			return false;
		actiune = 1;
		return true;
	}
 
 
	/// <summary>
	/// Ignored while another move is running, so a hide cannot cut a show short; returns false so
	/// the caller knows the request was ignored.
	/// </summary>
	public virtual bool Hide () {
		if (actiune != -1) 
			return false;
		actiune = 2;
		if (!isPlaying)
			isPlaying = true;
		return true;
	}

 

	/// <summary>
	/// Start moves the object once to record pozApasat then pozHide and leaves it at pozHide, so a
	/// later Show slides it back to where it began.
	/// </summary>
	public virtual void  Start (){
		mainCamera = Camera.main;

		
		// Gasire child ce contine textMesh
		Transform tr = transform.Find("text");
		if(tr) textMesh = tr.GetComponent<TextMesh>();
		if(textMesh)
			textMaterial = textMesh.renderer.material;
			
		// Pozitia de start (show)
		pozShow = transform.localPosition;
		
		// Pozitia apasat
		if(!isChild) transform.Translate(DeplasareApasat);
		else transform.localPosition += DeplasareApasat;
		
		pozApasat = transform.localPosition;
		
		// Pozitia hide

		if (!isChild)
			transform.Translate(DeplasareHide);
		else
			transform.localPosition += DeplasareHide;
		pozHide = transform.localPosition;
		
		
		
	}
	
	
	public virtual void  Update (){
		Vector3 direction = new Vector3();
		
	if (actiune==1) {// deplasare animatie appear
		// Each frame moves a fixed fraction of the remaining distance, so the motion eases out and
		// never lands exactly; this threshold (0.01 units) ends it.
		if ((pozShow - transform.localPosition).sqrMagnitude < 0.0001f) 
		{ // appear animation has finished - elementul este afisat (10-4 . este necesar un treshold hack atunci cand aceste obiecte sunt copii si se muta pe pixeli, rezuslta cu numere foarte mici cum ar fi 4.65661E-10
			isPlaying = false;
			actiune = -1;
			return;
		}
		direction = pozShow - transform.localPosition;
		// Translate works in local axes by default, so the local-space difference is first turned
		// into the object's own direction.
		if(!isChild) { // daca nu este copil trebuie sa transformau din local in world coordinates
			direction = transform.InverseTransformDirection(direction);
			transform.Translate(direction*Viteza*Time.deltaTime);
		} else // daca are parinte, lucrand cu local space, ele se misca automat cu parintete lor fara sa mai trebuiasca conversii
			transform.localPosition += direction*Viteza*Time.deltaTime;
		
	} else if (actiune ==2) { // deplasare catre pozitia hidden / miscare de iesire 
		if ((pozHide - transform.localPosition).sqrMagnitude < 0.0001f) 
		{ // hide animation has finished (10-4)
			isPlaying = false;
			actiune = -1;
			
			return;
		}
		direction = pozHide - transform.localPosition;
		if(!isChild) {
			direction = transform.InverseTransformDirection(direction);
			transform.Translate(direction*Viteza*Time.deltaTime);
		} else // daca obiectul are un parinte
		{
			transform.localPosition += direction*Viteza*Time.deltaTime;
		}
	}
	
 
	}


}
