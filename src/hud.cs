/*
 * Runs a level's heads-up display in Unity's immediate-mode GUI: the stat labels, the top-right
 * pause, lab and score buttons, the three skill buttons with cooldowns, the floating reward texts,
 * the tutorial arrows, the player-anchored meters and the in-game menu (IGM). Start must run
 * first, since it looks up the sibling components on the Player object, allocates the timer and
 * reward arrays, and rescales every design-time rect by the screen-to-reference factor wh. After
 * that, Update counts down the timers and handles Escape, and OnGUI reads those timers and draws
 * everything each GUI event. Shared flags (showIGM, showButtons, showHUDStats, pasTutorialShop,
 * iNrSageataTut) decide what is drawn, and other scripts set them through the public Show*,
 * tutorial and doShowIGM methods. Leaving the level goes through LoadLevel, which hides the HUD,
 * saves, restores time scale and fades the camera before loading the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PreviewLabs;
using System.Runtime;
using System.Runtime.CompilerServices;

[System.Serializable()]
public class hud : MonoBehaviour
{
	// INSPECTOR PROPERTIES --------------------------------------------------------------------------
		public AudioClip sfxTap;
		public AudioClip musicIGM; // muzica fundal IGM
		/// <summary>
		/// Each reward text is drawn twice: first an outline copy shifted right and down by this
		/// amount, then the main text on top of it.
		/// </summary>
		public float deltaTextOutline = 2; // pixeli
		// Culorile reward-urilor cu outline aici
		public Color colorRewardsOutline;
		public Color colorGoldOutline;
		public Color colorLivesOutline;
		
		public Font fontNormal;
		public Font fontBold;
		public Font fontBig;
		public Texture iconGold,iconXP,iconLives,iconTimer,iconBombShield,iconTimerNitro; // texturile pentru iconitele de reward
		public Texture icoResume,icoMute,icoUnMute,icoRestart,icoMainMenu,icoNextLev,icoPrevLev,iconButClose; // texturile icoanelor pentru IGM
		public Texture[] tutorialArrows;
		public Texture[] butFortaTex;
		public Texture[] butInvTex;
		public Texture[] butEMPTex;
		public Texture butBomba;
		public Texture textButPauza; // texturile textelor de la butoane
		public Texture textButLab; // texturile textelor de la butoane
		public Texture iconButScore; // texturile textelor de la butoane
		public float iconW;
		
		public GUIStyle butSkin;
		public GUIStyle winTutorial;
		public GUIStyle winIGM;
		public GUIStyle stilTimerBut;
		
		/// <summary>
		/// Start scales width, height and y by wh.y and then replaces x, placing pause, score and
		/// lab from right to left, so the x set here is never used.
		/// </summary>
		public Rect butPauzaRect = new Rect( 600,20,32,32 ); // o sa fie modificate dupa ce se stie screenW
		public Rect butLabRect = new Rect( 700,20,32,32 ); // o sa fie modificate dupa ce se stie screenW
		public Rect butScoreRect = new Rect( 700,20,32,32 );
		public Rect butAudioRect = new Rect( 700,20,32,32 );
		
		// IGM Stuff
		public int igmScreenWidth = 200;
		public int igmScreenHeight = 270;
		public GUIStyle styleButIGM; // Optional
		//statistici win/lose console
		public int statsScreenWidth = 450;
		public int statsScreenHeight = 300;
		
		/// <summary>
		/// Start keeps only y (scaled by wh.y) and replaces x with evenly spaced columns, so these
		/// labels never use the x set here.
		/// </summary>
		public Vector2 posGoldLabel = new Vector2( 25,25 ); // Coordonatele sunt in raport cu DESIGN time screen. Se recalculeaza
		public Vector2 posXPLabel = new Vector2( 25,45 );
		public Vector2 posLivesLabel = new Vector2( 25,65 );
		public Vector2 posTimeLabel = new Vector2( 25,125 );
		public Vector2 posBombShieldLabel = new Vector2(25,400);

		public Vector2 posButBolo = new Vector2( 25,320 );
		public float szButBolo = 64;

		// quick settings
		public float generalLabelWidth = 150;
		public float generalLabelHeight = 50;
		public int butScurtWidth = 140;
		public int butScurtHeight = 50;

		public int offsetStatWin = 20;

		/// <summary>
		/// Start gives the force and EMP buttons the same x formula (Screen.width - 1.1 * width),
		/// so when their widths match only their inspector y keeps them apart.
		/// </summary>
		public Rect posButFField = new Rect( 158,305,100,30 );
		public Rect posButEMPField = new Rect( 158,305,100,30 );
		public Rect posButInvisibil = new Rect( 158,305,100,30 );
		/// <summary>
		/// Start scales this rect by wh.y and sets its x just inside the score button.
		/// </summary>
		Rect posSLAlertsBadge = new Rect(0,5,20,20);
		
		public Rect posButBomba;
		
		/// <summary>
		/// Offset and size of the fill bar inside the 512x128 meter background, in the background
		/// texture's own pixels. Start scales it by wh.y/5, the same factor OnGUI uses for the
		/// background.
		/// </summary>
		private Rect offsetCursorRect = new Rect( 117, 60, 347, 36 );

		public Rect posButCloseIGM;

		/// <summary>
		/// Arrow anchors for the tutorial. Start overwrites only the x of indices 0 (lab), 4
		/// (force), 5 (time), 6 (gold), 7 (XP), 8 (calibration button) and 11 (bomb shield), and
		/// the y values come from the inspector.
		/// </summary>
		public Vector2[] posSageti ;
		
		public bool butCampFortaViz = false;
		public bool butCampElectroViz = false;
		public bool butInvizibilitateViz = false;
		/// <summary>
		/// OnGUI uses textBase[0] for the invisibility meter and textBase[1] for the bomb shield
		/// meter, and it picks texCursors[0..3] by fill fraction, so texCursors needs four entries.
		/// </summary>
		public Texture[] textBase;
		public Texture[] texCursors;
		public Texture alertBadgesTex;
		
	// -----------------------------------------------------------------------------------------------
	
		public static class RewardType { public const int GOLD = 0, XP = 1, LIFE = 2, TIME = 3; } // showReward's type
	// PRIVATE FIKDS ---------------------------------------------------------------------------------
		// GameObjects
		private accMove accInput; // clasa de acceleromanetru, freeze, FreezeBall
		
		private Transform player;
		private GameController gameController;
		private SoundMgr sndMgr;
		private boloboc bolo;
		private textDialog infoText;
		private statWindow statsWindow;
		private AudioSource audioS;
		private shop theShop;
		private campForta campDeForta;
		private campEMP  _campEMP;
		private invizibilitate invi;

		// helpers
		private outlineText textGold;
		private outlineText textXP;
		private outlineText textViata;
		private outlineText textRemaining;
		private outlineText textBombShield;
		private outlineText touchToStart;

		/// <summary>
		/// Never resized in place: showReward builds a copy one longer, and OnGUI builds a copy one
		/// shorter when an item finishes.
		/// </summary>
		private RewardItem[] rewardItems; // stie cum sa deseneze chestii, hoc

		private GUIText dbgText = null;

		// private variables
		private int pasTutorialShop = 0; // 0 pentru niciunul, 1 pentru shop
		private bool showTouchToStart = true;
		private float fTouchToStartAlpha = 0;

		private bool showIGM = false;
		/// <summary>
		/// Reference design size. In Start, wh = screen / reference, so a 1700x800 screen gives wh
		/// = (2, 2). Most sizes scale by wh.y alone, which keeps buttons square on wide screens.
		/// </summary>
		private int hReferinta = 400;
		private int wReferinta = 850;
		private Vector2 wh;
		private int mNextLevel;
		private bool showButtons = true; // variabila de control
		private bool showHUDStats = true; // variabila de control
		private float[] statChangeTimers; // pentru a stii daca a trecut timpul si sa anuleze modificarea cand se termina
		/// <summary>
		/// Seconds of cooldown left per skill button. Update lowers each positive entry by
		/// Time.deltaTime, and OnGUI disables the button while the value is above 0.
		/// </summary>
		private float[] timeriButoane; // timer index 0 - forta, timer index 1 - emp, timer index 2 - invizibilitate
		private bool[] butVisibility; // butVisibility[0] -> btnForta, butVisibility[1] -> btnEMP, butVisibility[2] -> btnInvisibility
		private bool areRewardsInhibated = false;
		private bool bIAmPaused = false;
		private float blinkSagTut = 0f;
		/// <summary>
		/// Decides what Escape does while the IGM is open: true asks whether to exit, false only
		/// closes the menu. OnApplicationFocus sets it false, and closing the IGM sets it back to
		/// true.
		/// </summary>
		private bool bWantsToExit = true;
		private Rect rectTutWindow = new Rect(0,0,Screen.width,Screen.height);
		private bool isLifeFeaturePresent = false;
		/// <summary>
		/// Bomb shield meter animation: shown slides down toward target at bombShieldRewardSpeed
		/// per second, while bombShieldLevelTimer above 0 keeps the meter on screen.
		/// </summary>
		private float shownBombShieldLevel = 0;
		private float targetBombShieldLevel = 0;
		private float bombShieldRewardSpeed = 0;
		private float bombShieldLevelTimer = -1;
		private float sageataWidth = 80;
		private float sageataHeight = 80;
		/// <summary>
		/// For the first 3 seconds of the level, OnGUI draws the arrow at the calibration button
		/// whenever no other tutorial arrow is active.
		/// </summary>
		private float timerShowButCalibrare = 3;

		/// <summary>
		/// Only marks the pause, so the next focus event knows the app is coming back rather than
		/// merely regaining focus.
		/// </summary>
		virtual public void OnApplicationPause(bool pause) { if (pause) bIAmPaused = true; } 
		/// <summary>
		/// On return from a pause, refreshes the data kept by myUtilMgr, then opens the IGM with
		/// bWantsToExit false so the first Escape resumes play. If the stats window or the shop is
		/// already up, it only pauses the level timer. Nothing happens when either component is
		/// missing.
		/// </summary>
		virtual public void OnApplicationFocus(bool focus) {
			if ( bIAmPaused ) {
				if ( focus ) {
					myUtilMgr.getTJPoints();
					if ( fs.GetInt("errSetari", 0) == 1 ) myUtilMgr.getSetari(true);
					bIAmPaused = false;
					if ( fs.GetInt("avemNet",0) == 0 ) myUtilMgr.testNetAccess();
					if ( statsWindow && theShop ) 
					{
						if ( !statsWindow.isVisible() && !theShop.isOpen() ) 
						{
							bWantsToExit = false;
							doShowIGM(true);
						} else gameController.PauseLevelTimer(true);
					}
				}
			}
		}

		/// <summary>
		/// A skill button shows if its inspector flag is set or its upgrade level is above 0. At
		/// level 0 it still shows, and a tap opens the shop hint instead of using the skill.
		/// </summary>
		virtual public void RefreshButtonsVisibility()
		{
			this.butVisibility[0] = (this.butCampFortaViz || inventory.getNivelForta() > 0);
			this.butVisibility[1] = (this.butCampElectroViz || inventory.getNivelEMP() > 0);
			this.butVisibility[2] = (this.butInvizibilitateViz || inventory.getNivelInvi() > 0);
		}
		
		/// <summary>
		/// Index into posSageti for the general tutorial arrow. iDirSageataTut picks the
		/// tutorialArrows texture, which sets the direction it points.
		/// </summary>
		private int iNrSageataTut = -1; // -1 pentru niciuna, altfel index!
		private int iDirSageataTut;
		private bool rewardAddInProgress = false;
		
		/// <summary>
		/// Draws, in order: touch-to-start text, stat labels and top buttons, skill buttons, reward
		/// texts, tutorial windows, the IGM and the player meters. Each section that changes
		/// GUI.matrix or GUI.color restores it, because later sections assume identity scaling and
		/// white.
		/// </summary>
		virtual public void OnGUI () {
			int iDepthBackup = 0;
			Matrix4x4 matrixBackup = new Matrix4x4(); // for guiscale
			float rezizeFact = 0;
			GUI.skin.font = fontNormal;

			// ---------------------------------------------------------------- touch to start
			if ( showTouchToStart && !showIGM && !theShop.isOpen() && !infoText.isVisibleNow() ) {
				Color textColorUp = Color.white;
				Color textColorBack = Color.black;
				// The alpha swings between -1 and 1 in Update, so the absolute value fades the
				// text out and back in without a jump.
				textColorBack.a= textColorUp.a = Mathf.Abs(fTouchToStartAlpha);

				touchToStart.SetColors( textColorUp , textColorBack);
			} else touchToStart.Hide();

			// ---------------------------------------------------------------- hud digits
			if ( showHUDStats ) {
				iDepthBackup = GUI.depth;
				GUI.depth = 1;
				// Drawn at depth 1 so the background bar sits behind the other controls. The depth
				// is restored straight after.
				GUI.Box( new Rect( 10*wh.x , 5*wh.y , Screen.width - 20*wh.x , 40*wh.y) , string.Empty);
				GUI.depth = iDepthBackup;
				textGold.Text( inventory.CatiBani()+string.Empty );
				textXP.Text( fs.GetInt("zcorJucatorAparent") + string.Empty);
				if ( this.isLifeFeaturePresent ) textViata.Text(fs.GetInt("vietiPlayer") +" / "+fs.GetInt("poolVieti"));
				
				this.textRemaining.SetColor( this.gameController.getLevelTimerColor() );
				this.textRemaining.Text(this.gameController.GetStringTime());
				this.textBombShield.SetColor( this.gameController.getBombShieldColor() );
				this.textBombShield.Text( this.gameController.getBombShieldText() );

				if ( ! theShop.isOpen() ) {
					// The pause button sets bWantsToExit, so a following Escape asks to exit
					// instead of resuming.
					if (GUI.Button( butPauzaRect , textButPauza , butSkin ) ) {
						sndMgr.doGeneralPause();
						audioS.PlayOneShot(sfxTap,1);
						bWantsToExit = true;
						doShowIGM(true);
					}
					if (GUI.Button( butLabRect , textButLab , butSkin ) ) {
						doShowIGM(false); 
						audioS.PlayOneShot(sfxTap,1);
						sndMgr.doGeneralPause();
						myUtilMgr.trackEv("lab","load","hud");
						// At step 1 of the shop tutorial the lab button moves to step 2, hides the
						// prompt, unpauses and unfreezes the ball, and opens the tutorial version
						// of the shop.
						if ( pasTutorialShop == 1) {
							pasTutorialShop = 2;
							infoText.hide();
							gameController.PauseLevelTimer(false);
							accInput.FreezeBall(false);
							theShop.ShowShopTutorial();
						} else theShop.ShowShop(true);
					}

					// score menu
					if (GUI.Button( butScoreRect , iconButScore , butSkin ) ) {
						audioS.PlayOneShot(sfxTap,1);
						myUtilMgr.trackEv("score","load","hud_"+Application.loadedLevel);
						// Opening the score screen clears the alert count, so the badge below
						// disappears on the next frame.
						fs.SetInt("SL_alertNumber",0);
						myUtilMgr.displaySLEntryScreen();
						sndMgr.doGeneralPause();
					}
					// alerts badge
					int iBadgeIndex = fs.GetInt("SL_alertNumber",0);
					// The badge texture is a 2x4 grid of cells. For 3 alerts, index 2 gives x =
					// 0.5 * 0 = 0 and y = 0.25 * (3 - 1) = 0.5, which is the left cell of the
					// third row from the bottom. Counts above 8 all use index 7.
					Rect locRect = new Rect(0,0,0.5f,0.25f);
					if ( iBadgeIndex > 0 ) {
						iBadgeIndex--;
						if ( iBadgeIndex > 7) iBadgeIndex = 7;
						locRect.x = 0.5f * (iBadgeIndex % 2 );
						locRect.y = 0.25f * (3 - iBadgeIndex /2);
						GUI.DrawTextureWithTexCoords( posSLAlertsBadge , alertBadgesTex , locRect);
					}
				}

			} else {
				textGold.Hide();
				textXP.Hide();
				if ( this.isLifeFeaturePresent ) textViata.Hide();
				textRemaining.Hide();
				textBombShield.Hide();
			}
			// ---------------------------------------------------------------- Stuff buttons
			string strBut = null;
			// Skill buttons are hidden while the IGM is open or the ball is frozen, so they can't
			// be used during pauses or modal prompts.
			if ( showButtons && !showIGM && !accInput.IsBallFrozen() ) {
				if ( butVisibility[0] ) {
					// Cooldown caption rounded up: 2.3 seconds left shows " (3)". GUI.enabled is
					// reset after each button so the disabled state doesn't spread to later
					// controls.
					strBut = ( timeriButoane[0] <= 0 ? string.Empty : " (" + Mathf.Ceil(timeriButoane[0]) + ")");
					GUI.enabled = ! (timeriButoane[0] > 0);
					if ( GUI.Button( posButFField ,butFortaTex[inventory.getNivelForta()], butSkin ) ) {
						// With no upgrade bought, the tap only opens the shop hint dialog. Its id
						// (110/111/112) comes back plus one through OnShopNavigate.
						if ( inventory.getNivelForta() == 0) {
							infoText.showDialog( gConst.getText( "S_GET_UPGRADE_SHOP" ) , 110, 3, true, true, "Go!" );
						} else {
							StartCoroutine(campDeForta.Apply());
							achieve.onButFFPress();
							// Cooldown halves with each level: 8 >> 1 = 4 s, 8 >> 2 = 2 s, 8 >> 3
							// = 1 s, and level 4 and above gives 0. Training levels set no
							// cooldown.
							if ( !gameController.IsTrainingLevel() ) timeriButoane[0] = 8 >> inventory.getNivelForta();
							if ( pasTutorialShop == 5 ) {
								// if we are in forta shield tutorial mode
								pasTutorialShop  = 0;
								//instant hide ( just hide , not disable )
								infoText.hide();
							}
						}
					}
					GUI.enabled = true;
					GUI.Label( new Rect( posButFField.x + posButFField.width/3 , posButFField.y + posButFField.height/3 , 30*wh.y, 20*wh.y ) , strBut,stilTimerBut);
				}
				if ( butVisibility[1] ) {
					strBut = ( timeriButoane[1] <= 0 ? string.Empty : " (" + Mathf.Ceil(timeriButoane[1]) + ")");
					GUI.enabled = ! (timeriButoane[1] > 0);
					if ( GUI.Button( posButEMPField , butEMPTex[inventory.getNivelEMP()], butSkin ) ) {
						if ( inventory.getNivelEMP() == 0) {
							infoText.showDialog( gConst.getText( "S_GET_UPGRADE_SHOP" ) , 111, 3, true, true, "Go!" );
						} else {
							achieve.onButEMPPress();
							_campEMP.Apply();
							// EMP cooldown: 16 >> 1 = 8 s, 16 >> 2 = 4 s, 16 >> 3 = 2 s.
							if ( !gameController.IsTrainingLevel() ) timeriButoane[1] = 16 >> inventory.getNivelEMP();
						}
					}
					GUI.enabled = true;
					GUI.Label(new Rect( posButEMPField.x + posButEMPField.width/3 , posButEMPField.y + posButEMPField.height/3 , 30*wh.y, 20*wh.y ) ,strBut,stilTimerBut);
				}
				if ( butVisibility[2] ) {
					strBut = ( timeriButoane[2] <= 0 ? string.Empty : " (" + Mathf.Ceil(timeriButoane[2]) + ")");
					GUI.enabled = ! (timeriButoane[2] > 0);
					if ( GUI.Button( posButInvisibil , butInvTex[inventory.getNivelInvi()] , butSkin) ) {
						if ( inventory.getNivelInvi() == 0) {
							infoText.showDialog( gConst.getText( "S_GET_UPGRADE_SHOP" ) , 112, 3, true, true, "Go!" );
						} else {
							// The invisibility button sets no cooldown here. That is done through
							// coolDownInvisib.
							invi.Apply();
							achieve.onButINVPress();
						}
					}
					GUI.enabled = true;
					GUI.Label( new Rect( posButInvisibil.x + posButInvisibil.width/3 , posButInvisibil.y + posButInvisibil.height/3 , 30*wh.y, 20*wh.y ) , strBut,stilTimerBut);
				}
				GUI.enabled = true;
				if ( GUI.Button( posButBomba , butBomba , butSkin ) ) StartCoroutine(gameController.ShowBomb());
				GUI.enabled = true;
			}// ---------------------------------------------------------------- rewards
			// Each reward label is drawn under a scale matrix, and its position is divided by the
			// same factor so it lands on the intended screen pixel. With size 1 and wh.y = 2,
			// pos.x = 100 becomes 50 in scaled space, which is 100 on screen.
			int cati = this.rewardItems.GetLength(0);
			int i = 0,j=0;
			RewardItem[] r;
			for (i=0;i<cati;i++) {
				matrixBackup =  GUI.matrix;
				rezizeFact = rewardItems[i].size * this.wh.y;
				GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(rezizeFact,rezizeFact,1) );
				GUI.color = rewardItems[i].outlineColor;
				
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, rewardItems[i].alpha);
				GUI.skin.font = this.fontBold;
				GUI.Label( new Rect( (rewardItems[i].pos.x + deltaTextOutline)/rezizeFact , (rewardItems[i].pos.y + deltaTextOutline)/rezizeFact , generalLabelWidth, generalLabelHeight) , rewardItems[i].@string  ); // In drawing index 0 : rewardAmount
				GUI.skin.font = this.fontNormal;
				GUI.color = Color.white;

				// Dropping the blue channel from white makes gold rewards yellow. Other types keep
				// the white base.
				if ( rewardItems[i].type == RewardType.GOLD ) GUI.color = new Color(GUI.color.r, GUI.color.g, 0, GUI.color.a); // Just for the money
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, rewardItems[i].alpha);
				GUI.Label( new Rect( rewardItems[i].pos.x / rezizeFact , rewardItems[i].pos.y / rezizeFact , generalLabelWidth, generalLabelHeight) , rewardItems[i].@string  ); // In drawing index 0 : rewardAmount
				GUI.matrix = matrixBackup;

				// this is the updateCall
				if ( rewardItems[i].doUpdate() ) {
					StartCoroutine(gameController.giveReward(rewardItems[i].type,rewardItems[i].rewardAmmount,rewardItems[i].rewardSpeed));
					// remove it from memory
					r = new RewardItem[cati - 1];
					j = 0;
					for ( int k = 0 ; k<cati ; k++) {
						// copiem toate valorile in afara de cea curenta
						if ( i != k ) {
							r.SetValue(rewardItems[k] , j);
							j++;
						}
					}
					// si apoi RewardItem-ul curent se face GC
					rewardItems = r;
					// The loop stops after a removal because the indices no longer match the new
					// array. The remaining items are drawn and updated again on the next frame.
					break; // Aici iese si frate!
				}
			}
			GUI.color = new Color(1,1,1,1);
			// --------------------------------- tutorial shop window
			// Each window drawn in the same pass has its own id (the in-game menu is 1).
			if (this.pasTutorialShop != 0 ) GUI.Window( 2, rectTutWindow, TutorialWindow, string.Empty, winTutorial );// always on top!
			if (this.iNrSageataTut != -1) GUI.Window( 3, new Rect(0,0,Screen.width,Screen.height), GeneralArrowWindow , string.Empty, winTutorial);
			else if ( timerShowButCalibrare > 0 ) {
				iDirSageataTut = 1;
				GUI.Window( 3 , new Rect(0,0,Screen.width,Screen.height ), GeneralArrowWindow , string.Empty, winTutorial);
			}

			// --------------------------------- draw the IGMMenu Window
			matrixBackup = GUI.matrix;
			// Centers the IGM window at its scaled size. For a 1700x800 screen with wh.y = 2 and a
			// 200x270 window, the translation is ((1700 - 400) / 2, (800 - 540) / 2) = (650, 130).
			GUI.matrix = Matrix4x4.TRS(new Vector3( ( Screen.width - igmScreenWidth * wh.y) / 2 , ( Screen.height - igmScreenHeight * wh.y) / 2 ) 
			                           , Quaternion.identity 
			                           , new Vector3( wh.y, wh.y , wh.y) ); // rezizeFact
			if ( showIGM ) {
				// Level scenes start at 2, so the title shows the scene index minus 1.
				GUI.Window( 1, new Rect(0,0,igmScreenWidth,igmScreenHeight), IGMWindow , gConst.getText("S_IGM_TITLE" , Application.loadedLevel-1 ), winIGM);
			}
			GUI.matrix = matrixBackup;

			// --------------------------- draw Pos on screen
			Vector2 cursorPos = Camera.main.WorldToScreenPoint( player.position + new Vector3(-0.1f,0,-0.5f));
			Rect drawRect = new Rect( 0 , 0 , 512 , 128 );
			int imgIndex = 3;
			float procent = 1;
			drawRect.x = cursorPos.x;
			drawRect.y = cursorPos.y;
			// Meter background: the 512x128 texture scaled by wh.y/5, with its corner at the
			// player's screen point.
			drawRect.height = drawRect.height * ( wh.y / 5);
			drawRect.width = drawRect.width * ( wh.y / 5 );
			if ( gameController.isPlayerInvisible() ) {
				procent = this.invi.GetPercentRemaining();
				GUI.DrawTexture( drawRect ,textBase[0] );
				
				drawRect.x += offsetCursorRect.x;
				drawRect.y += offsetCursorRect.y;
				drawRect.width = offsetCursorRect.width * procent;
				drawRect.height = offsetCursorRect.height; // no scaling yet
				
				// Picks the fill texture by remaining fraction: 0.7 and above uses index 3, 0.5 to
				// 0.7 uses 2, 0.3 to 0.5 uses 1, and below 0.3 uses 0. For example, 0.6 fails only
				// the first test and ends at index 2.
				if ( !(procent >= 0.7f ) ) imgIndex--;
				if ( !(procent >= 0.5f ) ) imgIndex--;
				if ( !(procent >= 0.3f ) ) imgIndex--;

				GUI.DrawTexture( drawRect , texCursors[imgIndex] );
			}

			// vizualizarea reward-ului bombe
			if ( bombShieldLevelTimer > 0 ) {
				// While the shown level is still above the target, it keeps dropping and refreshes
				// the display timer to 1.5 s. Once it reaches the target it snaps there, and the
				// meter stays until Update has counted the timer down.
				if ( shownBombShieldLevel > targetBombShieldLevel ) {
					bombShieldLevelTimer = 1.5f;
					shownBombShieldLevel-= bombShieldRewardSpeed * Time.deltaTime;
				} else shownBombShieldLevel = targetBombShieldLevel;
				
				procent = shownBombShieldLevel / 100;
				imgIndex = 3;
				
				// drawRect carries on from the invisibility meter above. If both meters
				// show in the same frame, the second is offset twice.
				GUI.DrawTexture( drawRect ,textBase[1] );
				
				drawRect.x += offsetCursorRect.x;
				drawRect.y += offsetCursorRect.y;
				drawRect.width = offsetCursorRect.width * procent;
				drawRect.height = offsetCursorRect.height; // no scaling yet
				
				if ( !(procent >= 0.7f ) ) imgIndex--;
				if ( !(procent >= 0.5f ) ) imgIndex--;
				if ( !(procent >= 0.3f ) ) imgIndex--;
				
				GUI.DrawTexture( drawRect , texCursors[imgIndex] );
			}

		}
		
		/// <summary>
		/// Invisibility cooldown is 6 minus the level: level 1 gives 5 s and level 3 gives 3 s.
		/// Training levels skip it.
		/// </summary>
		virtual public void coolDownInvisib() {
			if ( ! gameController.IsTrainingLevel() ) timeriButoane[2] = (6-inventory.getNivelInvi());
		}
		
		virtual public void registerStatChange( int stat ) { // for the showing of -1/+1 changes - obsolete though
			statChangeTimers[ stat ] = .5f;
		}
		
		/// <summary>
		/// The player may resume only when no modal dialog, IGM, shop or stats window is on screen.
		/// </summary>
		virtual public bool canUnpausePlayer() {
			return ! ( 
			          infoText.isDislayingModal() 
			          || showIGM 
			          || theShop.isOpen()
			          || statsWindow.isVisible()
			          );
		}
		/// <summary>
		/// Stats and ads come back only when the stats window is not showing. The level timer
		/// restarts only if canUnpausePlayer finds nothing else covering the game.
		/// </summary>
		virtual public void ExitFromShop() {
			ShowHUDStats(true);
			if ( statsWindow && ! statsWindow.isVisible() ) {
				FastShowInfoText( true );
				if ( !infoText.isVisibleNow() ) AdManager.instance.showAds(true);
				ShowButtons(true);
				RefreshButtonsVisibility();
				if ( canUnpausePlayer() ) gameController.PauseLevelTimer(false);
			}
		}
		/// <summary>
		/// The flag clears even when a menu or dialog is up. In that case the timer and ball stay
		/// paused for whichever of those resumes play later.
		/// </summary>
		virtual public void HideTouchToStartText() {
			showTouchToStart = false;
			if ( infoText.isDislayingModal() ||  showIGM || theShop.isOpen() || infoText.isVisibleNow() ) return;
			gameController.simplePauseLevelTimer(false);
			accInput.FreezeBall(false);
		}
		virtual public bool AreRewardsInhibated() { return this.areRewardsInhibated; }
		virtual public void InhibateRewards( bool inhibate ) { this.areRewardsInhibated = inhibate; }
		
		virtual public bool CameraPanZoomAllowed() {
			return ! ( statsWindow.isVisible()
			          || theShop.isOpen()
			          || showIGM
			          );
		}

		/// <summary>
		/// The delay runs as a coroutine on WaitForSeconds, so it uses scaled time and stays
		/// stopped while the IGM has Time.timeScale at 0.
		/// </summary>
		virtual public void showRewardDelayed( float delay, string str , Vector3 pos, int type, int valueReward, Color color) {
			StartCoroutine(showRewardDelayedInternal(delay,str,pos,type,valueReward,color));
		}
		virtual public IEnumerator showRewardDelayedInternal( float delay, string str , Vector3 pos, int type, int valueReward, Color color) {
			yield return new WaitForSeconds(delay);
			showReward(str,pos,type,valueReward,color);
		}
		/// <summary>
		/// Queues a floating reward text that flies from the object's screen position to the label
		/// for its type. It returns false without queuing when rewards are inhibited, when the
		/// reward is negative and the ball is frozen, when a negative XP change would leave XP
		/// under 50, or when a life reward arrives without the life feature. rewardAddInProgress is
		/// cleared on every return path.
		/// </summary>
		virtual public bool showReward( string str, Vector3 pos, int type, int valueReward, Color color) {
			if ( areRewardsInhibated ) { this.rewardAddInProgress = false; return false;}
			if ( valueReward < 0 && accInput.IsBallFrozen() ) { this.rewardAddInProgress = false; return false;}
			while ( this.rewardAddInProgress) {
			}
			this.rewardAddInProgress = true;
			Vector2 theObjPos = Camera.main.WorldToScreenPoint( pos );//pos contains the actual world position
			// WorldToScreenPoint counts y from the bottom of the screen and GUI counts from the
			// top, so y is flipped. At screen height 800, a point at y = 200 becomes 600.
			theObjPos.y = Screen.height - theObjPos.y;

			Vector2 destination = new Vector2();
			float destSpeed = 2;
			// Fade speed is randomized between 100 and 150 so that rewards appearing together
			// don't fade in step. Gold doubles it.
			float alphaSpeed = 100 + 50*UnityEngine.Random.value; // randomish
			if ( type == -1 ) {
				destination = theObjPos;
				destSpeed = 1.5f;
			}else if ( type == RewardType.GOLD ) {
				destination = posGoldLabel;
				alphaSpeed *= 2;
			}else if ( type == RewardType.XP ) {
				// With 60 XP, a change of -15 is refused (45 < 50), while -5 passes. XP is
				// credited at once here, and the flying text only shows it.
				if ( inventory.CatXP() + valueReward < 50 && valueReward < 0 ) { this.rewardAddInProgress = false;return false;}
				gameController.giveRealInstantReward(RewardType.XP,valueReward);
				destination = posXPLabel;
			}else if ( type == RewardType.LIFE ) {
				if ( ! isLifeFeaturePresent ) { this.rewardAddInProgress = false; return false;}
				destination = posLivesLabel;
			}else if ( type == RewardType.TIME ) {
				destination = posTimeLabel;
				gameController.registerTimeBonus(valueReward); // FYI valueReward - in seconds
			}else if ( type == 4 ) {
				destination = posBombShieldLabel;
				shownBombShieldLevel = gameController.getAparentBombShield();
				targetBombShieldLevel = gameController.getRealBombShield();
				// The gap between shown and real level becomes the per-second speed, so the meter
				// drains in about one second. Going from 80 to 50 gives a speed of 30.
				bombShieldRewardSpeed = shownBombShieldLevel - targetBombShieldLevel;
				bombShieldLevelTimer = 1;
			}
			// The last argument scales with the size of the reward: a value of -4 passes 10.
			RewardItem ri = new RewardItem( str , theObjPos , destination , 0.1f , destSpeed , 3f , alphaSpeed , 1.5f , color ,type , valueReward ,  Mathf.Abs(valueReward *2.5f ) );
			// add it to the list
			int i =0;
			int counter = rewardItems.GetLength(0);
			// Appends by copying into an array one longer, so OnGUI never sees a half-filled
			// array.
			RewardItem[] r = new RewardItem[ counter+1];
			for ( i=0;i<counter;i++) r.SetValue( rewardItems[i] , i);
			r.SetValue( ri , i);
			rewardItems = r;
			this.rewardAddInProgress = false;
			return true;
		}
		/// <summary>
		/// Listener for the upgrade-hint dialog. The id arrives as a string. Its Go! button sends
		/// the dialog's id plus one (textDialog), so the hints 110/111/112 shown by the buttons
		/// arrive here as 111/112/113, and any other id is ignored.
		/// </summary>
		virtual public void OnShopNavigate(object idobject) {
			// The id must arrive as a numeric string. int.Parse throws for anything else, and the
			// cast throws if it is not a string.
			int id = int.Parse((string)idobject);
			if ( id == 111 ) {
				myUtilMgr.trackEv("lab","load","but_for");
				theShop.ShowShop(0, -1 , false); // type 0
			} else if ( id == 112 ) {
				myUtilMgr.trackEv("lab","load","but_emp");
				theShop.ShowShop(0, -1 , false); // type 0
			} else if ( id == 113 ) {
				myUtilMgr.trackEv("lab","load","but_inv");
				theShop.ShowShop(1, -1 , false); // type 1
			}

		}
		// -----------------------------
		virtual public void Start () {
			// Everything else here assumes the object tagged Player carries all of these
			// components. If no object has that tag, FindWithTag returns null and .transform
			// throws.
			Screen.sleepTimeout  = SleepTimeout.NeverSleep; // Nu sterge
			myUtilMgr.initAdmob();
			player = GameObject.FindWithTag("Player").transform;
			gameController = player.GetComponent<GameController> ();
			theShop = player.GetComponent<shop>();
			bolo = Camera.main.GetComponent<boloboc>();
			campDeForta = player.GetComponent<campForta>();
			_campEMP = player.GetComponent<campEMP>();
			invi =player.GetComponent<invizibilitate>();
			statsWindow = player.GetComponent<statWindow>();
			accInput = player.GetComponent<accMove>();
			audioS = player.GetComponent<AudioSource>();
			sndMgr = player.GetComponent<SoundMgr>();
			// The flag is stored before the 1000 gold is granted, so the bonus is paid only once
			// per saved state.
			if ( fs.GetInt("srvIsAlphaVersion",0) == 1 && fs.GetInt("tiamMaiDat",0) == 0) {
				fs.SetInt("tiamMaiDat",1);
				inventory.Venit(1000);
			}
			
			butVisibility = new bool[3] ;
			timeriButoane = new float[3];
			timeriButoane[0] = timeriButoane[1] = timeriButoane[2] = 0;

			isLifeFeaturePresent = gConst.getInt("I_LIFE_FEATURE") == 1; // life feature is obssolete for sure
			// obiecte dynamice -----
			infoText = player.GetComponent<textDialog>();
			// Makes textDialog call OnShopNavigate when its Go! button is pressed.
			if ( infoText) infoText.RegisterListener( this.gameObject , "OnShopNavigate" , 0 , null);

			// init vars
			rewardItems = new RewardItem[0];
			statChangeTimers = new float[4];
			for (int g=0;g<4;++g) statChangeTimers[g] = 0;

			//calc wNew and hNew
			wh = new Vector2( (1.0f*Screen.width) / wReferinta , (1.0f*Screen.height) / hReferinta );

			//supraefectuare offset cursor
			offsetCursorRect.x = offsetCursorRect.x * ( wh.y / 5);
			// Scales the meter fill offset by the same wh.y/5 factor that OnGUI applies to the
			// meter background, so the two stay aligned.
			offsetCursorRect.y = offsetCursorRect.y * ( wh.y / 5 );
			offsetCursorRect.width = offsetCursorRect.width * ( wh.y / 5 );
			offsetCursorRect.height = offsetCursorRect.height * ( wh.y / 5 );

			if ( PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1 ) Debug.Log("Screen: " + Screen.width + "x" + Screen.height + " hFactor = " + wh.y );

			// -------------- draw out label positions, and adjust positions

			float dif = Screen.width / (!isLifeFeaturePresent ? 6*wh.y : 7*wh.y) ;
			// Labels sit in equal columns: at 1700 px wide with wh.y = 2 and no life feature, dif
			// = 1700 / 12 ≈ 141.7, so time, gold and XP start at x = 25, ≈167 and ≈308. The bomb
			// shield then takes column 3 (≈450) because lives has no column.
			float pozXRel = 25; // pozitia lor relativa computata pe realWidth
			posTimeLabel = new Vector2( dif * 0 + pozXRel ,posTimeLabel.y * wh.y);
			posGoldLabel = new Vector2( dif * 1 + pozXRel , posGoldLabel.y * wh.y);
			posXPLabel = new Vector2( dif * 2 + pozXRel ,posXPLabel.y * wh.y );
			posLivesLabel = new Vector2( dif * 3 + pozXRel,posLivesLabel.y * wh.y );
			posBombShieldLabel = new Vector2( dif * ( !isLifeFeaturePresent ? 3 : 4) + pozXRel,posBombShieldLabel.y * wh.y );

			// Margin between the top-right buttons. It scales with screen width, while the buttons
			// themselves scale with height.
			float difMarginButoane = 18*wh.x;

			butPauzaRect.width = butPauzaRect.width *  wh.y;
			butPauzaRect.height = butPauzaRect.height * wh.y;
			butPauzaRect.y = butPauzaRect.y * wh.y;
			butPauzaRect.x = Screen.width - 1*butPauzaRect.width - difMarginButoane; // primul buton e pe final no marginea
			// score mode
			butScoreRect.width = butScoreRect.width *  wh.y;
			butScoreRect.height = butScoreRect.height * wh.y;
			butScoreRect.y = butScoreRect.y * wh.y;
			// Second slot from the right: at 1700 px with 64 px buttons and a 36 px margin, x =
			// 1700 - 128 - 72 = 1500.
			butScoreRect.x = Screen.width - (2)*butScoreRect.width - 2*difMarginButoane;
			// and the aleert badge
			posSLAlertsBadge.width = posSLAlertsBadge.width *  wh.y;
			posSLAlertsBadge.height = posSLAlertsBadge.height * wh.y;
			posSLAlertsBadge.y = posSLAlertsBadge.y * wh.y;
			// Badge x sits 18 * wh.y inside the score button's left edge, so it overlaps the
			// button's corner.
			posSLAlertsBadge.x = Screen.width - (2)*butScoreRect.width - 2*difMarginButoane + 18*wh.y;		
			butLabRect.width = butLabRect.width *  wh.y;
			butLabRect.height = butLabRect.height * wh.y;
			butLabRect.y = butLabRect.y * wh.y;
			butLabRect.x = Screen.width - (3)*butLabRect.width - 3*difMarginButoane;	

			posButFField.width = posButFField.width *  wh.y;
			posButFField.height = posButFField.height * wh.y;
			posButFField.y = posButFField.y * wh.y;
			posButFField.x =  Screen.width - 1.1f*posButFField.width ;
			
			posButEMPField.width = posButEMPField.width *  wh.y;
			posButEMPField.height = posButEMPField.height * wh.y;
			posButEMPField.y = posButEMPField.y * wh.y;
			posButEMPField.x = Screen.width - 1.1f*posButEMPField.width ;
			
			posButInvisibil.width = posButInvisibil.width * wh.y;
			posButInvisibil.height = posButInvisibil.height * wh.y;
			posButInvisibil.y = posButInvisibil.y * wh.y;
			posButInvisibil.x = Screen.width - 2*posButInvisibil.width;
			
			posButBomba.width = posButBomba.width * wh.y;
			posButBomba.height = posButBomba.height * wh.y;
			posButBomba.y = posButBomba.y * wh.y;
			posButBomba.x = 0.5f*posButBomba.width;	
			
			// Scaled once here, then used both for the outlined HUD labels and inside OnGUI's
			// reward labels, which divide only position by the scale and not this size.
			generalLabelWidth = generalLabelWidth * wh.x;
			generalLabelHeight = generalLabelHeight * wh.y;

			this.posButBolo = new Vector2( posButBolo.x * wh.x , posButBolo.y*wh.y );
			this.szButBolo = szButBolo * wh.y;
			bolo.SetPosSize(posButBolo, szButBolo);
			bolo.SetStyle( butSkin);

			// ---------------------------- FPS
			if ( ! dbgText ) {
				// The on-screen screen-size readout is created only when the doLogs preference is
				// 1. OnDisable destroys it, because HideAndDontSave keeps it out of scene cleanup.
				if ( PreviewLabs.PlayerPrefs.GetInt("doLogs",0) == 1 ) {
					GameObject go = new GameObject("FPS Display", typeof(GUIText));
					go.hideFlags = HideFlags.HideAndDontSave;
					go.transform.position = new Vector3(0,0,0);
					dbgText = go.guiText;
					dbgText.pixelOffset = new Vector2( 400,20 );
				}
			}

			Matrix4x4 rezizeMatrix;

			// Every outlined label shares this uniform wh.y scale, so label positions are divided
			// by wh.y before being passed in where they must land on exact screen pixels.
			rezizeMatrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3( wh.y,wh.y,wh.y) );
			
			//  ---------------- Label Gold
			textGold = gameObject.AddComponent (typeof(outlineText)) as outlineText;
			textGold.Setup( string.Empty , posGoldLabel, generalLabelWidth, generalLabelHeight, deltaTextOutline, Color.white ,colorGoldOutline ,
			               fontBold	 , fontNormal , iconGold , iconW , rezizeMatrix);
			
			//  ---------------- Label XP
			textXP = gameObject.AddComponent (typeof(outlineText)) as outlineText;
			textXP.Setup( string.Empty , posXPLabel , generalLabelWidth , generalLabelHeight , deltaTextOutline , Color.white , colorRewardsOutline ,
			             fontBold , fontNormal , iconXP , iconW , rezizeMatrix);
			
			//  ---------------- Label Vieti
			if ( isLifeFeaturePresent ) {
				textViata = gameObject.AddComponent (typeof(outlineText)) as outlineText;
				textViata.Setup( string.Empty , posLivesLabel , generalLabelWidth , generalLabelHeight , deltaTextOutline , Color.white , colorLivesOutline ,
				                         fontBold , fontNormal , iconLives , iconW , rezizeMatrix);
			}

			//  ---------------- Label RemainingTime
			// incetinitor - nitrogen text			
			textRemaining = gameObject.AddComponent (typeof(outlineText)) as outlineText;
			// The timer icon is chosen once, from the incetinitor value. UpdateTimerIconNitrogen
			// swaps it later.
			textRemaining.Setup( string.Empty , posTimeLabel , generalLabelWidth , generalLabelHeight , deltaTextOutline , Color.white , colorRewardsOutline ,
			                 fontBold , fontNormal , (fs.GetInt("incetinitor",0) != 0 ? iconTimerNitro : iconTimer ) , iconW , rezizeMatrix);
			
			//  ---------------- Bomb Label
			textBombShield = gameObject.AddComponent (typeof(outlineText)) as outlineText;
			textBombShield.Setup( string.Empty , posBombShieldLabel , generalLabelWidth , generalLabelHeight , deltaTextOutline , Color.white , colorRewardsOutline ,
			                     fontBold , fontNormal , iconBombShield , iconW , rezizeMatrix);
			
			
			Vector2 touchTextSize = this.stilTimerBut.CalcSize( new GUIContent("TOUCH TO  START"));
			// x is computed in screen pixels and divided by wh.y because the label draws under
			// rezizeMatrix. y is already in reference units. On a 1700x800 screen with wh = (2, 2)
			// the center x is 425 * 2 / 2 = 425, minus half the text width.
			Vector2 touchToStartPos = new Vector2( ( wReferinta / 2 * this.wh.x ) / this.wh.y - touchTextSize.x/2,
			                               hReferinta / 2 - touchTextSize.y / 2);
			touchToStart = gameObject.AddComponent (typeof(outlineText)) as outlineText;
			touchToStart.Setup( "TOUCH TO  START" , touchToStartPos , 250,60, deltaTextOutline , Color.white , Color.blue ,
			                 fontBig , fontBig , null , 0 , rezizeMatrix);

			// in sfarsit, write  - refresh the types of buttons avail
			RefreshButtonsVisibility();

			// Scene index of the following level. The IGM and the unlock methods derive the
			// current (minus 1) and previous (minus 2) scenes from it.
			mNextLevel = Application.loadedLevel + 1;
			//  POZITIE SAGEI!
			posSageti[0].x = butLabRect.x - sageataWidth * wh.y / 2 + butLabRect.width/2;
			// Each arrow's x is centered over its target: button center minus half the scaled
			// arrow width.
			posSageti[4].x = posButFField.x - (sageataWidth * wh.y )/2 + posButFField.width / 2;
			posSageti[5].x = posTimeLabel.x;
			posSageti[6].x = posGoldLabel.x;
			posSageti[7].x = posXPLabel.x;
			posSageti[11].x = posBombShieldLabel.x;
			posSageti[8].x = posButBolo.x - sageataWidth * wh.y/2 + szButBolo/2;
			
			// The level starts paused with the ball frozen. HideTouchToStartText releases both
			// unless a dialog, the IGM or the shop is up.
			gameController.simplePauseLevelTimer(true);
			accInput.FreezeBall(true);
		}
		
		
		virtual public void UpdateTimerIconNitrogen() {
			textRemaining.UpdateIcon(iconTimerNitro);
		} 

		virtual public void ShowHUDStats( bool show ) {
			showHUDStats = show;
		}
		
		virtual public void ShowButtons( bool show ) {
			showButtons = show;
			if ( bolo ) bolo.Show( show );
		}
		virtual public void ShowGlow( string control, bool show ) {
			if ( control == "calib" ) bolo.ShowGlow(show);
		}
		virtual public void FastShowInfoText( bool show ) {
			if ( !infoText ) infoText = GameObject.FindWithTag("Player").GetComponent<textDialog>();
			if ( infoText ) infoText.fastShow( show );
		}
		/// <summary>
		/// bolo is looked up again if missing, because this can run before Start has cached it.
		/// </summary>
		virtual public void HideHUD() {
			if ( !infoText ) infoText = GameObject.FindWithTag("Player").GetComponent<textDialog>();
			if ( infoText ) infoText.hide(); // instant hide
			if ( !bolo ) bolo = Camera.main.GetComponent <boloboc>();
			bolo.Show(false);
			// actually just hide the fields variable
			showButtons = false;
			showHUDStats = false;
			bolo.Show(false);
		}
		virtual public void ShowButCalibrate( bool show ) {
			bolo.Show( show );
		}

		// ShopTutorial
		virtual public void setTutorialShopStep( int step ) { this.pasTutorialShop = step; }
		virtual public int getTutorialShopStep() { return this.pasTutorialShop ; }
		
		virtual public void showArrowButStealth() { showTutArrow(9,1); }
		virtual public void showArrowButEMP() { showTutArrow(10,1); }
		/// <summary>
		/// The force arrow is drawn by TutorialWindow at step 5, not by the general arrow window.
		/// </summary>
		virtual public void showArrowButForce() { pasTutorialShop = 5; } // step HUD of shop tut
		virtual public void showArrowShieldLabel() { showTutArrow(11,0); }
		/// <summary>
		/// OnGUI opens the arrow window while inr is not -1. inr indexes posSageti and idir indexes
		/// tutorialArrows.
		/// </summary>
		virtual public void showTutArrow( int inr, int idir) {
			iNrSageataTut = inr;
			iDirSageataTut = idir;
		}
		virtual public void hideForceWinSageata() { pasTutorialShop = 0; }
		virtual public void hideTutArrow() { iNrSageataTut = -1; }
		
		virtual public void GeneralArrowWindow( int windowID ) {
			Color backupColor = GUI.color;
			// The pulse ranges from 0.5 to 2.5 and is clamped to 1 when drawn, so the arrow stays
			// fully visible for longer than it stays dim.
			float sinFromTime = (  Mathf.Sin( Time.realtimeSinceStartup* 6 ) + 1.5f /* fara -1,fara -1 simetric pe gol*/ );
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, sinFromTime);
			if ( iNrSageataTut == -1 ) {
				// When OnGUI opens this window only for the calibration hint, index 8 is set for
				// the draw and cleared afterwards, so showTutArrow state is not left changed.
				if ( timerShowButCalibrare > 0) iNrSageataTut = 8;
			}
			GUI.DrawTexture( new Rect( posSageti[iNrSageataTut].x * wh.x , posSageti[iNrSageataTut].y * wh.y , sageataWidth*wh.y , sageataHeight*wh.y ) ,tutorialArrows[iDirSageataTut] );
			if (iNrSageataTut == 8 && timerShowButCalibrare > 0) iNrSageataTut = -1;
			GUI.color = backupColor;
		}

		// ----------------------------------------------------------------
		
		virtual public void TutorialWindow( int windowID ) {
			Color backupColor = GUI.color;
			float sinFromTime = (  Mathf.Sin( Time.realtimeSinceStartup* 6 ) + 1.5f /* fara -1,fara -1 simetric pe gol*/ );
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, sinFromTime);
			Matrix4x4 backupMatrix = new Matrix4x4();
			Vector2 shopSize = ( theShop ? theShop.getSize() : Vector2.zero );

			// The rect is reset to full screen on every call, so the steps below can shrink it to
			// scaled units without the change piling up.
			this.rectTutWindow = new Rect(0,0,Screen.width,Screen.height);
			switch ( pasTutorialShop ) {
			case 1:
				GUI.DrawTexture( new Rect( posSageti[0].x , posSageti[0].y*wh.y , sageataWidth*wh.y , sageataHeight*wh.y ) ,tutorialArrows[0] );
				break;
			case 2:
				break;
			case 3:
				// Steps 3 and 4 place the arrow in the shop panel's scaled space: centered
				// horizontally and anchored to the bottom of the screen at the shop's scaled
				// height.
				rectTutWindow.height = rectTutWindow.height / wh.y;
				rectTutWindow.width = rectTutWindow.width / wh.y;
				backupMatrix = GUI.matrix;
				GUI.matrix = Matrix4x4.TRS( new Vector3( ( Screen.width - shopSize.x * wh.y ) / 2 , Screen.height - shopSize.y * wh.y ) , Quaternion.identity , new Vector3( wh.y, wh.y , wh.y) ); // rezizeFact
				GUI.DrawTexture( new Rect( posSageti[2].x , posSageti[2].y , sageataWidth , sageataHeight ) ,tutorialArrows[0] );
				GUI.matrix = backupMatrix;
				break;
			case 4:
				rectTutWindow.height = rectTutWindow.height / wh.y;
				rectTutWindow.width = rectTutWindow.width / wh.y;
				backupMatrix = GUI.matrix;
				GUI.matrix = Matrix4x4.TRS( new Vector3( ( Screen.width - shopSize.x * wh.y ) / 2 , Screen.height - shopSize.y *wh.y ) , Quaternion.identity , new Vector3( wh.y, wh.y , wh.y) ); // rezizeFact
				GUI.DrawTexture( new Rect( posSageti[3].x , posSageti[3].y , sageataWidth , sageataHeight ) ,tutorialArrows[0] );
				GUI.matrix = backupMatrix;
				break;
			case 5:
				GUI.DrawTexture( new Rect( posSageti[4].x , posSageti[4].y * wh.y , sageataWidth * wh.y , sageataHeight *wh.y ) ,tutorialArrows[1] );
				break;
			default:
				break;
			}
			GUI.color = backupColor;
		}
		virtual public void IGMWindow( int windowID ) {
			// Two rows of three buttons. With offsetStatWin 20 and 140x50 buttons, the columns
			// start at x = 20, 170 and 320, the first row at y = 22 (20 + 20/8 with integer
			// division), and the second row at 22 + 50 + 10 - 2 = 80.
			int staticOffset = this.offsetStatWin;
			int verticalOffset = this.offsetStatWin+this.offsetStatWin/8;

			// restart 
			if ( GUI.Button( new Rect(staticOffset , verticalOffset , this.butScurtWidth , this.butScurtHeight) , new GUIContent( "RESTART" , this.icoRestart) , styleButIGM)) {
				doShowIGM(false);
				StartCoroutine(LoadLevel(mNextLevel-1));
			}
			staticOffset += this.butScurtWidth + this.offsetStatWin/2;
			
			// go to lab
			if ( GUI.Button( new Rect(staticOffset , verticalOffset , this.butScurtWidth , this.butScurtHeight) , new GUIContent( "LAB" , this.textButLab) , styleButIGM)) {
				doShowIGM(false);
				myUtilMgr.trackEv("lab","load","igm");
				fs.FlushSave();
				theShop.ShowShop(true);
			}
			staticOffset += this.butScurtWidth + this.offsetStatWin/2;
			
			// resume
			if ( GUI.Button( new Rect(staticOffset , verticalOffset , this.butScurtWidth , this.butScurtHeight) , new GUIContent( "RESUME" , icoResume) , styleButIGM ) )  doShowIGM(false);
			
			// pozitia de start pentru randul de jos
			staticOffset = this.offsetStatWin	;
			verticalOffset += this.butScurtHeight + this.offsetStatWin/2 - this.offsetStatWin/8;
			
			// Scenes past I_NIV_MAX get disabled level-switch buttons.
			if ( Application.loadedLevel > gConst.getInt("I_NIV_MAX") ) GUI.enabled = false;
			if ( GUI.Button( new Rect(staticOffset , verticalOffset , this.butScurtWidth , this.butScurtHeight) , new GUIContent( "PREV LEVEL" , this.icoPrevLev) , styleButIGM)) {
				int a = Application.loadedLevel - 1;
				// Scene 2 is the first level and scene 1 is the main menu, so going back below 2
				// only shows a toast.
				if ( a >= 2 ) {
					// Scene 2 is never treated as locked. For others, an unset descuiat key opens
					// the paid-unlock prompt instead of loading.
					if ( fs.GetInt("descuiat" + a , 0) == 0 && a != 2 ) {
						myUtilMgr.displayUnlockForMoney( gConst.getText("S_LEV_LOCKED" , a-1) , gConst.getText( "S_LEV_LOCKED_QUESTION" , ( 1 + fs.GetInt("deCateOriALuatUnlock" , 0) ) * gConst.getInt("UNLOCK_LEV_STEP_PRICE") ) , "MSG_WILL_UNLOCK_LAST" , string.Empty);
					} else {
						doShowIGM(false); // oricum il inchidea aici
						StartCoroutine(LoadLevel(  a ));
					}
				} else myUtilMgr.showToast("This is the first level!");
			}
			GUI.enabled = true;
			// main menu
			staticOffset += this.butScurtWidth + this.offsetStatWin/2;
			
			if ( GUI.Button( new Rect(staticOffset , verticalOffset , this.butScurtWidth , this.butScurtHeight) , new GUIContent( "MAIN MENU" , icoMainMenu) , styleButIGM)) {
				// The flag is stored before leaving for the main menu (scene 1).
				fs.SetInt("iAmExiting",1);
				StartCoroutine(LoadLevel(1));
			}
			// next level
			staticOffset += this.butScurtWidth + this.offsetStatWin/2;
			
			if ( Application.loadedLevel > gConst.getInt("I_NIV_MAX") ) GUI.enabled = false;
			if ( GUI.Button( new Rect(staticOffset , verticalOffset , this.butScurtWidth , this.butScurtHeight) , new GUIContent( "NEXT LEVEL" , this.icoNextLev) , styleButIGM)) {
				int a = Application.loadedLevel +1;
				// Past the last level, the player is told there are none left. A locked next level
				// opens the unlock prompt, and an unlocked one loads.
				if ( a <= gConst.getInt("I_NIV_MAX") ) {
					if ( fs.GetInt("descuiat" + a , 0) == 0) {
						myUtilMgr.displayUnlockForMoney( gConst.getText("S_LEV_LOCKED" , a-1) , gConst.getText( "S_LEV_LOCKED_QUESTION" , ( 1 + fs.GetInt("deCateOriALuatUnlock" , 0) ) * gConst.getInt("UNLOCK_LEV_STEP_PRICE") ) , "MSG_WILL_UNLOCK" , string.Empty);
					} else {
						doShowIGM(false); // oricum il inchidea aici
						StartCoroutine(LoadLevel( mNextLevel ));
					}
				} else myUtilMgr.displayNoMoreLevels();
			}
			
			GUI.enabled = true;
		}

		/// <summary>
		/// Hides every HUD part and saves first, so nothing redraws or is lost during the 0.8 s
		/// camera fade before the scene change.
		/// </summary>
		virtual public IEnumerator LoadLevel( int lev ) {
			showIGM = false;
			showHUDStats = false;
			showButtons = false;
			showTouchToStart = false;
			FastShowInfoText(false);
			bolo.Show(false);
			fs.FlushSave(); // make sure level unlock is saved, always here
			// The IGM sets Time.timeScale to 0. Without resetting it here, WaitForSeconds would
			// never finish and the level would not load.
			Time.timeScale=1f;
			// fade camera
			Camera.mainCamera.GetComponent<camFollow>().FadeOut(2);
			yield return new WaitForSeconds(800/1000f);
			// From scene 3 on, shows a random hint: Range(0, n) picks an index from 0 to n - 1 for
			// the srvHint keys.
			if (lev > 2 && fs.GetInt("srvNumHints",0)!=0) {
				myUtilMgr.showToast(fs.GetString("srvHint"+UnityEngine.Random.Range(0,fs.GetInt("srvNumHints",0)), string.Empty));
			}
			Application.LoadLevel(lev);
		}
		
		virtual public void doUnlockLastLevel() {
			// The price grows with each purchase: with a step price of 100 and two earlier
			// unlocks, the price is (1 + 2) * 100 = 300.
			int price = (1 + fs.GetInt("deCateOriALuatUnlock" , 0) ) * gConst.getInt("UNLOCK_LEV_STEP_PRICE");
			doShowIGM(false);
			myUtilMgr.trackEv("ulk",this.mNextLevel-3 , "try_igm_prev");
			if ( inventory.CatiBani() >= price ) {
				myUtilMgr.trackEv("ulk",this.mNextLevel-3 , "OK_igm_prev");
				// mNextLevel - 2 is the scene before the current one. It is marked unlocked and
				// saved before that scene loads.
				fs.SetInt("descuiat"+(this.mNextLevel-2),1);
				inventory.Venit(-price);
				fs.SetInt("deCateOriALuatUnlock",fs.GetInt("deCateOriALuatUnlock",0)+1 );
				fs.FlushSave();
				StartCoroutine(LoadLevel( this.mNextLevel-2 ));
			} else {
				gameController.PauseLevelTimer(true);//forteaza pauza
				// If the player is short of gold, the shop opens in mode 3 with the shortfall.
				// With a price of 300 and 120 gold, it asks for 180. The pending unlock is stored
				// for later.
				theShop.ShowShop(3 , price - inventory.CatiBani(), true);
				fs.SetInt("plsUlkShp_igm0" , this.mNextLevel-3 ); // 9 - 1 -3 = 5 si vrem sa deschidem 5
			}
		}
		
		/// <summary>
		/// msg is 1 when the request comes from the stats window and anything else when it comes
		/// from the IGM. It changes only the tracking label and the stored option.
		/// </summary>
		virtual public void doUnlockNextLevel( int msg) {
			int price = (1 + fs.GetInt("deCateOriALuatUnlock" , 0) ) * gConst.getInt("UNLOCK_LEV_STEP_PRICE");
			doShowIGM(false);
			myUtilMgr.trackEv("ulk",this.mNextLevel-1 , msg == 1 ? "try_stat" : "try_igm_next");
			if ( inventory.CatiBani() >= price ) {
				myUtilMgr.trackEv("ulk",this.mNextLevel-1 , "OK_igm_next");
				fs.SetInt("descuiat"+(this.mNextLevel),1);
				inventory.Venit(-price);
				fs.SetInt("deCateOriALuatUnlock",fs.GetInt("deCateOriALuatUnlock",0)+1 );
				fs.FlushSave();
				StartCoroutine(LoadLevel( this.mNextLevel ));
			} else {
				// you can only get this message if you clicked next level
				gameController.PauseLevelTimer(true);//forteaza pauza
				theShop.ShowShop(3 , price - inventory.CatiBani(), true);
				fs.SetInt("plsUlkShp_igm1" , this.mNextLevel);
				fs.SetInt("plsUlkShp_igm1_opt" , msg);
			}
		}
		virtual public void PauseLevelTimer( bool show ) { gameController.PauseLevelTimer( show ); }
		virtual public void hudStartShopTut () {
			// First run (tutorial not done and no force field bought) shows a modal, pauses,
			// freezes the ball and starts at step 1. Otherwise it shows a hint and jumps to step
			// 5, the force button arrow.
			if ( fs.GetInt("tutShopComplete", 0) == 0 && fs.GetInt("campForta" , 0) == 0) {
				infoText.popModal(gConst.getText("S_TUT_SHOP_0" )  , -3 , false, string.Empty);
				gameController.PauseLevelTimer( true );
				accInput.FreezeBall(true);
				pasTutorialShop = 1;
			}
			else {
				infoText.showDialog( gConst.getText("S_TUT_SHOP_1" ) , -1 , -1 , false );
				pasTutorialShop = 5;
			}
		}
		virtual public void hudStopShopTut() {
			pasTutorialShop = 0;
			infoText.hide();
		}
		virtual public void ShowWinScreen( int nextLevel, int goldTotal ,int goldTaken , int startXP , float levelTimer, int max_timer ) {
			// Returns early while the stats window is up, so repeated win or lose calls don't
			// restart it.
			if ( statsWindow.isVisible() ) return;
			mNextLevel = nextLevel;
			sndMgr.doGeneralPause();
			statsWindow.ShowStats(gConst.getText("S_STAT_SUCCESS_TITLE") , gConst.getText("S_SCORE_SENT_OK") ,true,nextLevel,goldTotal,goldTaken,startXP,levelTimer,max_timer);
		}
		
		virtual public void ShowLoseScreen( int nextLevel, int goldTotal ,int goldTaken , int startXP , float levelTimer, int max_timer , bool timesup) {
			if ( statsWindow.isVisible() ) return;
			mNextLevel = nextLevel;
			sndMgr.doGeneralPause();
			statsWindow.ShowStats( !timesup ? gConst.getText("S_STAT_FAIL_TITLE") : gConst.getText("S_STAT_FAIL_TITLE_TIME") , gConst.getText("S_STAT_FAIL_HINT0") ,false,nextLevel,goldTotal,goldTaken,startXP,levelTimer,max_timer);
		}
		
		virtual public void changeBackgroundMusic( AudioClip theClip )
		{
			// Uses the same player AudioSource that plays the tap sound. PlayOneShot keeps working
			// while this clip plays.
			audioS.clip = theClip;
			audioS.loop = false; // no need for looping at all
			audioS.volume = 0.3f;		
			audioS.Play();
		}
		virtual public void doShowIGM( bool show ) {
			showIGM = show;
			statsWindow.quickHide( show ); // its important to do so, else it will show the stats window again
			if ( ! show ) bWantsToExit = true;
			if ( show ) {
				FastShowInfoText( false );
				// Time scale 0 stops physics and scaled-time coroutines while the menu is open.
				// LoadLevel and the closing branch below set it back to 1.
				Time.timeScale = 0;
				sndMgr.doGeneralPause();
				changeBackgroundMusic(musicIGM);//sunetul de fundal in IGM
				AdManager.instance.showAds(true);
			} else if ( ! statsWindow.isVisible() && ! theShop.isOpen() ) {
				FastShowInfoText( true );
				Time.timeScale = 1f;
				audioS.Stop();
				sndMgr.doGeneralPlay();
				accInput.FreezeBall(false);
			}
			// Ads are hidden whenever the stats window, the shop or an info dialog is showing,
			// even when the IGM has just asked for them.
			if ( statsWindow.isVisible() || theShop.isOpen() || infoText.isVisibleNow() ) AdManager.instance.showAds(false);
		}
		
		virtual public void continueGameplay() { doShowIGM(false); }

		// Update, end
		virtual public void Update () {
			if ( dbgText ) dbgText.text = " Screen: " + Screen.width + "x" + Screen.height + " wFactor = " + wh.x + " hFactor = " + wh.y;
			
			// All countdowns use Time.deltaTime, so they stop while the IGM holds Time.timeScale
			// at 0.
			if (timerShowButCalibrare>0) timerShowButCalibrare-=Time.deltaTime;
			if ( bombShieldLevelTimer > 0 ) bombShieldLevelTimer -= Time.deltaTime;
			if ( showTouchToStart ) {
				// The alpha rises at 1.5 per second. When it passes 1 it jumps to -1 and rises
				// through 0 again, so OnGUI's absolute value fades out and back in about every
				// 1.33 s.
				fTouchToStartAlpha+= Time.deltaTime* 1.5f;
				if ( fTouchToStartAlpha <= 0 ) {
					if ( fTouchToStartAlpha < -1) fTouchToStartAlpha = 1; // reset
				} else if ( fTouchToStartAlpha > 1 ) fTouchToStartAlpha = -1;
			}
			
			if ( timeriButoane[0] > 0 ) timeriButoane[0] -= Time.deltaTime;
			if ( timeriButoane[1] > 0 ) timeriButoane[1] -= Time.deltaTime;
			if ( timeriButoane[2] > 0 ) timeriButoane[2] -= Time.deltaTime;
			
			// Escape closes the shop first. With the IGM open, it asks to exit or just resumes,
			// depending on bWantsToExit. Otherwise it opens the IGM.
			if ( Input.GetKeyDown(KeyCode.Escape) ) {
				if ( theShop.isOpen() ) theShop.ShowShop(false);
				else if ( showIGM ) {
					if ( bWantsToExit ) myUtilMgr.displayIGMExit();
					else doShowIGM(false);
				} else doShowIGM(true);
			}
		}

		virtual public void OnDisable () {
			// Removes the screen-size readout, which HideAndDontSave would otherwise keep alive
			// after this component is gone.
			if ( dbgText ) DestroyImmediate(dbgText.gameObject);
		}
}
