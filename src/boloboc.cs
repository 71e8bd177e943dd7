using UnityEngine;

// controleaza bula nivelare

[System.Serializable]
public class boloboc: MonoBehaviour {
	public Texture liquidTex; 						// tex lichid bula
	public Texture bulaTex; 						// tex bula
	public Texture cadranTex; 						// tex cadran bula
	public Texture glowTex; 						// tex glow
		
	/// <summary>
	/// Start overwrites this with the accMove on the Player-tagged object.
	/// </summary>
	public accMove accInput; 						// referinta la clasa care citeste acceleratia input
	private GUIStyle butSkin; 						// skin buton calibrare
	
	private bool glowEnabled; 						// glow persistent
	private bool glowEnabledOnce; 					// o singura data pulsu
	
	private Rect baseRect; 							// rectangle
	private Rect glowRect; 							// rectangle glow
	private bool bShow = true; 						// show/hide
	private float dGlowSize = 0; 					// marimea
	private float dGlowSizeMax; 					// marimea maxima
	private bool bGlowCountUp = true; 				// cresc sau descresc marimea ( sa fie un puls)
	
	// SetStyle: seteaza skinul. De folosit inainte de initializare ( in Awake )
	virtual public void  SetStyle(GUIStyle s) 
	{
		butSkin = s;
	}
	
	// Show: afiseaza/ascunde bolobocul
	virtual public void  Show(bool show) 
	{
		bShow = show;
	} // Show

	// SetPosSize: seteaza pozitia si dimensiunea bolobocului
	virtual public void  SetPosSize(Vector2 pos, float sz) 
	{
		baseRect.x = pos.x;
		baseRect.y = pos.y;
		baseRect.width = baseRect.height = sz;
		
		// The glow is 1.5 times the dial and centred on it. With sz 100 the glow is 150 and the
		// pulse grows to at most 25.
		glowRect.width = baseRect.width*1.5f;
		glowRect.height = baseRect.height*1.5f;
		glowRect.x = baseRect.x - baseRect.width*0.25f;
		glowRect.y = baseRect.y - baseRect.height*0.25f;
		
		dGlowSizeMax = glowRect.width/6;
	} // SetPosSize
	
	// Start: initializare referinta
	virtual public void  Start() 
	{
		accInput = GameObject.FindWithTag("Player").GetComponent<accMove>();
	} // Start
	
	// ShowGlow: seteaza glow-ul
	virtual public void  ShowGlow(bool show) 
	{
		glowEnabled = show;
	} // ShowGlow

	// OnGUI: deseneaza bulescul
	virtual public void  OnGUI() 
	{
		if(!bShow)
			return;
		// dimensiunea bulei
		float wBula = baseRect.width*0.3f;
		float hBula = baseRect.height*0.3f;
	
		// calculez valorile pt deplasarea bulei
		float x;
		float y;
		x = accInput.getRoll( );
		y = accInput.getPitch( );
		// Tilt magnitude clamped to 1, so the bubble never leaves the dial.
		float d = Mathf.Sqrt(x*x+y*y);
		if(d>1)
			d = 1;
		float u;
		u=0;
		// The quadrant branches turn (x, y) into a unit direction with the original signs. If
		// one axis is exactly 0 the other becomes its sign, a unit direction too.
		if(x==0 || y==0){ if(x!=0) x = x > 0 ? 1 : -1; if(y!=0) y = y > 0 ? 1 : -1; }
		else if(x>0)
		{
			if(y > 0)
			{
				u = Mathf.Atan(y/x);
				x = Mathf.Cos(u);
				y = Mathf.Sin(u);
			}
			else
			{
				u = Mathf.Atan(-y/x);
				x = Mathf.Cos(u);
				y = -Mathf.Sin(u);
			} // else
		} 
		else
		{ // x<0
			if(y > 0)
			{
				u = Mathf.Atan(-y/x);
				x = -Mathf.Cos(u);
				y = Mathf.Sin(u);
			}
			else
			{
				u = Mathf.Atan(y/x);
				x = -Mathf.Cos(u);
				y = -Mathf.Sin(u);
			} // else
		} // else if
		
		// cu atat mai mult marim pozitia de deplasare cu cat scade raza cadranului pt bula
		
		
		float maxPos = baseRect.width/2;
		// The centre moves by at most the dial radius minus half the bubble size, which keeps the
		// bubble inside the dial.
		Rect  bulaRect = new Rect(					
				baseRect.x + (maxPos) 		+(maxPos-wBula/2)*x*d - wBula/2,	// x bula
				baseRect.y + (maxPos) 		+(maxPos-hBula/2)*y*d - hBula/2,	// y bula
				wBula,															// width bula
				hBula															// height bula
		);

		float alpha;
		Color guiCol;

		// glow
		if(glowEnabled || glowEnabledOnce)
		{
			// daca e puls persistent sau doar 1 data
			if(bGlowCountUp)
			{
				// A one-shot pulse after calibration runs twice as fast as the persistent glow.
				dGlowSize += (!glowEnabledOnce?15:30)*Time.deltaTime;
				if(dGlowSize > dGlowSizeMax)
					bGlowCountUp = false;
			} else {
				dGlowSize -= (!glowEnabledOnce?15:30)*Time.deltaTime;
				if(dGlowSize < 0)
				{
					bGlowCountUp = true;
					// The one-shot pulse ends after one full grow and shrink cycle.
					glowEnabledOnce = false;
				} // if
			} // else
			
			alpha = dGlowSize/dGlowSizeMax;
			
			guiCol = GUI.color;
			guiCol.a = alpha;
			GUI.color = guiCol;
			GUI.DrawTexture(new Rect(glowRect.x-dGlowSize/2,glowRect.y-dGlowSize/2,glowRect.width+dGlowSize,glowRect.height+dGlowSize),glowTex);
			alpha = 1;
			guiCol = GUI.color;
			guiCol.a = alpha;
			GUI.color = guiCol;
		} // if

		// Tapping the dial calibrates and restarts the one-shot pulse from zero.
		if(GUI.Button(baseRect,"",butSkin)) //pt nivelare
		{
			accInput.Calibrate();
			dGlowSize = 0;
			bGlowCountUp = true;
			glowEnabledOnce = true;
		} // if
		// Draw order matters: liquid, then bubble, then dial frame on top.
		GUI.DrawTexture(baseRect,liquidTex);
		GUI.DrawTexture(bulaRect,bulaTex);
		GUI.DrawTexture(baseRect,cadranTex);
	} // OnGUI
}
