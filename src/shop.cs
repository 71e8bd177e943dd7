/*
 * Runs the in-game upgrade shop as an immediate-mode GUI panel. Start finds the player's
 * components and builds outlined tab labels. OnGUI then redraws the panel every pass and, for the
 * current tab, lists gadget upgrades, gold-ball offers or paint jobs, charging purchases to the
 * inventory wallet. Levels, the saved selection and one-time flags live in fs keys; each level
 * also has an "...Aparent" copy that only drives its icon, so AnimateLevel can flash it. A
 * purchase that lacks funds jumps to the gold tab and records cashNeeded, which ShpCumpara reduces
 * when a pack result string arrives. ShowShop pauses the level timer on open and runs the
 * level-unlock check on close.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class shop : MonoBehaviour {
	
	/// <summary>
	/// One-shot clips, all played through the player's AudioSource found in Start.
	/// </summary>
	public AudioClip sfxSwitchTab;
	public AudioClip sfxSwitchProd;
	public AudioClip sfxTap;
	public AudioClip sfxBuyUpgrade;
	public AudioClip sfxBuyLastUpgrade;
	public AudioClip sfxNotEnoughCash;
	public AudioClip sfxBuyCash;
	
	public Font fontNormal;
	public Font fontBold;
	
	public SignalSender onenterSignals;
	public SignalSender onexitSignals;
	
	/// <summary>
	/// Tab colours handed to the outlineText labels in Start; colGoldTab also tints the wallet
	/// label.
	/// </summary>
	public Color colOffTab;
	public Color colDefTab;
	public Color colSpecTab;
	public Color colGoldTab;
	public Color colPaintTab;
	
	public GUIStyle butSkin;
	public GUIStyle windowSkin;
	public GUIStyle butTab;
	public GUIStyle butTabActive;
	public GUIStyle labelSubtitlu;
	public GUIStyle bkDescriere;
	public GUIStyle butBuyStyle;
    public GUIStyle butBuyStyleGift;
    public GUIStyle butBuyStyleCoupon;
    public GUIStyle butSlotMare;
    public GUIStyle butSlotMareActive;
    public GUIStyle labelPret;
    public GUIStyle labelPretMic;
    public GUIStyle labelTitluAur;
    public GUIStyle labelFreeBallDone;
    public GUIStyle labelSubsol;
    public GUIStyle labelFreeBalls;
    public GUIStyle butFreeBalls;
	
	public Texture iconButClose;
	
	/// <summary>
	/// Icons drawn on the large and medium product slot buttons of each tab.
	/// </summary>
	public Texture iconGoldBall;
	public Texture iconForceField;
	public Texture iconEMP;
	public Texture iconGold0;
	public Texture iconGold1;
	public Texture iconGold2;
	public Texture iconGold3;
	public Texture iconInvi;
	public Texture iconBombShield;
	public Texture iconAirControl;
	public Texture iconNitro;
	public Texture iconLifeAdd;
	public Texture iconNoADS;
	public Texture iconOffensive;
	public Texture iconDeffensive;
	public Texture iconSpecials;
	public Texture iconGoldBalls;
	public Texture iconPaint;
	/// <summary>
	/// Paint icons are read in pairs: index curPaintPage * 2 + slot, so page 1 shows entries 2 and
	/// 3.
	/// </summary>
	public Texture[] iconPaintJobs;
	/// <summary>
	/// Textures applied to this object's renderer by the paint tab's apply buttons, using the same
	/// index as iconPaintJobs.
	/// </summary>
	public Texture[] paintJobs;
	public int curPaintPage = 0;
	/// <summary>
	/// Text keys passed to gConst.getText for the paint titles, indexed like iconPaintJobs.
	/// </summary>
	public string[] textPaintJobs;
	public Texture[] iconCurrency;
	/// <summary>
	/// Indexed by the stored "...Aparent" level, which runs from 0 to 4, so at least five entries
	/// are needed.
	/// </summary>
	public Texture[] levelIcons;
	
	SoundMgr sndMgr;
	hud theHud;
	GameController gameController;
	AudioSource audioS;
	/// <summary>
	/// Reference resolution; Start divides the screen size by it, and only the vertical factor wh.y
	/// is used to scale the panel.
	/// </summary>
	int hReferinta = 400;
	int wReferinta = 850;
	/// <summary>
	/// Visibility toggled only through ShowShop; OnGUI draws nothing but hides the labels while it
	/// is false.
	/// </summary>
	bool bShow = false;
	Vector2 wh = new Vector2( 0, 0 );
	/// <summary>
	/// Tab index: 0 offensive, 1 defensive, 2 specials, 3 gold, 4 paint.
	/// </summary>
	int curTab = 0;
	/// <summary>
	/// Selected product inside the tab; -1 means none, which the gold tab always uses.
	/// </summary>
	int curSlot = 0;
	/// <summary>
	/// Panel size in reference units, before the wh.y scale of the GUI matrix.
	/// </summary>
	public Vector2 sizeShop = new Vector2( 500, 400 );
	
	/// <summary>
	/// All rects below are in panel-local units, drawn under the scaled GUI matrix built in OnGUI.
	/// </summary>
	public Rect posTitlu = new Rect( 0, 5, 150, 25 );
	public Rect posButClose = new Rect( 0, 5, 60, 30 );
	public Rect posButOffens = new Rect( 10, 30, 60, 30 );
	public Rect posButDiffense = new Rect( 10, 70, 60, 30 );
	public Rect posButSpecial = new Rect( 10, 110, 60, 30 );
	public Rect posButGold = new Rect( 10, 150, 60, 30 );
	/// <summary>
	/// Outlined tab captions drawn by separate components, shown or hidden from OnGUI to follow
	/// bShow.
	/// </summary>
	outlineText textTabOff;
	outlineText textTabDef;
	outlineText textTabSpec;
	outlineText textTabGold;
	outlineText textTabPaint;
	outlineText textPortofelGold;
	
	public Rect posButPaint = new Rect( 10, 190, 60, 30 );
	
	public Rect posSubTitlu = new Rect( 10, 150, 153, 153 );
	/// <summary>
	/// Gadget titles: 0 and 1 for two-slot tabs, 2 to 4 for the three-slot specials layout, or
	/// curPaintPage * 2 + slot on the paint tab.
	/// </summary>
	public Rect[] posTitluGadgets;
	
	public Rect posDescriere = new Rect( 10, 150, 153, 153 );
	
	public Rect posSlotMare0 = new Rect( 10, 150, 153, 153 );
	public Rect posSlotMare1 = new Rect( 10, 150, 153, 153 );
	public Rect posLevSlotMare0 = new Rect( 158, 222, 140, 24 );
	public Rect posLevSlotMare1 = new Rect( 335, 222, 140, 24 );
	
	public Rect posSlotMediu0 = new Rect( 10, 150, 80, 80 );
	public Rect posSlotMediu1 = new Rect( 10, 150, 80, 80 );
	public Rect posSlotMediu2 = new Rect( 10, 150, 80, 80 );
	public Rect posSlotMediu3 = new Rect( 10, 150, 80, 80 );

	public Rect posSlotGold0 = new Rect( 10, 150, 120, 120 );
	public Rect posSlotGold1 = new Rect( 10, 150, 120, 120 );
	public Rect posSlotGold2 = new Rect( 10, 150, 120, 120 );
	public Rect posSlotGold3 = new Rect( 10, 150, 120, 120 );
	
	public Rect posLevSlotMediu1 = new Rect( 158, 222, 140, 24 );
	public Rect posLevSlotMediu3 = new Rect( 335, 222, 140, 24 );

	public Rect posButBuy = new Rect( 267, 308, 112, 49 );
	/// <summary>
	/// Upgrade/buy buttons, indexed the same way as posTitluGadgets for the gadget tabs.
	/// </summary>
	public Rect[] posposButBuyGadgets;
	
	public Rect posPriceSmare0 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSmare1 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSmic0 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSmic1 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSmic2 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSmic3 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSgold0 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSgold1 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSgold2 = new Rect( 158, 305, 100, 30 );
	public Rect posPriceSgold3 = new Rect( 158, 305, 100, 30 );
	
	public Rect posTitleGold0 = new Rect( 158, 305, 100, 30 );
	public Rect posTitleGold1 = new Rect( 158, 305, 100, 30 );
	public Rect posTitleGold2 = new Rect( 158, 305, 100, 30 );
	public Rect posTitleGold3 = new Rect( 158, 305, 100, 30 );
	
	public Rect posSubsolText = new Rect( 158, 305, 100, 30 );
	
	public Rect posButGoldPortofel = new Rect( 158, 305, 100, 30 );
	
	/// <summary>
	/// Text rows of the gold tab offers, indices 0 to 4.
	/// </summary>
	public Rect[] posTexteFreeGB;
	
	/// <summary>
	/// Buttons of the gold tab offers, indices 0 to 6; 5 and 6 are the server-enabled extra
	/// buttons.
	/// </summary>
	public Rect[] posButFreeGB;
	
	
	/// <summary>
	/// Reduced by each credited pack in ShpCumpara; -1 means no shortfall is pending.
	/// </summary>
	int cashNeeded = -1; // daca > 0, aratam la cat e nevoie ca sa dam rework
	bool closeOnEnoughCash = false; // inchidem shop-ul cand avem destui bani
	/// <summary>
	/// While set, only the offensive tab and the force-field slot react to clicks; the close button
	/// clears it.
	/// </summary>
	bool bTutorial = false;
	/// <summary>
	/// Seconds left while waiting on a purchase response; -1 means no wait, and Update counts it
	/// down.
	/// </summary>
	float responseFromGgl = -1;
	/// <summary>
	/// Set by BuyCurrentItem and consumed by the purchase block of the tab OnGUI draws next, acting
	/// on curSlot at that moment.
	/// </summary>
	bool gBuyCurItem = false;
	/// <summary>
	/// Read once in Start from I_LIFE_FEATURE; switches the specials tab from two large slots to
	/// three medium ones.
	/// </summary>
	bool isLifeFeaturePresent;
	
	/// <summary>
	/// Resets the time scale so the WaitForSeconds delays in AnimateLevel and the deltaTime
	/// countdown in Update run at normal speed.
	/// </summary>
	public virtual void Awake() {
		Time.timeScale = 1.0f;
	}
	
	public virtual Vector2 getSize() { return sizeShop; }
	
	/// <summary>
	/// On regaining focus while a wait is pending, shows the progress dialog again with the
	/// S_RESPONSE_GGL text.
	/// </summary>
	public virtual void OnApplicationFocus( bool focus ) {
	    if(focus && responseFromGgl != -1)
	        myUtilMgr.showProgressDialog(string.Empty, gConst.getText("S_RESPONSE_GGL"), true);
	}
	
	/// <summary>
	/// Only clears the countdown, so Update stops timing it out.
	/// </summary>
	public virtual void HideProgressDialog() {
	    responseFromGgl = -1;
	}
	
	// Use this for initialization
	public virtual void Start () {
		
		// Needs an object tagged Player; without one, player is null and the GetComponent calls
		// throw.
		GameObject player = GameObject.FindWithTag("Player");
		theHud = player.GetComponent<hud>();
		gameController = player.GetComponent<GameController>();
		audioS = player.GetComponent<AudioSource>();
		sndMgr = player.GetComponent<SoundMgr>();
		
		// Scale factors against the reference size, e.g. a 1700x800 screen gives (2, 2).
		wh.x = Screen.width * 1.0f / wReferinta;
		wh.y = Screen.height * 1.0f / hReferinta;
		
		isLifeFeaturePresent = gConst.getInt("I_LIFE_FEATURE") == 1;
		
		// Puts the close button 1.7 widths from the right edge: with 500 and 60 it lands at x =
		// 398.
		posButClose.x = sizeShop.x - 1.7f * posButClose.width;
		
		
		
		// Scales uniformly by wh.y, centres the panel horizontally and pins its bottom to the
		// screen bottom. For 1700x800 with a 500x400 panel: x = (1700 - 1000) / 2 = 350, y = 800 -
		// 800 = 0. OnGUI rebuilds the same matrix so labels and buttons line up.
		Matrix4x4 matUiText = Matrix4x4.TRS(new Vector3( ( Screen.width - sizeShop.x * wh.y ) / 2, Screen.height - sizeShop.y * wh.y ),
																							Quaternion.identity, new Vector3(wh.y, wh.y, wh.y));
		// Measures the caption so it can be centred vertically: y = button y + (button height -
		// text height) / 2.
		Vector2 sz = butTab.CalcSize(new GUIContent(gConst.getText("S_SHOP_TAB_OFF")));
		
		// Each Setup call adds a new outlineText component to this object, so the labels exist
		// only after Start has run once.
		textTabOff = (outlineText)gameObject.AddComponent( typeof( outlineText ) );
		textTabOff.Setup( gConst.getText("S_SHOP_TAB_OFF"), new Vector2(posButOffens.x + 8, posButOffens.y + (posButOffens.height - sz.y) / 2), 
										posButOffens.width,
										posButOffens.height,
										1.5f, Color.white, colOffTab, fontBold, fontNormal, iconOffensive, 22, matUiText );
		
		sz = butTab.CalcSize(new GUIContent(gConst.getText("S_SHOP_TAB_DEF")));
		textTabDef = (outlineText)gameObject.AddComponent( typeof( outlineText ) );
		textTabDef.Setup( gConst.getText("S_SHOP_TAB_DEF"), new Vector2(posButDiffense.x + 8, posButDiffense.y + (posButDiffense.height - sz.y) / 2), 
										posButDiffense.width,
										posButDiffense.height,
										1.5f, Color.white, colDefTab, fontBold, fontNormal, iconDeffensive, 22, matUiText );
										
		sz = butTab.CalcSize(new GUIContent(gConst.getText("S_SHOP_TAB_SPEC")));
		textTabSpec = (outlineText)gameObject.AddComponent( typeof( outlineText ) );
		textTabSpec.Setup( gConst.getText("S_SHOP_TAB_SPEC"), new Vector2(posButSpecial.x + 8, posButSpecial.y + (posButSpecial.height - sz.y) / 2), 
										posButSpecial.width,
										posButSpecial.height,
										1.5f, Color.white, colSpecTab, fontBold, fontNormal, iconSpecials, 22, matUiText );
										
		sz = butTab.CalcSize(new GUIContent(gConst.getText("S_SHOP_TAB_PAINT")));
		textTabPaint = (outlineText)gameObject.AddComponent( typeof( outlineText ) );
		textTabPaint.Setup( gConst.getText("S_SHOP_TAB_PAINT"), new Vector2(posButPaint.x + 8, posButPaint.y + (posButPaint.height - sz.y) / 2), 
										posButPaint.width,
										posButPaint.height,
										2.5f, Color.white, colPaintTab, fontNormal, fontNormal, iconPaint, 25, matUiText );										
		
		sz = butTab.CalcSize(new GUIContent(gConst.getText("S_SHOP_TAB_BALLS")));
		textTabGold = (outlineText)gameObject.AddComponent( typeof( outlineText ) );
		textTabGold.Setup( gConst.getText("S_SHOP_TAB_BALLS"), 
										new Vector2(posButGold.x + 8, posButGold.y + (posButGold.height - sz.y) / 2), 
										posButGold.width,
										posButGold.height,
										1.8f, colGoldTab, Color.white, fontBold, fontNormal, iconGoldBalls, 22, matUiText );
		
		// Copy of the gold colour at 30% alpha, used as the wallet label's second colour.
		Color c = colGoldTab;
		c.a = 0.3f;								
		textPortofelGold = (outlineText)gameObject.AddComponent( typeof( outlineText ) );
		// The single space is a placeholder; OnGUI replaces the text with the padded wallet amount
		// each pass.
		textPortofelGold.Setup( " ", 
										new Vector2(posButGoldPortofel.x, posButGoldPortofel.y), 
										posButGoldPortofel.width,
										posButGoldPortofel.height,
										0.5f, colGoldTab, c, fontBold, fontNormal, iconGoldBall, 20, matUiText );
	}
	
	/// <summary>
	/// Gold price for reaching levels 1 to 4, read from config. Any other level returns -1, which
	/// callers treat as full power: an item at level 4 asks for getPotatoes(5) and gets -1.
	/// </summary>
	public virtual int getPotatoes( int level ) {
		if (level == 1) return gConst.getInt("SH_POTATO_LEVEL1");
		if (level == 2) return gConst.getInt("SH_POTATO_LEVEL2");
		if (level == 3) return gConst.getInt("SH_POTATO_LEVEL3");
		if (level == 4) return gConst.getInt("SH_POTATO_LEVEL4");
		
		return -1;
	}
	
	/// <summary>
	/// Persisting the tab lets RestoreProductSelection reopen on it after the shop is closed or a
	/// gold pack is bought.
	/// </summary>
	public virtual void SetCurTab( int tab ) {
		fs.SetInt( "shpCurTab", tab );
		curTab = tab;
	}

	/// <summary>
	/// Persisted like the tab, so a later prompt can name the product that was being bought.
	/// </summary>
	public virtual void SetCurProd( int prod ) {
		fs.SetInt( "shpCurProd", prod );
		curSlot = prod;
	}
	
	/// <summary>
	/// Title shown in the buy prompt; the gold and paint tabs and unknown slots give "---". The
	/// parameters shadow the fields of the same names.
	/// </summary>
	public virtual string getProductTitle( int curTab, int curSlot) {
		string aux;
		if( curTab == 0 ) {
			if( curSlot == 0 ) {
				aux = gConst.getText("S_SHOP_TITLU_FORCE");
			} else if( curSlot == 1 ) {
				aux = gConst.getText("S_SHOP_TITLU_EMP");
			} else aux = "---";
		} else if( curTab == 1 ) {
			if( curSlot == 0 ) {
				aux = gConst.getText("S_SHOP_TITLU_INVI");
			} else if( curSlot == 1 ) {
				aux = gConst.getText("S_SHOP_TITLU_BSHIELD");
			} else aux = "---";
		} else if( curTab == 2 ) {
			if( curSlot == 0 ) {
				aux = "Air Control";
			} else if( curSlot == 1 ) {
				aux = "Nitro Spray";
			} else if( curSlot == 2 ) {
				aux = "Extra Life";
			} else aux = "---";
		} else aux = "---";

		return( aux );
	}
	
	/// <summary>
	/// Defers the purchase to OnGUI, which runs it inside the current tab's purchase block.
	/// </summary>
	public virtual void BuyCurrentItem() {
		gBuyCurItem = true;
	}
	
	/// <summary>
	/// Acts only if either key was ever stored; a missing one defaults to 0.
	/// </summary>
	public virtual void RestoreProductSelection(bool askToBuy) {
		if( fs.GetInt( "shpCurTab", -1 ) != -1 || fs.GetInt( "shpCurProd", -1 ) != -1 ) {
			curTab = fs.GetInt( "shpCurTab", 0 );
			curSlot = fs.GetInt( "shpCurProd", 0 );
			
			// The prompt title is taken before the gold-tab reset below, so it uses the stored
			// product.
			if( askToBuy ) {
				myUtilMgr.showGeneralAlert(getProductTitle(curTab, curSlot), gConst.getText("S_ENOUGH_GOLDB"),
																			"Yes", "No", "MSG_PROCEED_BUY_CUR_PROD", string.Empty, string.Empty, true );
			}
			
			// The gold tab has no product slots, so no selection is kept there.
			if( curTab == 3 ) {
				curSlot = -1;
			}
		}
	}
	
	/// <summary>
	/// Flashes the shown level between the old and new values, ending on level + 1. Delays are 0.2
	/// / q seconds per phase over four cycles (0.2, 0.1, 0.067, 0.05), about 0.83 s in total. A buy
	/// of the last level (from 3) sets the value directly.
	/// </summary>
	public virtual IEnumerator AnimateLevel( int level, string property ) {
		if( level == 3 ) {
			fs.SetInt( property, level + 1 );
			yield break;
		}
		
		int q = 1;
		while (true) {
			// Stops early if the stored value already passed level + 1, meaning a later purchase
			// started its own animation.
			if( fs.GetInt( property, level ) > level + 1) break;
		  fs.SetInt( property, level);
		  yield return new WaitForSeconds(0.2f/q);
		  fs.SetInt( property, level + 1);
		  yield return new WaitForSeconds(0.2f/q);
			q = q + 1;
			// q runs 1 to 4; after the fourth cycle it reaches 5 and the loop ends with the value
			// at level + 1.
			if( q >= 5 ) break;
	  }
	}
	
	/// <summary>
	/// Unity may call OnGUI several times per frame; a button returns true only on the pass that
	/// handles the click, so each purchase runs once.
	/// </summary>
	public virtual void OnGUI() {
		if( !bShow ) {
			textTabOff.Hide();
			textTabDef.Hide();
			textTabSpec.Hide();
			textTabGold.Hide();
			textTabPaint.Hide();
			textPortofelGold.Hide();
		} else {
			textTabOff.Show();
			textTabDef.Show();
			textTabSpec.Show();
			textTabGold.Show();
			textTabPaint.Show();
			textPortofelGold.SetPos( new Vector2(posButGoldPortofel.x, posButGoldPortofel.y) );
			int cash = inventory.CatiBani();
			string textAux = string.Empty;
			// Left-pads with spaces so short amounts line up: 57 becomes "   57", and 10000 or
			// more gets no padding.
			if( cash < 10 ) textAux = "    ";
			else if( cash < 100 ) textAux = "   ";
			else if( cash < 1000 ) textAux = "  ";
			else if( cash < 10000 ) textAux = " ";
			textPortofelGold.Text( textAux + cash );
			
			
			
			
			
			Matrix4x4 save;
			int p, x;
			bool cumparaAcum;
			
			// Saved so the scaled matrix applies only to the shop and is restored at the end.
			save = GUI.matrix;
			
			GUI.matrix = Matrix4x4.TRS( new Vector3( ( Screen.width - sizeShop.x * wh.y ) / 2, Screen.height - sizeShop.y * wh.y ),
																							Quaternion.identity, new Vector3(wh.y, wh.y, wh.y));
			
			GUI.Box( new Rect( 0, 0, sizeShop.x, sizeShop.y ), string.Empty, windowSkin );
			
			GUI.Label( posTitlu, "Research Laboratory" );
			
			// Closing runs ShowShop(false) first, which also triggers the level-unlock check.
			if( GUI.Button( posButClose, iconButClose, butSkin ) ) {
				audioS.PlayOneShot(sfxTap, 1.0f);
				ShowShop( false );
				bTutorial = false;
				// Closing during tutorial steps 1 to 3 sends the tutorial back to step 1; closing
				// at step 4 completes it, and the completion flag is saved at once.
				if( theHud && theHud.getTutorialShopStep() > 0 && theHud.getTutorialShopStep() < 4 ) {
					theHud.setTutorialShopStep(1);
				} else if( theHud && theHud.getTutorialShopStep() == 4 ) {
					theHud.setTutorialShopStep(5);
					theHud.RefreshButtonsVisibility();
					fs.SetInt("tutShopComplete", 1);
					fs.FlushSave();
				}
			}
			
			// The offensive tab stays clickable during the tutorial; the other tabs are still
			// drawn, but the trailing !bTutorial ignores their clicks.
			if( GUI.Button( posButOffens, string.Empty, curTab != 0 ? butTab : butTabActive ) ) {
				audioS.PlayOneShot(sfxSwitchTab, 1.0f);
				SetCurTab( 0 );
				SetCurProd( 0 );
				
				bIsFreeCashTab = false;
			}
			if( GUI.Button( posButDiffense, string.Empty, curTab != 1 ? butTab : butTabActive ) && !bTutorial ) {
				SetCurTab( 1 );
				SetCurProd( 0 );
				
				bIsFreeCashTab = false;
				
				audioS.PlayOneShot(sfxSwitchTab, 1.0f);
			}
			if( GUI.Button( posButSpecial, string.Empty, curTab != 2 ? butTab : butTabActive ) && !bTutorial ) {
				SetCurTab( 2 );
				SetCurProd( 0 );
				
				bIsFreeCashTab = false;
				
				audioS.PlayOneShot(sfxSwitchTab, 1.0f);
			}
			// Assigns curSlot directly, so the persisted product stays as it was; the shortfall
			// banner is cleared.
			if( GUI.Button( posButGold, string.Empty, curTab != 3 ? butTab : butTabActive ) && !bTutorial ) {
				SetCurTab( 3 );
				
				curSlot = -1;
				cashNeeded = -1;
				
				bIsFreeCashTab = false;
				
				audioS.PlayOneShot(sfxSwitchTab, 1.0f);
			}
			// Persists product 0 but leaves -1 in memory; the paint tab code resets it to 0 on the
			// next draw.
			if( GUI.Button( posButPaint, string.Empty, curTab != 4 ? butTab : butTabActive ) && !bTutorial ) {
				SetCurTab( 4 );
				
				SetCurProd( 0 );
				
				curSlot = -1;
				
				bIsFreeCashTab = false;
				
				audioS.PlayOneShot(sfxSwitchTab, 1.0f);
			}
			
			// Set by an upgrade button this pass; combined with gBuyCurItem to trigger the
			// purchase block.
			cumparaAcum = false;
			
			GUI.contentColor = Color.white;
			switch( curTab ) {
				case 0: { // OFFENSIVE
					
					// The first draw of this tab during tutorial step 2 advances to step 3 and
					// selects the force field.
					if( bTutorial ) {
						if( theHud.getTutorialShopStep() == 2 ) {
							theHud.setTutorialShopStep(3);
							SetCurProd(0);
						}
					
					}
					
					// Any other saved slot, such as -1 from the gold tab, is mapped back to the
					// first slot.
					if( curSlot != 0 && curSlot != 1 ) SetCurProd( 0 );
					
					if( GUI.Button( posSlotMare0, iconForceField, curSlot == 0 ? butSlotMareActive : butSlotMare ) ) {
						SetCurProd( 0 );
						audioS.PlayOneShot(sfxSwitchProd, 1.0f);
					}
					
					// Uses the "...Aparent" copy so AnimateLevel can flash the icon while the real
					// level is already raised.
					GUI.DrawTexture( posLevSlotMare0, levelIcons[fs.GetInt("campFortaAparent", 0)] );
					
					p = getPotatoes(fs.GetInt( "campForta", 0 ) + 1);
					// In the tutorial the first force-field level costs 0.
					if(bTutorial)
						if( fs.GetInt( "campForta", 0 ) == 0 ) p = 0;
					
					// Here a 0 price from the tutorial still shows as a price; only -1 (maxed)
					// shows the full-power text.
					if( p >= 0 )
						GUI.Label( posPriceSmare0, new GUIContent(" " + p, iconGoldBall), labelPret );
					else
						GUI.Label( posPriceSmare0, gConst.getText("S_GADGET_FULL_POWER"), labelPret );
						
					GUI.Label( posTitluGadgets[0], gConst.getText("S_SHOP_TITLU_FORCE"), labelSubtitlu );
					
					
					// The EMP slot ignores clicks during the tutorial.
					if( GUI.Button( posSlotMare1, iconEMP, curSlot == 1 ? butSlotMareActive : butSlotMare ) && !bTutorial ) {
						SetCurProd( 1 );
						audioS.PlayOneShot(sfxSwitchProd, 1.0f);
					}
					
					GUI.DrawTexture( posLevSlotMare1, levelIcons[fs.GetInt("campElectroAparent", 0)] );
					
					p = getPotatoes(fs.GetInt( "campElectro", 0 ) + 1);
					if( p > 0 )
						GUI.Label( posPriceSmare1, new GUIContent(" " + p, iconGoldBall), labelPret );
					else
						GUI.Label( posPriceSmare1, gConst.getText("S_GADGET_FULL_POWER"), labelPret );
						
					GUI.Label( posTitluGadgets[1], gConst.getText("S_SHOP_TITLU_EMP"), labelSubtitlu );
					
					// The upgrade button shows only below level 4, and clicking it also selects
					// the slot. The selected slot's description shows, with DESC_0 formatted from
					// the current level.
					p = fs.GetInt( "campForta", 0 );
					if( p < 4 ) {
						if( GUI.Button( posposButBuyGadgets[0], gConst.getText("S_SHOP_UPGRADE"), butBuyStyle ) ) {
							SetCurProd( 0 );
							cumparaAcum = true;
							myUtilMgr.trackEv( "lab", "try", "0_0" );
						}
						if( curSlot == 0 )
							GUI.Label( posDescriere, gConst.getText("S_SHOP_FORCE_F_DESC_0", p), bkDescriere );
					} else {
						if( curSlot == 0 )
							GUI.Label( posDescriere, gConst.getText("S_SHOP_FORCE_F_DESC_1"), bkDescriere );
					}
					
					p = fs.GetInt( "campElectro", 0 );
					if( p < 4 ) {
						if( GUI.Button( posposButBuyGadgets[1], gConst.getText("S_SHOP_UPGRADE"), butBuyStyle ) ) {
							SetCurProd( 1 );
							cumparaAcum = true;
							myUtilMgr.trackEv( "lab", "try", "0_1" );
						}
						if( curSlot == 1 )
							GUI.Label( posDescriere, gConst.getText("S_SHOP_FORCE_EMP_DESC_0", p), bkDescriere );
					} else {
						if( curSlot == 1 )
							GUI.Label( posDescriere, gConst.getText("S_SHOP_FORCE_EMP_DESC_1"), bkDescriere );
					}
					
					// The block acts on curSlot, not on which button was pressed; the buttons call
					// SetCurProd first, so the two match.
					if( cumparaAcum || gBuyCurItem ) {
						gBuyCurItem = false;
						cumparaAcum = false;
						if( curSlot == 0 ) {
							p = fs.GetInt( "campForta", 0 );
							x = getPotatoes(p + 1);
							
							if(bTutorial)
								if( fs.GetInt( "campForta", 0 ) == 0 ) x = 0;
							
							// On success the stored level rises at once, and the icon animates
							// from the old level.
							if( inventory.CatiBani() >= x ) {
								fs.SetInt( "campForta", p + 1 );
								StartCoroutine(AnimateLevel(p, "campFortaAparent"));
								inventory.Venit(-x);
								audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
								myUtilMgr.trackEv( "lab", "ok", "0_0" );
								
								if( theHud && theHud.getTutorialShopStep() == 3 ) {
									theHud.setTutorialShopStep(4);
								}
							} else {
								// At tutorial step 3 the first level is granted even without
								// enough gold, and nothing is deducted.
								if( theHud && theHud.getTutorialShopStep() == 3 ) {
									theHud.setTutorialShopStep(4);
									StartCoroutine( AnimateLevel( 0, "campFortaAparent" ) );
									fs.SetInt( "campForta", 1 );
								} else {
									audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
									// Shortfall shown on the gold tab, e.g. price 150 with 90 in
									// the wallet gives 60. curTab and curSlot are set directly
									// rather than persisted, so the saved tab and product still
									// point at this item for RestoreProductSelection after a pack
									// is bought.
									cashNeeded = x - inventory.CatiBani();
									curTab = 3;
									curSlot = -1;
								}
							}
						} else if( curSlot == 1 ) {
							p = fs.GetInt( "campElectro", 0 );
							x = getPotatoes(p + 1);
							
							if( inventory.CatiBani() >= x ) {
								fs.SetInt( "campElectro", p + 1 );
								inventory.Venit(-x);
								audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
								StartCoroutine(AnimateLevel(p, "campElectroAparent"));
								
								myUtilMgr.trackEv( "lab", "ok", "0_1" );
							} else {
								cashNeeded = x - inventory.CatiBani();
								curTab = 3;
								curSlot = -1;
								
								audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
							}
						}
						// Every purchase attempt is saved at once, successful or not.
						fs.FlushSave();
					}
				}
				break;
			// Same flow as the offensive tab, without tutorial handling; the invalid-slot reset
			// here is not persisted.
			case 1: { // DEFENSIVE
				if( curSlot != 0 && curSlot != 1 ) curSlot = 0;
				if( GUI.Button( posSlotMare0, iconInvi, curSlot == 0 ? butSlotMareActive : butSlotMare ) ) {
					SetCurProd( 0 );
					audioS.PlayOneShot(sfxSwitchProd, 1.0f);
				}
				
				GUI.DrawTexture( posLevSlotMare0, levelIcons[fs.GetInt("invizibilitateAparent", 0)] );
				
				// Unlike the force field, a price of 0 here would also show the full-power text.
				p = getPotatoes(fs.GetInt( "invizibilitate", 0 ) + 1);
				if( p > 0 )
						GUI.Label( posPriceSmare0, new GUIContent(" " + p, iconGoldBall), labelPret );
					else
						GUI.Label( posPriceSmare0, gConst.getText("S_GADGET_FULL_POWER"), labelPret );
				
				if( GUI.Button( posSlotMare1, iconBombShield, curSlot == 1 ? butSlotMareActive : butSlotMare ) ) {
					SetCurProd( 1 );
					audioS.PlayOneShot(sfxSwitchProd, 1.0f);
				}
				
				GUI.DrawTexture( posLevSlotMare1, levelIcons[fs.GetInt("nivelScutBombaAparent", 0)] );
				p = getPotatoes(fs.GetInt( "nivelScutBomba", 0 ) + 1);
				if( p > 0 )
					GUI.Label( posPriceSmare1, new GUIContent(" " + p, iconGoldBall), labelPret );
				else
					GUI.Label( posPriceSmare1, gConst.getText("S_GADGET_FULL_POWER"), labelPret );
				   
				GUI.Label( posTitluGadgets[0], gConst.getText("S_SHOP_TITLU_INVI"), labelSubtitlu );
				GUI.Label( posTitluGadgets[1], gConst.getText("S_SHOP_TITLU_BSHIELD"), labelSubtitlu );
				
				// Cleared again here, though it was already reset before the switch.
				cumparaAcum = false;
				p = fs.GetInt( "invizibilitate", 0 );
				if( p < 4 ) {
					if( GUI.Button( posposButBuyGadgets[0], gConst.getText("S_SHOP_UPGRADE"), butBuyStyle ) ) {
						SetCurProd( 0 );
						cumparaAcum = true;
						myUtilMgr.trackEv( "lab", "try", "1_0" );
					}
					if( curSlot == 0 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_INVI_DESC_0", p), bkDescriere );
				} else {
					if( curSlot == 0 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_INVI_DESC_1"), bkDescriere );
				}
				
				p = fs.GetInt( "nivelScutBomba", 0 );
				if( p < 4 ) {
					if( GUI.Button( posposButBuyGadgets[1], gConst.getText("S_SHOP_UPGRADE"), butBuyStyle ) ) {
						SetCurProd( 1 );
						cumparaAcum = true;
						myUtilMgr.trackEv( "lab", "try", "1_1" );
					}
					if( curSlot == 1 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_BOMB_SHIELD_DESC_0", p), bkDescriere );
				} else {
					if( curSlot == 1 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_BOMB_SHIELD_DESC_1"), bkDescriere );
				}
				
				if( cumparaAcum || gBuyCurItem ) {
					gBuyCurItem = false;
					cumparaAcum = false;
					if( curSlot == 0 ) {
						p = fs.GetInt( "invizibilitate", 0 );
						x = getPotatoes(p + 1);
						if( inventory.CatiBani() >= x ) {
							fs.SetInt( "invizibilitate", p + 1 );
							inventory.Venit(-x);
							audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
							StartCoroutine(AnimateLevel(p, "invizibilitateAparent"));
							myUtilMgr.trackEv( "lab", "ok", "1_0" );
						} else {
							cashNeeded = x - inventory.CatiBani();
							curTab = 3;
							curSlot = -1;
							
							audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
						}
					} else if( curSlot == 1 ) {
						p = fs.GetInt( "nivelScutBomba", 0 );
						x = getPotatoes(p + 1);
						if( inventory.CatiBani() >= x ) {
							fs.SetInt( "nivelScutBomba", p + 1 );
							inventory.Venit(-x);
							audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
							StartCoroutine(AnimateLevel(p, "nivelScutBombaAparent"));
							myUtilMgr.trackEv( "lab", "ok", "1_1" );
						} else {
							cashNeeded = x - inventory.CatiBani();
							curTab = 3;
							curSlot = -1;
							
							audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
						}
					}
					
					fs.FlushSave();
				}
			}	 
				break;
			case 2: { // Specials
				// Three slots are valid here because the extra-life slot exists when the life
				// feature is on.
				if( curSlot != 0 && curSlot != 1 && curSlot != 2 ) curSlot = 0;
				// With the life feature the tab uses the medium slots and small price labels;
				// without it, the two large slots like the other gadget tabs.
				if( GUI.Button( !isLifeFeaturePresent ? posSlotMare0 : posSlotMediu0, iconAirControl, curSlot == 0 ? butSlotMareActive : butSlotMare ) ) {
					SetCurProd( 0 );
					audioS.PlayOneShot(sfxSwitchProd, 1.0f);
				}
				
				p = getPotatoes(fs.GetInt( "controlaerian", 0 ) + 1);
				// Air control is shown and charged at 10 below the level price, nitro at 30 above
				// it; with a level price of 100 that is 90 and 130. The p > 0 test runs on the
				// base price, before the offset.
				if( p > 0 )
						GUI.Label( !isLifeFeaturePresent ? posPriceSmare0 : posPriceSmic0, new GUIContent(" " + (p - 10), iconGoldBall), !isLifeFeaturePresent ? labelPret : labelPretMic );
					else
						GUI.Label( !isLifeFeaturePresent ? posPriceSmare0 : posPriceSmic0, gConst.getText("S_GADGET_FULL_POWER"), !isLifeFeaturePresent ? labelPret : labelPretMic );
				
				GUI.DrawTexture( !isLifeFeaturePresent ? posLevSlotMare0 : posLevSlotMediu1, levelIcons[fs.GetInt("controlaerianAparent", 0)] );
				
				if( GUI.Button( !isLifeFeaturePresent ? posSlotMare1 : posSlotMediu1, iconNitro, curSlot == 1 ? butSlotMareActive : butSlotMare ) ) {
					SetCurProd( 1 );
					audioS.PlayOneShot(sfxSwitchProd, 1.0f);
				}
				
				p = getPotatoes(fs.GetInt( "incetinitor", 0 ) + 1);
				if( p > 0 )
					GUI.Label( !isLifeFeaturePresent ? posPriceSmare1 : posPriceSmic1, new GUIContent(" " + (p + 30), iconGoldBall), !isLifeFeaturePresent ? labelPret : labelPretMic );
				else
					GUI.Label( !isLifeFeaturePresent ? posPriceSmare1 : posPriceSmic1, gConst.getText("S_GADGET_FULL_POWER"), !isLifeFeaturePresent ? labelPret : labelPretMic );
				   
				GUI.DrawTexture( !isLifeFeaturePresent ? posLevSlotMare1 : posLevSlotMediu3, levelIcons[fs.GetInt("incetinitorAparent", 0)] );
				
				if( isLifeFeaturePresent ) {
					if( GUI.Button( posSlotMediu2, iconLifeAdd, curSlot == 2 ? butSlotMareActive : butSlotMare ) ) {
						SetCurProd( 2 );
						audioS.PlayOneShot(sfxSwitchProd, 1.0f);
					}
					// Extra life has no level cap; its price grows with the pool: pool 2 and
					// NEW_LIFE_PRICE_Q 50 give (2 + 1) * 50 = 150.
					GUI.Label( posPriceSmic2, 
								new GUIContent(
									" " + ( (fs.GetInt("poolVieti") + 1) * gConst.getInt("NEW_LIFE_PRICE_Q") ), iconGoldBall), 
							labelPretMic );
					// The specials titles are fixed English strings, not text keys.
					GUI.Label( posTitluGadgets[4], "Extra Life", labelSubtitlu );
				}
				
				GUI.Label( !isLifeFeaturePresent ? posTitluGadgets[0] : posTitluGadgets[2], "Air Control", labelSubtitlu );
				GUI.Label( !isLifeFeaturePresent ? posTitluGadgets[1] : posTitluGadgets[3], "Nitro Spray", labelSubtitlu );
				
				cumparaAcum = false;
				p = fs.GetInt( "controlaerian", 0 );
				if( p < 4 ) {
					if( GUI.Button( !isLifeFeaturePresent ? posposButBuyGadgets[0] : posposButBuyGadgets[2], gConst.getText("S_SHOP_UPGRADE"), butBuyStyle ) ) {
						SetCurProd( 0 );
						cumparaAcum = true;
						myUtilMgr.trackEv( "lab", "try", "2_0" );
					}
					if( curSlot == 0 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_AIRCTRL_DESC_0", p), bkDescriere );
				} else {
					if( curSlot == 0 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_AIRCTRL_DESC_1"), bkDescriere );
				}
				
				p = fs.GetInt( "incetinitor", 0 );
				if( p < 4 ) {
					if( GUI.Button( !isLifeFeaturePresent ? posposButBuyGadgets[1] : posposButBuyGadgets[3], gConst.getText("S_SHOP_UPGRADE"), butBuyStyle ) ) {
						SetCurProd( 1 );
						cumparaAcum = true;
						myUtilMgr.trackEv( "lab", "try", "2_1" );
					}
					if( curSlot == 1 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_NITRO_DESC_0", p), bkDescriere );
				} else {
					if( curSlot == 1 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_NITRO_DESC_1"), bkDescriere );
				}
				
				if( isLifeFeaturePresent ) {
					if( GUI.Button( posposButBuyGadgets[4], gConst.getText("S_SHOP_BUY"), butBuyStyle ) ) {
						SetCurProd( 2 );
						cumparaAcum = true;
						myUtilMgr.trackEv( "lab", "try", "2_2" );
					}
					if( curSlot == 2 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_LIFEPOOL_DESC_0", fs.GetInt("poolVieti")), bkDescriere );
				}
				
				if( cumparaAcum || gBuyCurItem ) {
					gBuyCurItem = false;
					cumparaAcum = false;
					if( curSlot == 0 ) {
						p = fs.GetInt( "controlaerian", 0 );
						// Must match the -10 offset used for the displayed price.
						x = getPotatoes(p + 1) - 10;
						if( inventory.CatiBani() >= x ) {
							fs.SetInt( "controlaerian", p + 1 );
							inventory.Venit(-x);
							audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
							StartCoroutine(AnimateLevel(p, "controlaerianAparent"));
							myUtilMgr.trackEv( "lab", "ok", "2_0" );
						} else {
							cashNeeded = x - inventory.CatiBani();
							curTab = 3;
							curSlot = -1;
							
							audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
						}
					} else if( curSlot == 1 ) {
						p = fs.GetInt( "incetinitor", 0 );
						// Must match the +30 offset used for the displayed price.
						x = getPotatoes(p + 1) + 30;
						if( inventory.CatiBani() >= x ) {
							fs.SetInt( "incetinitor", p + 1 );
							// Lets the running level timer pick up the new level straight away.
							if( gameController ) gameController.updateTimerSpeedFactor();
							inventory.Venit(-x);
							audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
							StartCoroutine(AnimateLevel(p, "incetinitorAparent"));
							myUtilMgr.trackEv( "lab", "ok", "2_1" );
						} else {
							cashNeeded = x - inventory.CatiBani();
							curTab = 3;
							curSlot = -1;
							
							audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
						}
					} else if( curSlot == 2 ) {
						// Same formula as the displayed life price.
						x = (fs.GetInt("poolVieti") + 1) * gConst.getInt("NEW_LIFE_PRICE_Q");
						if( inventory.CatiBani() >= x ) {
							fs.SetInt( "poolVieti", fs.GetInt("poolVieti") + 1);
							// The player's lives are set to the new pool size, not just increased
							// by one.
							fs.SetInt( "vietiPlayer", fs.GetInt("poolVieti"));
							inventory.Venit(-x);
							audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
							myUtilMgr.trackEv( "lab", "ok", "2_2" );
						} else {
							cashNeeded = x - inventory.CatiBani();
							curTab = 3;
							curSlot = -1;
							
							audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
						}
					}
					
					fs.FlushSave();
				}
			}
				break;
			case 3: { // GOLD ITEMS
				// Each offer opens the related page or screen and records the attempt; apart from
				// the blog, no gold is credited here. The empty label with labelFreeBallDone
				// overlays a done mark once the matching fs flag is 1.
				GUI.Label( posTexteFreeGB[0], gConst.getText("S_FB_TELL_FRIENDS_DESC_GIFT_SHOP"), labelFreeBalls );
				if( fs.GetInt( "FBpost", 0 ) == 1 ) GUI.Label( posTexteFreeGB[0], string.Empty, labelFreeBallDone );
				if( GUI.Button( posButFreeGB[0], "+" + gConst.getInt("FB_SHARE_GIFT"), butFreeBalls ) ) {
					audioS.PlayOneShot(sfxTap, 1.0f);
					myUtilMgr.openFacebook();
					myUtilMgr.trackEv("fb", "share", "frbls_try");
				}
				
				GUI.Label( posTexteFreeGB[1], gConst.getText("S_TW_TELL_FRIENDS_DESC_GIFT_SHOP"), labelFreeBalls );
				if( fs.GetInt( "Tweeter", 0 ) == 1 ) GUI.Label( posTexteFreeGB[1], string.Empty, labelFreeBallDone );
				if( GUI.Button( posButFreeGB[1], "+" + gConst.getInt("TW_SHARE_GIFT"), butFreeBalls ) ) {
					audioS.PlayOneShot(sfxTap, 1.0f);
					myUtilMgr.openTweeter();
					myUtilMgr.trackEv("tw", "share", "frbls_try");
				}
				
				GUI.Label( posTexteFreeGB[2], gConst.getText("S_AHIEVE_GIFT_SHOP"), labelFreeBalls );
				if( GUI.Button( posButFreeGB[2], "+" + gConst.getInt("I_AHIEVE_GIFT_SHOP"), butFreeBalls ) ) {
					audioS.PlayOneShot(sfxTap, 1.0f);
					myUtilMgr.displaySLAchieveScreen();
					myUtilMgr.trackEv("ach", "load", "frbls");
				}
				
				GUI.Label( posTexteFreeGB[3], gConst.getText("S_GGL_SHARE_GIFT_SHOP"), labelFreeBalls );
				if( fs.GetInt( "GogPls", 0 ) == 1 ) GUI.Label( posTexteFreeGB[3], string.Empty, labelFreeBallDone );
				if( GUI.Button( posButFreeGB[3], "+" + gConst.getInt("GG_SHARE_GIFT"), butFreeBalls ) ) {
					audioS.PlayOneShot(sfxTap, 1.0f);
					myUtilMgr.openGoogPlus();
				}
				
				GUI.Label( posTexteFreeGB[4], gConst.getText("S_VISITBLOG_GIFT_SHOP"), labelFreeBalls );
				// Once the key exists, the button only reopens the blog. The first click credits
				// I_BLOG_REW once and sets the key, so the reward cannot repeat.
				if( fs.GetInt("openedSelreliaBlog", -1) != -1 ) {
					GUI.Label( posTexteFreeGB[4], string.Empty, labelFreeBallDone );
					if( GUI.Button( posButFreeGB[4], "+" + gConst.getInt("I_BLOG_REW"), butFreeBalls ) ) {
						audioS.PlayOneShot(sfxTap, 1.0f);
						myUtilMgr.displaySelreliaBlog();
						fs.SetInt("openedSelreliaBlog", 1);
						myUtilMgr.trackEv("misc", "alblog", "frbls");
					}
				} else {
					if( GUI.Button( posButFreeGB[4], "+" + gConst.getInt("I_BLOG_REW"), butFreeBalls ) ) {
						audioS.PlayOneShot(sfxTap, 1.0f);
						myUtilMgr.displaySelreliaBlog();
						fs.SetInt("openedSelreliaBlog", 1);
						myUtilMgr.showGiftReward(gConst.getText("S_POST_BLOG_REWARD"));
						myUtilMgr.trackEv("misc", "alblog", "reward");
						inventory.Venit(gConst.getInt("I_BLOG_REW"));
					}
				}
				
				// The && means these buttons are not drawn at all unless the server-set fs flag is
				// 1.
				if( fs.GetInt("srvIsButTJVisible", 0) == 1 && GUI.Button( posButFreeGB[5], "Free Balls", butBuyStyleGift ) ) {
					audioS.PlayOneShot(sfxTap, 1.0f);
					myUtilMgr.trackEv("misc", "freeballs", "open");
					myUtilMgr.showTapJoyOffers();
				}
				
				if( fs.GetInt("srvIsButCouponVisible", 0) == 1 && GUI.Button( posButFreeGB[6], "Coupon", butBuyStyleCoupon ) ) {
					audioS.PlayOneShot(sfxTap, 1.0f);
					myUtilMgr.trackEv("misc", "coupon", "open");
					myUtilMgr.showCouponAlert(string.Empty, "Enter your coupon code:",
																	"Use", "Cancel", "MSG_USECOUPON", string.Empty );
				}
				
				// Shows the gold still missing for the item that sent the player here.
				if( cashNeeded > 0 )
					GUI.Label( posSubTitlu, gConst.getText("S_SHOP_NEED_CASH", cashNeeded), labelSubtitlu );	
			}	
				break;
			case 4: { // PAINT JOBS
				// Paint jobs come two per page; the index is curPaintPage * 2 + slot, so page 1
				// slot 1 uses entry 3 and key "cumparatVopsea3".
				if( curSlot != 0 && curSlot != 1 ) curSlot = 0;
				if( GUI.Button( posSlotMare0, iconPaintJobs[curPaintPage * 2 + 0], curSlot == 0 ? butSlotMareActive : butSlotMare ) ) {
					SetCurProd( 0 );
					audioS.PlayOneShot(sfxSwitchProd, 1.0f);
				}
				
				// A paint job costs 10 until its key is non-zero; owned ones show no price.
				p = fs.GetInt( "cumparatVopsea" + (curPaintPage * 2 + 0), 0 ) != 0 ? 0 : 10;
				if( p > 0 )
					GUI.Label( posPriceSmare0, new GUIContent( " " + p, iconGoldBall ), labelPret );
				   
				GUI.Label( posTitluGadgets[curPaintPage * 2 + 0], gConst.getText(textPaintJobs[curPaintPage * 2 + 0]), labelSubtitlu );
				
				if( GUI.Button( posSlotMare1, iconPaintJobs[curPaintPage * 2 + 1], curSlot == 1 ? butSlotMareActive : butSlotMare ) ) {
					SetCurProd( 1 );
					audioS.PlayOneShot(sfxSwitchProd, 1.0f);
				}
				p = fs.GetInt( "cumparatVopsea" + (curPaintPage * 2 + 1), 0 ) != 0 ? 0 : 10;
				if( p > 0 )
						GUI.Label( posPriceSmare1, new GUIContent( " " + p, iconGoldBall ), labelPret );
					
				GUI.Label( posTitluGadgets[curPaintPage * 2 + 1], gConst.getText(textPaintJobs[curPaintPage * 2 + 1]), labelSubtitlu );
				
				cumparaAcum = false;
				p = fs.GetInt( "cumparatVopsea" + (curPaintPage * 2 + 0), 0 );
				if( p < 1 ) {
					if( GUI.Button( posposButBuyGadgets[0], gConst.getText("S_SHOP_BUY"), butBuyStyle ) ) {
						SetCurProd( 0 );
						cumparaAcum = true;
						myUtilMgr.trackEv( "lab", "try", "4_0" );
					}
					if( curSlot == 0 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_PAINT_DESC_0", p), bkDescriere );
				} else {
					// An owned paint job shows an apply button instead, which sets the texture on
					// this object's renderer and closes the shop.
					if( GUI.Button( posposButBuyGadgets[0], gConst.getText("S_SHOP_APPLY"), butBuyStyle ) ) {
						SetCurProd( 0 );
						renderer.material.SetTexture( "_MainTex", paintJobs[curPaintPage * 2 + 0] );
						audioS.PlayOneShot(sfxTap, 1.0f);
						ShowShop(false);
					}
					if( curSlot == 0 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_PAINT_DESC_1"), bkDescriere );
				}
				
				p = fs.GetInt( "cumparatVopsea" + (curPaintPage * 2 + 1), 0 );
				if( p < 1 ) {
					if( GUI.Button( posposButBuyGadgets[1], gConst.getText("S_SHOP_BUY"), butBuyStyle ) ) {
						SetCurProd( 1 );
						cumparaAcum = true;
						myUtilMgr.trackEv( "lab", "try", "4_1" );
					}
					if( curSlot == 1 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_PAINT_DESC_0", p), bkDescriere );
				} else {
					if( GUI.Button( posposButBuyGadgets[1], gConst.getText("S_SHOP_APPLY"), butBuyStyle ) ) {
						SetCurProd( 1 );
						renderer.material.SetTexture( "_MainTex", paintJobs[curPaintPage * 2 + 1] );
						audioS.PlayOneShot(sfxTap, 1.0f);
						ShowShop(false);
					}
					if( curSlot == 1 )
						GUI.Label( posDescriere, gConst.getText("S_SHOP_PAINT_DESC_1"), bkDescriere );
				}
				
				if( cumparaAcum || gBuyCurItem ) {
					gBuyCurItem = false;
					cumparaAcum = false;
					// The price is recomputed from ownership of the selected page slot, so an
					// owned one costs 0.
					x =fs.GetInt( "cumparatVopsea" + (curPaintPage * 2 + curSlot), 0 ) != 0 ? 0 : 10;
					if( inventory.CatiBani() >= x ) {
						fs.SetInt( "cumparatVopsea" + (curPaintPage * 2 + curSlot), 1);
						inventory.Venit(-x);
						audioS.PlayOneShot(sfxBuyUpgrade, 1.0f);
						myUtilMgr.trackEv( "lab", "ok", "4_" + curSlot );
					} else {
						audioS.PlayOneShot(sfxNotEnoughCash, 1.0f);
						cashNeeded = x - inventory.CatiBani();
						curTab = 3;
						curSlot = -1;
					}
					
					fs.FlushSave();
				}
			}
				break;
			}
			
			// Restores the matrix saved before drawing.
			GUI.matrix = save;
		}
	}
	
	bool bIsFreeCashTab = false;
	
	public virtual void Update() {
		// Escape abandons a pending wait and hides the progress dialog.
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			if( responseFromGgl != -1 ) {
				responseFromGgl = -1;
				myUtilMgr.showProgressDialog(string.Empty, string.Empty, false);
			}
		}
		
		// Counts the wait down in real seconds; when it runs out, the dialog is hidden and a toast
		// asks the player to check the connection.
		if( responseFromGgl != -1 ) {
			responseFromGgl -= Time.deltaTime;
			if( responseFromGgl < 0 ) {
				responseFromGgl = -1;
				myUtilMgr.showProgressDialog(string.Empty, string.Empty, false);
				myUtilMgr.showToast("It takes longer than usual... Please check your connection!");
			}
		}
	}
	
	/// <summary>
	/// Credits the pack matching the result string and reduces the shortfall by the same amount.
	/// str is rewritten to the pack index "0" to "3", which keys the tracking event and the
	/// per-pack counter "bani" + str. An unknown string credits nothing but is still tracked as is
	/// and still closes the dialog.
	/// </summary>
	public virtual void ShpCumpara( string str ) {
		bool buy = false;
		// The second string is treated exactly like the small pack.
		if( str == "com.adv.fbl.smallpackgb" || str == "android.test.purchased" ) {
			buy = true;
			inventory.Venit( gConst.getInt("S_S_S_P") );
			cashNeeded -= gConst.getInt("S_S_S_P");
			myUtilMgr.trackEv( "lab", "ok", "3_0");
			str = "0";
		}
		
		if( str == "com.adv.fbl.medpackgb" ) {
			buy = true;
			inventory.Venit( gConst.getInt("S_S_M_P") );
			cashNeeded -= gConst.getInt("S_S_M_P");
			myUtilMgr.trackEv( "lab", "ok", "3_1" );
			str = "1";
		}
		
		if( str == "com.adv.fbl.bigpackgb" ) {
			buy = true;
			inventory.Venit( gConst.getInt("S_S_B_P") );
			cashNeeded -= gConst.getInt("S_S_B_P");
			myUtilMgr.trackEv( "lab", "ok", "3_2" );
			str = "2";
		}
		
		if( str == "com.adv.fbl.hugepackgb" ) {
			buy = true;
			inventory.Venit( gConst.getInt("S_S_H_P") );
			cashNeeded -= gConst.getInt("S_S_H_P");
			myUtilMgr.trackEv( "lab", "ok", "3_3" );
			str = "3";
		}
		
		myUtilMgr.trackEvNow( "BUY_" + str + "___" );
		
		myUtilMgr.showProgressDialog(string.Empty, string.Empty, false);
		responseFromGgl = -1;
		
		if( buy ) {
			fs.SetInt( "bani" + str, fs.GetInt( "bani" + str, 0 ) + 1 );
			
			// Only the first completed purchase gets the bonus, because the key is set to 1 just
			// below. If ads are showing, the bonus is turning them off; otherwise it is S_S_G_V
			// extra gold.
			if( fs.GetInt("primaCumparatura", -1) == -1 ) {
				if( MonoSingleton<AdManager>.instance.avemReclame() ) {
					myUtilMgr.showGiftReward(gConst.getText("S_SHOP_ADS_GIFT"));
					MonoSingleton<AdManager>.instance.showAds(false);
				} else {
					myUtilMgr.showGiftReward(gConst.getText("S_SHOP_GIFT", gConst.getInt("S_S_G_V")));
					inventory.Venit( gConst.getInt("S_S_G_V") );
					cashNeeded -= gConst.getInt("S_S_G_V");
				}
			}
			curSlot = -1;
			
			fs.SetInt("primaCumparatura", 1);
			fs.FlushSave();
			
			// A shortfall counts as covered once it drops to 0 or below, e.g. 60 needed and a 100
			// pack gives -40. The shop then closes if it was opened to wait for cash, or else
			// returns to the saved tab and product and asks to buy it.
			if( cashNeeded != -1 ) {
				if( cashNeeded <= 0 ) {
					cashNeeded = -1;
					if( closeOnEnoughCash ) {
						ShowShop( false );
					} else {
						RestoreProductSelection( true );
					}
				}
			}
		}
	}

	public virtual void buyUnlockOrShowDialog() {
		// Three pending unlock requests are checked in this order, and only the first positive one
		// is handled.
		int lTried = fs.GetInt("plsUlkShp_mm", 0);
		int lTried2 = fs.GetInt("plsUlkShp_igm0", 0);
		int lTried3 = fs.GetInt("plsUlkShp_igm1", 0);
		
		// The unlock price grows with each unlock taken: two earlier unlocks and a step price of
		// 30 give (1 + 2) * 30 = 90.
		int cuRestanteDe = ( 1 + fs.GetInt("deCateOriALuatUnlock", 0) ) * gConst.getInt( "UNLOCK_LEV_STEP_PRICE" );
		
		if( lTried > 0 ) {
			// Auto-buys only when the wallet covers the price and the config flag allows it. It
			// then marks the level unlocked, charges, counts the unlock and saves before loading
			// the scene.
			if( inventory.CatiBani() >= cuRestanteDe && gConst.getInt("B_AUTOBUY_UNLOCK_LEVEL") == 1 ) {
				myUtilMgr.trackEv("ulk", lTried, "OK_mm");
				fs.SetInt( "descuiat" + ( lTried + 1 ), 1 );
				inventory.Venit(-cuRestanteDe);
				fs.SetInt( "deCateOriALuatUnlock", fs.GetInt( "deCateOriALuatUnlock", 0 ) + 1 );
				fs.FlushSave();
		
				myUtilMgr.showProgressDialog(string.Empty, "Loading LEVEL " + lTried, true);
				// Random.Range with ints excludes the upper bound, so the hint index runs from 0
				// to srvNumHints - 1.
				if( fs.GetInt("srvNumHints", 0) != 0 ) myUtilMgr.showToast(fs.GetString("srvHint" + Random.Range(0, fs.GetInt("srvNumHints", 0)), string.Empty));
				// For this request the scene index and the unlock key use lTried + 1, while the
				// loading text shows lTried.
				Application.LoadLevel( lTried + 1 );
			} else {
				myUtilMgr.displayUnlockForMoney(gConst.getText("S_LEV_LOCKED", lTried), 
																				gConst.getText("S_LEV_LOCKED_QUESTION", cuRestanteDe), 
																				"MSG_UNLK_MENU|" + (lTried + 1), 
																				string.Empty );	
			}
		} else if( lTried2 > 0 ) {
			if( inventory.CatiBani() >= cuRestanteDe && gConst.getInt("B_AUTOBUY_UNLOCK_LEVEL") == 1 ) {
				myUtilMgr.trackEv("ulk", lTried2, "OK_igm_prev");
				fs.SetInt( "descuiat" + ( lTried2 + 1 ), 1 );
				inventory.Venit(-cuRestanteDe);
				fs.SetInt( "deCateOriALuatUnlock", fs.GetInt( "deCateOriALuatUnlock", 0 ) + 1 );
				fs.FlushSave();
				
				myUtilMgr.showProgressDialog(string.Empty, "Loading LEVEL " + lTried2, true);
				
				if( fs.GetInt("srvNumHints", 0) != 0 ) myUtilMgr.showToast(fs.GetString("srvHint" + Random.Range(0, fs.GetInt("srvNumHints", 0)), string.Empty));
				Application.LoadLevel( lTried2 + 1 );
			} else {
				// For the in-level requests the level timer is paused before the unlock dialog is
				// shown.
				gameController.PauseLevelTimer( true );
				myUtilMgr.displayUnlockForMoney(gConst.getText("S_LEV_LOCKED", lTried2), 
																				gConst.getText("S_LEV_LOCKED_QUESTION", cuRestanteDe), 
																				"MSG_WILL_UNLOCK_LAST", 
																				"MSG_DISMISS_UNLOCK" );	
			}
		} else if( lTried3 > 0 ) {
			if( inventory.CatiBani() >= cuRestanteDe && gConst.getInt("B_AUTOBUY_UNLOCK_LEVEL") == 1 ) {
				myUtilMgr.trackEv("ulk", lTried3 - 1, "OK_igm_next");
				// For this request the stored value is used as is for the unlock key and the
				// scene, and the shown level is one less.
				fs.SetInt( "descuiat" + ( lTried3 ), 1 );
				inventory.Venit(-cuRestanteDe);
				fs.SetInt( "deCateOriALuatUnlock", fs.GetInt( "deCateOriALuatUnlock", 0 ) + 1 );
				fs.FlushSave();
				
				myUtilMgr.showProgressDialog(string.Empty, "Loading LEVEL " + (lTried3 - 1), true);
				
				if( fs.GetInt("srvNumHints", 0) != 0 ) myUtilMgr.showToast(fs.GetString("srvHint" + Random.Range(0, fs.GetInt("srvNumHints", 0)), string.Empty));
				Application.LoadLevel( lTried3 );
			} else {
				gameController.PauseLevelTimer( true );
				// The option key picks between two text sets and two reply tokens for the same
				// dialog.
				int lOption = fs.GetInt("plsUlkShp_igm1_opt", 0);
				myUtilMgr.displayUnlockForMoney(gConst.getText(lOption == 0 ? "S_LEV_LOCKED" : "S_LEV_LOCKED2", lTried3 - 1), 
																				gConst.getText(lOption == 0 ? "S_LEV_LOCKED_QUESTION" : "S_LEV_LOCKED_QUESTION2", cuRestanteDe), 
																				lOption == 0 ? "MSG_WILL_UNLOCK" : "MSG_WILL_UNLOCK2", 
																				"MSG_DISMISS_UNLOCK" );	
			}
		}
	}
	
	/// <summary>
	/// Both handlers ignore the string; they only hide the progress dialog and end the wait.
	/// </summary>
	public virtual void ShpRenunta( string str ) {
		myUtilMgr.showProgressDialog(string.Empty, string.Empty, false);
		responseFromGgl = -1;
	}
	
	public virtual void ShpNuMerge( string str ) {
		myUtilMgr.showProgressDialog(string.Empty, string.Empty, false);
		responseFromGgl = -1;
	}


	public virtual bool isOpen() { return bShow; }
	/// <summary>
	/// Returns early when the state is unchanged, so the open and close side effects run once per
	/// transition.
	/// </summary>
	public virtual void ShowShop( bool show ) {
		if( bShow == show ) return;
		bShow = show;

		if( bShow ) {
			MonoSingleton<AdManager>.instance.showAds( false );
			
			if( theHud ) {
				theHud.FastShowInfoText( false );
				theHud.ShowButtons( false );
				theHud.ShowHUDStats( true );
			}
			// Reopens on the saved tab and product without a buy prompt.
			RestoreProductSelection(false);
			
			if( gameController ) gameController.PauseLevelTimer( true );
			
			// Syncs each shown level with the real one, so icons start at the current levels and
			// no partial flash is left from an earlier visit.
			fs.SetInt("campFortaAparent", fs.GetInt("campForta", 0));
			fs.SetInt("campElectroAparent", fs.GetInt("campElectro", 0));
			fs.SetInt("invizibilitateAparent", fs.GetInt("invizibilitate", 0));
			fs.SetInt("nivelScutBombaAparent", fs.GetInt("nivelScutBomba", 0));
			fs.SetInt("incetinitorAparent", fs.GetInt("incetinitor", 0));
			fs.SetInt("controlaerianAparent", fs.GetInt("controlaerian", 0));
		} else {
			// Closing resumes general sound, returns the HUD to play, then runs the unlock check.
			if( sndMgr ) sndMgr.doGeneralPlay();
			if( theHud) theHud.ExitFromShop();
			
			buyUnlockOrShowDialog();
		}
	}
	
	/// <summary>
	/// Tab and shortfall are set before opening, and product -1 is persisted.
	/// RestoreProductSelection inside ShowShop(true) then reads these stored values, so the
	/// requested tab sticks. If the shop is already open, only the tab and shortfall change.
	/// </summary>
	public virtual void ShowShop( int tab, int cashNeed, bool closeWhenCash ) {
		cashNeeded = cashNeed;
		SetCurTab(tab);
		SetCurProd( -1 );
		closeOnEnoughCash = closeWhenCash;
		ShowShop( true );
	}
	
	/// <summary>
	/// Forces the offensive tab and force-field slot; bTutorial stays set until the close button
	/// clears it.
	/// </summary>
	public virtual void ShowShopTutorial() {
		bTutorial = true;
		SetCurTab(0);
		SetCurProd( 0 );
		bIsFreeCashTab = false;
		ShowShop( true );
	}
}
