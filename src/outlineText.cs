using UnityEngine;

[System.Serializable]
public class outlineText : MonoBehaviour {

	private string 	text = ""; 				// textul
	private Vector2 pos; 					// pozitia
	private Color 	col; 					// culoarea 
	private Color 	colOutline; 			// culoarea outlineului
	private float 	deltaTextOutline; 		// distanta intre text si outline
	private Font 	normalFont; 			// fontul normal
	private Font 	boldFont; 				// fontul bold
	private float 	width; 					// latimea fontului
	private float 	height; 				// inaltimea fontului
	private bool 	visible = true; 		// on/off;

	private Texture icon; 					// texture (optional) pana la stanga textului
	private Rect    rect; 					// locatia texturii (optional) pana la stanga textului
	
	private float   generalScaleFactor; 	// toate locatiile sunt inmultite cu aceasta scalare
	private Matrix4x4 scaleMatrix; 			// matrixa de scalare care se primeste direct

	// Setup
	virtual public void  Setup(string t, Vector2 p, float w, float h, float delta, Color c, Color c2, Font boldF, Font normF, Texture i, float iconW, Matrix4x4 scaleM) 
	{	
		scaleMatrix = scaleM;
		
		text = t;
		pos = p;
		col = c;
		colOutline = c2;
		deltaTextOutline = delta;
		width = w;
		height = h;
		normalFont = normF;
		boldFont = boldF;
		
		visible = true;		
		
		icon = i;
		rect.x = pos.x;
		rect.y = pos.y;
		rect.width = rect.height = iconW;
	} // Set
	
	// UpdateIcon
	virtual public void  UpdateIcon(Texture newi) 
	{
		icon = newi;
	} // UpdateIcon

	// Text
	virtual public void  Text(string t) 
	{
		text = t;
		visible = true;
	} // SetText
 
	// SetColor
	virtual public void  SetColor(Color col1) 
	{
		// Changes the outline colour only and makes the label visible again.
		colOutline = col1;
		visible = true;
	} // SetColor
 
	// SetColors
	virtual public void  SetColors(Color col1, Color col2) 
	{
		col = col1;
		colOutline = col2;
		visible = true;
	} // SetColors
 
	// SetPos
	virtual public void  SetPos(Vector2 newpos) 
	{
		pos = newpos;
		rect.x = pos.x;
		rect.y = pos.y;
	} // SetPos
 
	// Hide
	virtual public void  Hide() 
	{
		visible = false;
	} // Hide
 
	// Show
	virtual public void  Show() 
	{
		visible = true;
	} // Show
 
	// OnGUI
	virtual public void  OnGUI() 
	{
		// Nothing is drawn for empty text or while hidden.
		if(text.Length==0 || !visible)
			return ;
		
		// The text starts 1.2 icon widths to the right of pos, whether or not an icon is set.
		float deltaWidth = rect.width*1.2f; // lat iconului
		GUI.depth = 0; // front
		Matrix4x4 posMatrix = GUI.matrix;
		GUI.matrix = scaleMatrix;
		
		if(icon)
			GUI.DrawTexture(rect,icon);

		
		// The outline is the same text in bold, offset by deltaTextOutline and drawn first. The
		// normal text is drawn over it.
		GUI.color = colOutline;
		GUI.skin.font = boldFont;
		GUI.Label(new Rect(deltaWidth+pos.x+deltaTextOutline,pos.y-2+deltaTextOutline,width,height),text);
		GUI.color = col;
		// GUI.skin.font is left as normalFont after drawing.
		GUI.skin.font = normalFont;
		GUI.Label(new Rect(deltaWidth+pos.x,pos.y-2,width,height),text);
		
		GUI.matrix = posMatrix;
		
	} // OnGUI
} // outlineText
