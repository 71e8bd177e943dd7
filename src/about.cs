/*
 * Shows a scrolling about window of icons, headers, text labels and link buttons placed at fixed
 * rects inside a box; they drift vertically and fade out near the box edges. Start gets the
 * Player's audio source and hud and the optional MainMenu, and computes the screen scale. It also
 * finds the largest item y used for wrapping, then appends labels, headers and links returned by
 * fs calls under numbered keys. Update, only while shown, eases scrollSpeed toward a drag-driven
 * target and moves and wraps yOffset. OnGUI draws each item with an alpha from getTextAlpha.
 * ShowAbout switches visibility, restarts the fade-in and scroll position, and hides or restores
 * the hud stats.
 */
using UnityEngine;

// Contine toate textele din about

[System.Serializable]
public class about: MonoBehaviour
{
	public float yOffset; 										// offset dat pt tot textul
	public AudioClip sfxTap;									// sfx tap

	public Vector2 sizeAbout = new Vector2(840,470);
	public Rect  rectAboutText = new Rect(2, 15, 480, 360);
	public Texture linkBtnTexture;
	
	public GUIStyle windowSkin;
	public GUIStyle textWindowSkin;
	public GUIStyle butSkin;
	public Rect  posButClose = new Rect(250, 360, 100, 50);
	
	public GUIStyle textStyleHeader;
	public GUIStyle textStyleNormal;
	public GUIStyle textStyleLink;
	
	public Rect[] pos_textureIcons;								// posizitiile iconitelor
	public Texture[] textureIcons;								// iconite care sunt puse in stanga

	public Rect[] pos_textHeaders;								// posizitiile headerelor
	public string[] textHeaders;								// textul

	public Rect[] pos_textLabels;								// posizitiile labelsurilor
	public string[] textLabels;									// textul normal
	
	public Rect[] pos_textLinks;								// posizitiile linksurilor
	public string[] textLinks;									// textul linksurilor
	public string[] urlLinks;
	
	
	private AudioSource 	audioS;
	private hud 			theHud;
	private MainMenu mainMenu;
	
	private int  hReferinta = 470;
	private int  wReferinta = 840;
	private bool bShow;
	private Vector2  wh; 							// valori pt scalari rezolutie
	private float yOffsetMax;						// offset maxim
	private float zonaAlfa = 50; 					// the distance from the edges at which objects start to fade
	
	
	private float scrollSpeed = -10; 				// current scrolling speed
	private float targetScrollSpeed = -10; 			// target scrolling speed
	private float maxScrollSpeed = 350;
	private Vector2 startPosition; 
	private float overAllAlpha = 0;					// general alpha for all window

	// getTextAlpha: returneaza alpha pt text dependent de offsetul curent si distanta de la marginile cutiei
	virtual public float getTextAlpha(float y)
	{
		// Fades linearly across a zonaAlfa band at each edge. With zonaAlfa 50, y=25 gives
		// 1-25/50=0.5 and y<=0 gives 0. At the bottom, with height 360 and rect y 15, the band
		// starts at 295, so y=320 gives 1-(320+15+50-360)/50=0.5.
		if(y<zonaAlfa)
			return 1-Mathf.Clamp01((zonaAlfa-y)/zonaAlfa);
		else
		{
			if(y > rectAboutText.height-zonaAlfa-rectAboutText.y)
				return 1-Mathf.Clamp01((y+rectAboutText.y+zonaAlfa-rectAboutText.height)/zonaAlfa);
			else
				return 1;
		} // if
	} // getTextAlpha

