using UnityEngine;

[System.Serializable]
public class tubVid   : MonoBehaviour
{
	public Vector2 textureOffsetVector ;	
	private Material mat ;
	
	// Use this for initialization
	public   virtual  void Start ()
	{
		mat = GetComponent<Renderer>().material;
	}
	
	// Update is called once per frame
	public   virtual  void Update ()
	{
		// The offset accumulates every frame, giving textureOffsetVector UV units of scroll per
		// second.
		mat.SetTextureOffset ( "_MainTex" , mat.GetTextureOffset ( "_MainTex" ) + textureOffsetVector * Time.deltaTime );
	}
}
