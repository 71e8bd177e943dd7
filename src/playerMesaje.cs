/*
 * Receives string messages from the native app layer, web views and in-game dialogs, and turns
 * each into game actions: profile switches, coupon and server-settings decryption, reward grants,
 * level unlocks, sharing and analytics. Mesaje is a coroutine that handles each message in one
 * branch, found by substring or exact match, so the order of the else-if chain decides which
 * branch gets a message that contains several markers. Several branches use the menu, hud and shop
 * components that Start looks up, so Start must have run before messages arrive.
 */
using System;
using UnityEngine;
using System.Collections;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class playerMesaje : MonoBehaviour
{
	private MainMenu mMeniu;
	/// <summary>
	/// Set while a Google Plus share is under way in the web view; WebBrowserCbk uses it to
	/// recognize the first page that follows a finished share.
	/// </summary>
	private bool bSePublicaGoogl;

    private hud theHud;
	private string theCouponKey="KEY";
	private shop theShop;
	
	void Awake()
	{
        myUtilMgr.InitMe();
    }
	
	void Start ()
	{
		GameObject gMes = GameObject.Find("MainMenuController");
		if(gMes) 
			mMeniu = gMes.GetComponent<MainMenu>();

        // The hud and shop are expected on the object tagged Player; if no such object exists both
        // stay null.
        gMes = GameObject.FindWithTag("Player");
        if (gMes)
        {
            theHud = gMes.GetComponent<hud>();
			theShop = gMes.GetComponent<shop>();
            
        }
	}
	
	//metoda prin care decrypteaza coupon-ul
	public string DecryptCouponKey(string msg)
	{
		// Expects at least eight hex digits: a check byte, then three encrypted bytes. Each byte
		// is XORed with the next character of theCouponKey, cycling over its first three, and
		// written back as two lowercase hex digits, so a valid input yields six hex characters.
		// Non-hex text throws FormatException and a string shorter than eight throws
		// ArgumentOutOfRangeException; the branches in Mesaje catch FormatException, and the
		// coupon-entry branch also catches the length error.
		int len = 3;  //lungimea cheii
		int llen = 8; //ultimul caracter de decriptat
		int j = 2;  //de la caracterul 2
		int p = 0; //index pentru key
		string ret = string.Empty;
		int num = 0, keynum = 0;


		msg= msg.Trim();
		
		if( PlayerPrefs.GetInt("doLogs",0) == 1)
			Debug.LogWarning("DECRYPT Ck this:" + msg );
		
		int check = int.Parse( msg.Substring(0,2), System.Globalization.NumberStyles.HexNumber);

		for(;j<llen;j+=2)
		{
			num = int.Parse( msg.Substring(j, 2), System.Globalization.NumberStyles.HexNumber);
			keynum = Convert.ToInt32(theCouponKey[p]);  //convertim caracterul itle in int

			p++;
			p%=len;

			num = num ^ keynum;

			// The check byte must cancel out against the decrypted bytes: check 12 with decrypted
			// bytes 10, 01 and 03 (hex) gives 12^10=02, ^01=03, ^03=00, so the input is accepted.
			check = check  ^ num;


			//transform caracterul dec in hex, adaug la string

			ret += num.ToString("x2");
		}

		// Any nonzero result rejects the input; callers treat an empty return as failure.
		if(check != 0)
		{
			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				Debug.LogWarning("ERROR decrypt from cupon" );
			return string.Empty;
		}

		if( PlayerPrefs.GetInt("doLogs",0) == 1)
			Debug.LogWarning("SUCCES: "+ret );

		return ret;

	}
	
	public string DecryptMessage(string msg, string key)
	{
		// Reads msg as hex pairs: four digits of masked length, two check bytes, then the
		// encrypted data. The key's characters are applied cyclically, so an empty key decodes
		// nothing and returns an empty string.
		int len  = key.Length; //lungimea cheii
		int llen = 0; //ultimul caracter de decriptat
		int j = 8;  //de la caracterul 8
		int p = 0; //index pentru key
		string ret = string.Empty;
		int check, num = 0, keynum = 0;

		msg= msg.Trim();

		//prima parte unde aflam lungimea
		llen = int.Parse( msg.Substring(0,4), System.Globalization.NumberStyles.HexNumber);
		llen = llen ^ 351;
		// Doubling turns the byte count into an end position in hex digits, and the count includes
		// the four header bytes: an unmasked value of 10 gives llen 20, so pairs at 8, 10 and so
		// on up to 18 are decoded, six characters.
		llen *= 2;


		if( PlayerPrefs.GetInt("doLogs",0) == 1)
		{
			Debug.LogWarning("DECRYPT this:"+msg );
			Debug.LogWarning("LENGTH is:"+llen );
		}
		//ceack
		check = int.Parse( msg.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		int checker2 = int.Parse( msg.Substring(6,2), System.Globalization.NumberStyles.HexNumber);

		// Two checks run side by side: check, the XOR of both header bytes, must cancel against
		// the encrypted bytes, and checker2, the second header byte, must cancel against the
		// decrypted ones.
		check = check ^ checker2;

		if(len>0)
		{
			for(;j<llen;j+=2)
			{
				num = int.Parse( msg.Substring(j, 2), System.Globalization.NumberStyles.HexNumber);
				keynum = Convert.ToInt32(key[p]);  //convertim caracterul itle in int

				p++;
				p%=len;

				check = check ^ num;
				num = num  ^ keynum;

				checker2 = checker2 ^ num;


				// Each decrypted byte becomes a character code, so the result is plain text rather
				// than the hex output of DecryptCouponKey.
				ret += Convert.ToChar(num);  //transformam hex -> decim -> char si adaugam la string
			}

			// Both checks must end at zero; otherwise the whole message is dropped and an empty
			// string returns.
			if(checker2 != 0 || check != 0)
			{
				if( PlayerPrefs.GetInt("doLogs",0) == 1)
					Debug.LogWarning("ERROR decrypt from server" );
				return string.Empty;
			}
				

			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				Debug.LogWarning("SUCCES: "+ret );
		}
		else
			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				Debug.LogWarning("ERROR decrypt from server(2)" );


		return ret;
	}

	//primim mesaje de la aplicatie
	public IEnumerator Mesaje(string msg)
	{
        statWindow statWin=null;
		
		string deCrypt=string.Empty;

        // The network flags are tested outside the else-if chain, so a message can update them and
        // still be handled by one branch below.
        if (msg.IndexOf("NET_ON") != -1)
            fs.SetInt("avemNet", 1);


        if (msg.IndexOf("NET_OFF") != -1)
            fs.SetInt("avemNet", 0);

		//user a acceptat cumpararea iteamului shop
		if(msg.IndexOf("MSG_PROCEED_BUY_CUR_PROD") != -1)
		{
			theShop.BuyCurrentItem();
		}	
		
		//mesaj de la server
		else if(msg.IndexOf("MSG_MESAJ_SERVER") != -1)
		{
		}
		
		//resetare joc
		else if(msg.IndexOf("MSG_RESET_PROFILE") != -1)
		{
			// Only asks for confirmation; the reset itself runs when the dialog sends back
			// MSG_DO_RESET.
			myUtilMgr.displayResetGame(
				gConst.getText("S_RESET_GAME"),//titlulmesajului
				gConst.getText("S_RESET_GAME_DESC"),
				"MSG_DO_RESET");
		}

		//schimbare profil (nume)
		else if(msg.IndexOf("MSG_PROFIL_NUME|") != -1)
		{
			// After the 16-character prefix come a one-digit profile index (0 to 9), one separator
			// character and the name, so MSG_PROFIL_NUME|2|Player gives index 2 and name Player.
			int newIndex = int.Parse( msg.Substring(16,1));
			int oldIndex = fs.GetInt("iCurrentProfile",0);
			string newName = msg.Substring(18);
			
			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				Debug.LogWarning("CHANGE_PROFILE: old:"+oldIndex+" new: "+newIndex);
			
			
			//save name in profile
			fs.SetString("strProfileName"+newIndex,newName);
			
			// The first flush runs while iCurrentProfile still holds the old index and the second
			// after it changes; after a one-second wait the prefs are reloaded and scene 1 is
			// loaded. Renaming the profile already in use only flushes.
			if(newIndex != oldIndex)
			{
				//save game
				PlayerPrefs.Flush(1, true);
			
				//change profile
				fs.SetInt("iCurrentProfile",newIndex);
			
				PlayerPrefs.Flush(0, true);
				
				myUtilMgr.showToast("Changing profile...");
				
				yield return new WaitForSeconds(1);
				{
					//reload game
					PlayerPrefs.Load();
					Application.LoadLevel(1);
						
				}
				
			}
			else
			{
				//save game
				PlayerPrefs.Flush(0, true);			
			}
		}
		
		//serive : amprenta
		else if(msg.IndexOf("MSG_AMPRENTA|") != -1)
		{
			// The value is the text after the 13-character prefix.
			string theAmprenta = msg.Substring(13);
			
			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				Debug.LogWarning("Amprenta: "+theAmprenta);
			
			// The default ok means nothing is stored yet, so the first value is kept; a later,
			// different value calls fs.DoReset and reloads scene 1. An incoming value of ok is
			// stored but still reads as unset.
			if(fs.GetString("amprenta","ok") == "ok")
			{
				fs.SetString("amprenta",theAmprenta);
			}
			else
			{
				if(theAmprenta != fs.GetString("amprenta"))
				{
					fs.DoReset();
					Application.LoadLevel(1);
				}
			}
		}
		
		//user introduce a cupon code
		else if(msg.IndexOf("MSG_USECOUPON|") != -1)
		{
			// Typed codes carry letters in place of decimal digits, which are mapped back before
			// hex parsing; hex letters a to f are never among the replaced ones, so they pass
			// through.
			string ckShrinked = msg.Substring(14)
			.Replace("g","0")  //decoding for shrink messages
			.Replace("h","1")
			.Replace("j","2")
			.Replace("k","3")
			.Replace("m","4")
			.Replace("z","5")
			.Replace("x","6")
			.Replace("r","7")
			.Replace("s","8")
			.Replace("t","9");
			
			// Either parse error leaves deCrypt empty, which the length test below treats as an
			// invalid code.
			try
			{
				deCrypt = this.DecryptCouponKey(ckShrinked);
			}
			catch (FormatException)
			{
			}
			catch (ArgumentOutOfRangeException)
			{
			}

			if(deCrypt.Length > 0)
			{
				// The digit-restored code, not its decrypted form, is what gets passed on.
				myUtilMgr.UseCoupon(ckShrinked);
			}
			else
				myUtilMgr.showToast("Invalid coupon code");
		}
		
		//error in download specs
		else if(msg.IndexOf("MSG_ERR_SPECS") != -1)
		{
			// MSG_NEW_SPECS sets this back to 0 when a settings line decrypts.
			fs.SetInt("errSetari",1);
		}

				//eroare no connection
				else if(msg.IndexOf("MSG_NOCONNECTION") != -1)
					{
						myUtilMgr.showToast("An error occured, please check your connection.");
					}
		
		//la url-ul coupon raspuns
		else if(msg.IndexOf("MSG_RESPONSECOUPON|") != -1)
		{
			// After the 19-character prefix come eight characters of encrypted coupon key, then
			// the encrypted payload.
			string ckShrinked = msg.Substring(19,8);
			string ckCoupon = msg.Substring(27).Trim();
			
			try
			{
				// Only FormatException is caught here; a length error from a short key string
				// leaves the coroutine as an exception.
				deCrypt = this.DecryptCouponKey(ckShrinked);
			}
			catch (FormatException)
			{
			}

			if(deCrypt.Length > 0)
			{
				// The six hex characters from DecryptCouponKey are used as the character key for
				// the payload.
				string ckDecrypted = this.DecryptMessage(ckCoupon, deCrypt);
				
				if( PlayerPrefs.GetInt("doLogs",0) == 1)
				{
					Debug.LogWarning("From Server: "+ckDecrypted );
					myUtilMgr.showToast("Coupon response received");
				}
				
				// srvCuponAur and srvMesajSpecial are read after BulkAdd and cleared once used, so
				// the same gold or toast is not applied twice.
				fs.BulkAdd(ckDecrypted);
				
				int nrAur = fs.GetInt("srvCuponAur",0);
				

				if(  nrAur != 0)
				{
					inventory.Venit(nrAur);
					fs.SetInt("srvCuponAur", 0);//sanity
				}


				//alt mesaj (extra, dupa un coupon)
				string sp = fs.GetString("srvMesajSpecial", string.Empty);
				if( sp.Length != 0)
				{
					myUtilMgr.showToast(sp);
					fs.SetString("srvMesajSpecial", string.Empty);
				}

				fs.FlushSave();
			}
			else
				myUtilMgr.showToast(msg.Substring(21,
				int.Parse(ckShrinked.Substring(0,2), System.Globalization.NumberStyles.HexNumber)
				));
		}
		
		//TapJoy a gasit niste puncte in plus
		else if(msg.IndexOf("MSG_TJOY_GOLD_DIF|") != -1)
		{
			// The reported value is a running total: with 50 in aurVechiTJ and 80 reported, 30
			// gold is added and 80 stored. Zero or negative reports are ignored.
			string curNrAuru = msg.Substring(18);
			
			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				Debug.LogWarning("From Tapjoy: "+curNrAuru );
			
			int jAu = int.Parse( curNrAuru  );
			int nrAurD = 0;
			
			if(jAu > 0)
			{
				nrAurD = jAu - fs.GetInt("aurVechiTJ",0);
				
				fs.SetInt("aurVechiTJ", jAu );
				
				if( PlayerPrefs.GetInt("doLogs",0) == 1)
					Debug.LogWarning("Add gold: "+nrAurD );
			
				if(nrAurD != 0 && PlayerPrefs.GetInt("doLogs",0) == 1)
					myUtilMgr.showToast("Received "+nrAurD+" GoldBalls from TapJoy!");
				
				inventory.Venit(nrAurD);
				
				fs.FlushSave();
			}
		}
		
		
		//TapJoy a avut un mesaj pentru user 
		else if(msg.IndexOf("MSG_TJOY_GOLD|") != -1)
		{
		
		}
		
		//ne-am increcut cu serverul (o linie noua de setari primita)
		else if(msg.IndexOf("MSG_NEW_SPECS|") != -1)
		{
			// The key is the stored srvLocatieSetari value; when none is stored the key is empty
			// and the result is an empty string.
			string ckSetari = this.DecryptMessage( msg.Substring(14), fs.GetString("srvLocatieSetari",string.Empty));
				
			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				Debug.LogWarning("From Server: "+ckSetari );
				
			fs.BulkAdd(ckSetari);
			
			//reset error? A line that fails its check, or comes with no key, decrypts to nothing and
			// leaves the error set, so the settings are asked for again.
			fs.SetInt("errSetari", ckSetari.Length == 0 ? 1 : 0);
			
			// Records the date of the last settings line received.
			int iZiSr = myUtilMgr.getTheDay();
			int iLuniSr = myUtilMgr.getTheMonth();
			int iAniSr = myUtilMgr.getTheYear();
					
			fs.SetInt("setariDay",iZiSr);
			fs.SetInt("setariMonth",iLuniSr);
			fs.SetInt("setariYear",iAniSr);
			
			if( PlayerPrefs.GetInt("doLogs",0) == 1)
				myUtilMgr.showToast("New settings received");
			
			// When the settings require a newer version than I_THE_VERSION, both alert buttons
			// send MSG_IESIRE, which exits through the main menu.
			if(fs.GetInt("srvMinAllowedVersion",0) > gConst.getInt("I_THE_VERSION"))
			{
				myUtilMgr.showGeneralAlert(
				string.Empty, //titlul mesajului
				fs.GetString("srvMinAllowedVersionMsg","There was an error..."),
				"Ok",	//confrm button title
				string.Empty, //confrm action (pt JS doar)
				"MSG_IESIRE",///confirm action (pt android si iphone( string))
				string.Empty,    //test alt buton
				"MSG_IESIRE",    //actiune alt buton
				true);
			}
			
			
			fs.FlushSave();
		
		}
		
		/*-------------win/lose/pause delegati-------------*/
		
		//dismiss unlock alert
		else if(msg.IndexOf("MSG_DISMISS_UNLOCK") != -1)
		{
			myUtilMgr.trackEv("ulk","cancel","igm");
			
			theHud.PauseLevelTimer(false);
		}
		
		//hide progress dialog
		else if("MSG_HIDE_PROGRESS" == msg)
		{
			theShop.HideProgressDialog();
		}
		
		
		
		else if("MSG_IESIRE" == msg)
		{
			// backdoor is set even when no main menu controller exists in this scene and no exit
			// follows.
			fs.SetInt("backdoor",1);
			//exit from MainMenu
			if(mMeniu)
				mMeniu.doExit();
			
		}
		
		/*-------------win/lose delegati-------------*/
		
		//go to gameplay
		else if("MSG_GOTO_GAMEPLAY" == msg)
		{
			if(theHud)
				theHud.continueGameplay();
		}
		
		//in win menu, user vrea sa vada reclama
		else if("MSG_POST_ADS" == msg)
		{
			//postat un event
			AdManager.instance.onAdClicked();
			
			fs.SetInt("ADSClicked",fs.GetInt("ADSClicked",0) + 1 );
			
			//FLURRY
			myUtilMgr.trackEvNow("CLICK_AD");
		}
		
		//in win/lose user can rate (pana la positive)
		else if("MSG_YES_RATE" == msg)
		{
			//pt ai helped
			fs.SetInt("willHelp",2);
			
			//trecem la share page
			if(mMeniu)
				mMeniu.doShowShareLinks();
				
			
		}
		
		//user has negative feedback about us
		else if("MSG_NO_RATE" == msg)
		{
			//pt not helped
			fs.SetInt("willHelp",1);
			
			//trecem la share page
			if(mMeniu)
			{
				mMeniu.doShowShareLinks();
				
				myUtilMgr.trackEv("rate","dialog",string.Empty);
				
				myUtilMgr.rateApp();
			}

		}
		
		//scor trimis ERR
		else if("MSG_SCORE_SENT_ERR" == msg)
		{
			myUtilMgr.trackEv("score","send","err");
			statWin=(GameObject.FindWithTag("Player").transform.GetComponent<statWindow>());
			
			if(statWin)
				statWin.scoreSentErr();
		}
		
		//scor trimis Succes
		else if("MSG_SCORE_SENT_OK" == msg)
		{
			myUtilMgr.trackEv("score","send","ok");
			statWin=(GameObject.FindWithTag("Player").transform.GetComponent<statWindow>());
			
			if(statWin)
				statWin.scoreSentOK();
		}
		
		//statistici Fail to fetch video
		else if("MSG_FAIL_AD" == msg)
		{
			fs.SetInt("statAdsFail",fs.GetInt("statAdsFail",0) + 1);      
		}
		
		//scor trimis LOCAL
		else if("MSG_SCORE_SENT_LOCAL" == msg)
		{
			statWin=(GameObject.FindWithTag("Player").transform.GetComponent<statWindow>());
			
			if(statWin)
				statWin.scoreSentLocal();
		}
		
				//acceptam san clasament
			else if("MSG_ACCEPTED_SL" == msg)
			{
				fs.SetInt("acceptSL",1);
                myUtilMgr.unlockSLAchievement("com.adv.fbl.rewtut");
				fs.FlushSave();
			}
			
			else if("MSG_ACCEPTED_SL2" == msg)
			{
				fs.SetInt("acceptSL",1);
				
				myUtilMgr.trackEv("misc","acceptSL","2");
				
				fs.FlushSave();
			}
			
			else if("MSG_REJECTED_SL" == msg)
			{
				fs.SetInt("acceptSL",0);
				
				myUtilMgr.trackEv("misc","rejectSL","0");
				
				fs.FlushSave();
			}
			
			
			//user asks to open next level
			else if("MSG_WILL_UNLOCK" == msg)
			{
				if(theHud)
					theHud.doUnlockNextLevel(0);
			}

			//user asks to open 5 next level
			else if("MSG_WILL_UNLOCK2" == msg)
			{
				if(theHud)
					theHud.doUnlockNextLevel(1);
			}
			
			//user just completed the last level
			else if("MSG_WILL_UNLOCK_LAST" == msg)
			{
				if(theHud)
					theHud.doUnlockLastLevel();
			}
			
			//level revision rate button
			else if("MSG_RATE_NML" == msg)
			{
				myUtilMgr.trackEv("rate","nomorelevels",string.Empty);
				
				myUtilMgr.rateApp();
			}
			
			//goto mainMenu from gameOver
			else if("MSG_GOTO_MAINMENU" == msg)
			{
				if(theHud)
				{
					// LoadLevel on hud is a coroutine, so it has to be started with
					// StartCoroutine.
					StartCoroutine(theHud.LoadLevel(1));
                }
            }
            
			//confirmed reset
			else if("MSG_DO_RESET" == msg)
			{
				myUtilMgr.trackEv("misc","reset",string.Empty);
				myUtilMgr.trackEvNow("RESET___");
				
                // Reached only after the user confirms the dialog opened by MSG_RESET_PROFILE.
                fs.DoReset();
                Application.LoadLevel(1);
			}
			
			//user asks to open fb page Liked action
			else if("MSG_DO_FB_LIKE" == msg)
			{
				myUtilMgr.trackEv("fb","like","mm_try");
				//openurl
				myUtilMgr.openFacebookPage();
				
				// WebBrowserCbk raises the same FBpost counter when the page closes after a share.
				fs.SetInt("FBpost", fs.GetInt("FBpost",0) + 1);
				
				fs.FlushSave();
			}
			
			//user asks to open facebook Shared action
			else if("MSG_DO_FB_SAY" == msg)
			{
				myUtilMgr.trackEv("fb","share","mm_try");
				
				myUtilMgr.openFacebook();
			}
			
			//user asks to open twitter Shared action
			else if("MSG_DO_TW_SAY" == msg)
			{
				myUtilMgr.trackEv("tw","share","mm_try");
				
				myUtilMgr.openTweeter();
			}
			
			//user asks to open google plus Shared action
			else if("MSG_DO_GG_SAY" == msg)
			{
				myUtilMgr.trackEv("gp","share","mm_try");
				
				myUtilMgr.openGoogPlus();
			}
		
			//user asks to unlock level
			else if(msg.IndexOf("MSG_UNLK_MENU|") != -1)
			{	
				//care level?
				int careNivel = int.Parse( 
					msg.Substring(14)
				);
				
				// The price grows with each unlock bought: with UNLOCK_LEV_STEP_PRICE 100 and two
				// earlier unlocks it is (1+2)*100 = 300.
				this.doUnlockFromMenu(
					careNivel
				,	(1+ fs.GetInt("deCateOriALuatUnlock",0)) * gConst.getInt("UNLOCK_LEV_STEP_PRICE")

				);
			}
		
		//user vrea sa postam un scor de pe scoreboad
		else if("MSG_DO_POST_SL_SCR" == msg)
		{
			statWin=(GameObject.FindWithTag("Player").transform.GetComponent<statWindow>());
			
			if(statWin)
			{
				statWin.doPostHighscore();
				
			}
		}
	}
	
	/// <summary>
	/// careNivel is the scene index to load; tracking and the loading text show careNivel-1 as the
	/// level number. Each successful unlock raises deCateOriALuatUnlock and so the next price.
	/// </summary>
	public void doUnlockFromMenu(int careNivel, int pret)
	{
		//user asks to unlock level on lock/continue screen (main menu)
			
			/*
				MSG_UNLK_MENU|  [care level?]
				*/
				myUtilMgr.trackEv("ulk",(careNivel-1),"try_mm");
				//have enough?
				if(inventory.CatiBani() >= pret)
				{
					myUtilMgr.trackEv("ulk",(careNivel-1),"OK_mm");
					//unlock that level
					fs.SetInt("descuiat"+careNivel,1); //la care pozitie 1 si-o doreste
					
					//deduct from balance
					inventory.Venit(-pret);
					
					fs.SetInt("deCateOriALuatUnlock",fs.GetInt("deCateOriALuatUnlock",0) + 1 );
					
					// Saved before the scene load below. The hint index comes from integer
					// Random.Range, whose upper bound is exclusive, so srvHint0 to srvHint(n-1)
					// can be shown.
					fs.FlushSave();
					
					//loading progress
					myUtilMgr.showProgressDialog(string.Empty,"Loading LEVEL "+(careNivel-1),true);
					
					//hint we have?
					if( fs.GetInt("srvNumHints",0) != 0)
						myUtilMgr.showToast(
					   		fs.GetString("srvHint"+UnityEngine.Random.Range(0, fs.GetInt("srvNumHints",0)), string.Empty)
					   	);
	
					
					//and load the level
					Application.LoadLevel(careNivel);
				}
				else
				{
					//last minute push
					fs.SetInt("plsUlkShp_mm",careNivel-1);
					// The shop opens for the missing amount: a balance of 120 against a price of
					// 300 opens it for 180, and plsUlkShp_mm keeps the level that was asked for.
					theShop.ShowShop(3,pret - inventory.CatiBani(),true);
				}
		
	}
	
	//on webelements action
	public void WebBrowserCbk(string msg)
	{
		// Only messages that begin with LOCATION_ report a new page address; CLOSE and CLOSE_ERR
		// need no action.
		if("CLOSE" == msg)
		{
			//do nothing
			return;
		}
		
		if("CLOSE_ERR" == msg)
		{
			return;
		}
		
		
		if(msg.IndexOf("LOCATION_") == 0)
		{
			//URL IN BROWSER S-A SCHIMBAT
            
			//hide from user
			if(msg.IndexOf("closeMeFBOKFB") != -1) //user liked faceBook page (close window)
			{
				// Every completed share raises its counter, but the gift is given only when the
				// counter first reaches 1.
				fs.SetInt("FBpost", fs.GetInt("FBpost",0) + 1);
				
				myUtilMgr.trackEvNow("POST__FB");
				

				myUtilMgr.webviewHide();
			
				myUtilMgr.trackEv("fb","share","OK");
				
				//first time he did the POST?
				if(fs.GetInt("FBpost",0) == 1)
				{
					//congratulate him
					myUtilMgr.showGiftReward(
						gConst.getText("S_POST_FB_REWARD")
					);
					
					//reward him
					inventory.Venit(gConst.getInt("FB_SHARE_GIFT"));
				}
			}
			else if(msg.IndexOf("//twitter.com/intent/tweet/complete?hashtags=") != -1) //user twited (close window)
			{
				fs.SetInt("Tweeter", fs.GetInt("Tweeter",0) + 1);
				
				myUtilMgr.trackEvNow("POST__TW");
				
				myUtilMgr.webviewHide();
				
				myUtilMgr.trackEv("tw","share","OK");
				
				//first time he did the POST?
				if(fs.GetInt("Tweeter",0) == 1)
				{
					//congratulate him
					myUtilMgr.showGiftReward(
						gConst.getText("S_POST_TW_REWARD")
					);
					
					//reward him
					inventory.Venit(gConst.getInt("TW_SHARE_GIFT"));
					
				}
			}
			else if(
				msg.IndexOf("plus.google.com/share?") != -1 &&  msg.IndexOf("&continue=https://plus.google.com/share")  == -1)
			{
				//la prima faza
				if(!bSePublicaGoogl)
					bSePublicaGoogl = true;
			}
			else if(msg.IndexOf("&continue=https://plus.google.com/share") != -1)
			{
				//nu inchidem ci username/password etc.
				bSePublicaGoogl = false;
			}
			else if(bSePublicaGoogl)
			{
				// Google Plus spans two pages: the share page sets bSePublicaGoogl, the continue
				// page that asks for sign-in clears it, and the first other address seen while it
				// is set counts as a finished share.
				bSePublicaGoogl = false;
				//a 2 a etapa de la google plus
				fs.SetInt("GogPls", fs.GetInt("GogPls",0) + 1);
				
				myUtilMgr.trackEvNow("POST__GL");
				

				myUtilMgr.webviewHide();
				
				myUtilMgr.trackEv("gp","share","OK");
				
				//first time he did the POST?
				if(fs.GetInt("GogPls",0) == 1)
				{
					//congratulate him
					myUtilMgr.showGiftReward(
						gConst.getText("S_POST_GG_REWARD")
					);
					
					//reward him
					inventory.Venit(gConst.getInt("GG_SHARE_GIFT"));
					
				}
			}
				
		}
	}
}