	// Use this for initialization
	virtual public void Start () 
	{
		audioS = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
		GameObject c = GameObject.Find("MainMenuController");
		if(c)
			mainMenu = c.GetComponent<MainMenu>();

		wh = new Vector2(1.0f*Screen.width/wReferinta,1.0f*Screen.height/hReferinta);
		
		// caut pozitia maxima a textelor
		foreach(Rect pos in pos_textureIcons) 
			if(yOffsetMax < pos.y)
				yOffsetMax = pos.y;
		// yOffsetMax starts at 0, so it ends as the largest y across all four position arrays, or
		// 0 if none is positive. All four arrays must be non-null here.
		foreach(Rect pos in pos_textLabels) 
			if(yOffsetMax < pos.y)
				yOffsetMax = pos.y;
		foreach(Rect pos in pos_textHeaders) 
			if(yOffsetMax < pos.y)
				yOffsetMax = pos.y;
		foreach(Rect pos in pos_textLinks) 
			if(yOffsetMax < pos.y)
				yOffsetMax = pos.y;

		// LABELS
		int i;

		int j = 0;
		string myString = null;
		string myString2 = null;
		Rect myPos = new Rect();

		// i starts at the existing count, so loaded entries are appended after the ones set in the
		// Inspector. j counts keys from 0, and loading stops at the first empty text, so any gap
		// in the numbering ends the list. myPos is a struct, so each stored rect is its own copy.
		i = textLabels.GetLength(0);
		j=0;
		do
		{
			myString = fs.GetString("srvAboutTextLabel"+j, string.Empty);
			if(myString.Length>0)
			{
				myPos.x = fs.GetFloat("srvAboutPosTextLabelX"+j, 0);
				myPos.y = fs.GetFloat("srvAboutPosTextLabelY"+j, 0);
				myPos.width = fs.GetFloat("srvAboutPosTextLabelW"+j, 0);
				myPos.height = fs.GetFloat("srvAboutPosTextLabelH"+j, 0);

				System.Array.Resize(ref pos_textLabels,i+1);
				System.Array.Resize(ref textLabels,i+1);
				pos_textLabels[i] = myPos;
				textLabels[i++] = myString;
			} // if
			j++;
		} while(myString.Length>0);

		// HEADERS
		i = textHeaders.GetLength(0);
		j=0;
		do
		{
			myString = fs.GetString("srvAboutTextHeader"+j, string.Empty);
			if(myString.Length>0)
			{
				myPos.x = fs.GetFloat("srvAboutPosTextHeaderX"+j, 0);
				myPos.y = fs.GetFloat("srvAboutPosTextHeaderY"+j, 0);
				myPos.width = fs.GetFloat("srvAboutPosTextHeaderW"+j, 0);
				myPos.height = fs.GetFloat("srvAboutPosTextHeaderH"+j, 0);
				
				System.Array.Resize(ref pos_textHeaders,i+1);
				System.Array.Resize(ref textHeaders,i+1);
				pos_textHeaders[i] = myPos;
				textHeaders[i++] = myString;
			} // if
			j++;
		} while(myString.Length>0);


		// LINKS
		i = textLinks.GetLength(0);
		j=0;
		do
		{
			myString = fs.GetString("srvAboutTextLink"+j, string.Empty);
			// The URL is stored at the same index as its link text so that OnGUI can pair them; an
			// entry is added only when the text is non-empty.
			myString2 = fs.GetString("srvAboutTextLinkURL"+j, string.Empty);
			if(myString.Length>0)
			{
				myPos.x = fs.GetFloat("srvAboutPosTextLinkX"+j, 0);
				myPos.y = fs.GetFloat("srvAboutPosTextLinkY"+j, 0);
				myPos.width = fs.GetFloat("srvAboutPosTextLinkW"+j, 0);
				myPos.height = fs.GetFloat("srvAboutPosTextLinkH"+j, 0);
				
				System.Array.Resize(ref pos_textLinks,i+1);
				System.Array.Resize(ref textLinks,i+1);
				System.Array.Resize(ref urlLinks,i+1);
				pos_textLinks[i] = myPos;
				textLinks[i] = myString;
				urlLinks[i] = myString2;
				i++;
			} // if
			j++;
		} while(myString.Length>0);

	} // Start()

	// OnGUI
	virtual public void  OnGUI() 
	{
		if(!bShow)
			return;

		// The matrix is restored at the end of OnGUI so other GUI code draws unscaled.
		Matrix4x4 posMatrix = GUI.matrix;
		int i;
		Rect  pos;
		float pAlpha;
		Color guiCol;
		
		// Scales both axes by the height ratio only, keeping the box's aspect, and centres it. On
		// a 1680x940 screen wh.y is 2, so the box fills the screen at offset (0,0).
		GUI.matrix = Matrix4x4.TRS ( new Vector3( (Screen.width - sizeAbout.x*wh.y)/2, (Screen.height - sizeAbout.y* wh.y)/2) , Quaternion.identity, new Vector3 (wh.y,wh.y,wh.y));

		guiCol = GUI.color;
		guiCol.a = overAllAlpha;
		GUI.color = guiCol;
		GUI.Box(new Rect(0,0,sizeAbout.x,sizeAbout.y),"",windowSkin);
		// Inside the group, item rects are relative to rectAboutText and clipped to it, so each
		// item's y is compared against the box height in getTextAlpha.
		GUI.BeginGroup(rectAboutText); 
		
		// face icons
		for(i=0; i<textureIcons.Length; i++)
		{
			// pos_textureIcons must have at least as many entries as textureIcons.
			pos = pos_textureIcons[i];
			pos.y += yOffset;
			pAlpha = getTextAlpha(pos.y);
			guiCol = GUI.color;
			guiCol.a = pAlpha;
			GUI.color = guiCol;
			GUI.Label(pos, new GUIContent(textureIcons[i]),textStyleNormal);
		} // for
		
		// submenu headers
		for(i=0; i<textHeaders.Length; i++)
		{
			pos = pos_textHeaders[i];
			pos.y += yOffset;
			pAlpha = getTextAlpha(pos.y);
			guiCol = GUI.color;
			guiCol.a = pAlpha;
			GUI.color = guiCol;
			GUI.Label(pos, new GUIContent(textHeaders[i]),textStyleHeader);
		} // for
		
		// submenu labels
		for(i=0; i<textLabels.Length; i++)
		{
			pos = pos_textLabels[i];
			pos.y += yOffset;
			pAlpha = getTextAlpha(pos.y);
			guiCol = GUI.color;
			guiCol.a = pAlpha;
			GUI.color = guiCol;
			GUI.Label(pos, new GUIContent(textLabels[i]),textStyleNormal);
		} // for
		
		// submenu links
		for(i=0; i<textLinks.Length; i++)
		{
			pos = pos_textLinks[i];
			pos.y += yOffset;
			pAlpha = getTextAlpha(pos.y);
			guiCol = GUI.color;
			guiCol.a = pAlpha;
			GUI.color = guiCol;
			if(GUI.Button(pos, new GUIContent(textLinks[i],linkBtnTexture),textStyleLink)) 
			{
				audioS.PlayOneShot(sfxTap);
				Application.OpenURL(urlLinks[i]);
			}
		} // for
		
		
		GUI.EndGroup();
		
		// back button
		guiCol = GUI.color;
		// The back button is drawn at full alpha, outside the scrolling group and in box
		// coordinates.
		guiCol.a = 1;
		GUI.color = guiCol;
		if( GUI.Button(posButClose,"BACK",butSkin))
		{
			audioS.PlayOneShot(sfxTap);
			// With a MainMenu present the screen is popped through its coroutine; otherwise the
			// window hides itself.
			if(mainMenu)
				StartCoroutine(mainMenu.PopScreen());
			else
				ShowAbout(false);
		}
		GUI.matrix = posMatrix;
	} // OnGUI

	// Update is called once per frame
	virtual public void  Update() 
	{
		if(!bShow)
			return;
		
		float sens = 50;
		float tmpSpd;
		// Touch y is measured from the bottom, so dragging down gives a positive distance.
		// Dragging down half the screen sets the target to 10+350*0.5=185. With no single touch
		// the target is -10, a slow drift of the content upward.
		if(Input.touchCount==1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
				startPosition.y = Input.GetTouch (0).position.y; 
			else if (Input.GetTouch (0).phase == TouchPhase.Moved)
			{
				tmpSpd = startPosition.y-Input.GetTouch (0).position.y;
				if(tmpSpd>0) 
					targetScrollSpeed = 10+maxScrollSpeed*tmpSpd/Screen.height;
				else
					targetScrollSpeed = -10+maxScrollSpeed*tmpSpd/Screen.height;
			} // else if
		} // if
		else
			targetScrollSpeed = -10;

		// Easing is five times slower when idle (10) than while dragging (50).
		if(targetScrollSpeed==-10) sens = 10;
		
		// Fades the window in over about one second after it opens.
		if(overAllAlpha<1)
			overAllAlpha+=Time.deltaTime;

		// The ±1 band stops the speed from hunting around its target. Each step is
		// clamp(diff/4,1,30)*sens*dt. Going from 185 down to -10 while idle, 195/4 is clamped to
		// 30, giving 300 units per second.
		if(targetScrollSpeed+1 < scrollSpeed)
			scrollSpeed -= Mathf.Clamp((scrollSpeed-targetScrollSpeed)/4,1,30)*sens*Time.deltaTime;
		else if(targetScrollSpeed-1 > scrollSpeed)
			scrollSpeed += Mathf.Clamp((targetScrollSpeed-scrollSpeed)/4,1,30)*sens*Time.deltaTime;

		yOffset += scrollSpeed*Time.deltaTime;
		// When moving up and the last item has passed above the top, the content restarts from the
		// bottom of the box. When moving down past the bottom fade band, it jumps back so the last
		// item re-enters at the top.
		if(scrollSpeed<0)
		{
			if(yOffset<-1*yOffsetMax)
				yOffset	= rectAboutText.height;
		} else { // if
			if(yOffset>rectAboutText.height-zonaAlfa)
				yOffset	= -1*(yOffsetMax-zonaAlfa);
		} // else if
	} // Update()

	// isOpen: verific daca about-ul e afisat
	virtual public bool isOpen()
	{
		return bShow;
	} // isOpen
	
	// Toggle: comuta vizibilitatea
	virtual public void  Toggle() 
	{
		ShowAbout(!bShow);
	} // Toggle

	// ShowAbout: afiseaza/ascunde aboutul
	virtual public void  ShowAbout(bool show) 
	{
		// Repeated calls with the same state return here, so the fade and scroll position are not
		// restarted.
		if(bShow==show)
			return;
		bShow = show;
		overAllAlpha = 0;
		if(show)
		{
			// Opening starts the content at the edge of the bottom fade band.
			yOffset = rectAboutText.height-zonaAlfa;
			if(theHud)
				theHud.ShowHUDStats(false);
		}
		else if(theHud)
			theHud.ShowHUDStats(true);
	} // Show

} // about
