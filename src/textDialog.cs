using System;
using UnityEngine;

[System.Serializable]
public class textDialog   : MonoBehaviour
{
	public  AudioClip sfxTap ;
	public  AudioClip sfxShow ;
	public  AudioClip sfxAchieve ;
	public  float scrollSpeed  = 10;
	private AudioSource audioS ;
	
	
	public   bool dialogVisible ;
	private float yDialog ;
	private bool bCountingUp  = true;
	
	public   GUIStyle dialogSkin ;
	public   GUIStyle butClose ;
	public   GUIStyle dialogSkinModal ;
	private bool halfOpen ;
	public  int dialogWidth  = 240;
	public  int dialogHeight = 320;
	private string curString ;
	private int idString ;
	public  int scrollTextSpeed  = 30;
	public  float curIndex ;
	public  float dialogSpeed = 320;
	public  SignalSender doneSignals ;
	private float  remainingTime ;
	public   GUIStyle butSkin ;
	private bool bHasSkip  = true;
	private bool isAchievement ;
	private string skipText = "Skip"; 
	
	public   virtual  bool isVisibleNow ()
	{
		return dialogVisible;
	}
	
	public   virtual  void fastShow ( bool show )
	{
		dialogVisible = show;
	}
	
	public   virtual  void RegisterListener ( GameObject rx , string functionName , float lDelay , object lParam )
	{
		doneSignals.RegisterReceiver(rx,functionName,lDelay,lParam);
	}
	
	private int hReferinta  = 450;
	private int wReferinta  = 850;
	public   virtual  void Start ()
	{
		yDialog = hReferinta + dialogHeight;
		wh = new Vector2((1.0f * Screen.width)/wReferinta, (1.0f * Screen.height)/hReferinta);
		audioS = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
	}
	
	public   virtual  void show ()
	{
		bCountingUp = true;
		isModal = false;
		dialogVisible = true;
	}
	public   virtual  void hide ()
	{
		bCountingUp = false;
		if ( isModal || isAchievement ) { isModal = false; yDialog = hReferinta + dialogHeight; dialogVisible = false; }
		isAchievement = false;
		
		MonoSingleton<AdManager>.instance.showAds(true);
	}
	
	private bool isModal ;
	public   virtual  void popModal ( string text , int id  , bool skip  , string sText )
	{
		isModal = true;
		dialogVisible = true;
		skipText = sText;
		curString = text;
		curIndex = 0;
		idString = id;
		bHasSkip = skip;
		remainingTime = -1;
	}
	
	public   virtual  void showDialog ( string text , int id , float time , bool skip , string sText )
	{
		showDialog(text,id,time,skip,false , sText );
	}
	
	public   virtual  void showDialog ( string text , int id , float time , bool skip )
	{
		showDialog(text,id,time,skip,false , "Skip");
	}
	
	public   virtual  void showDialog ( string text , int id , float time , bool skip , bool bHalfOpen )
	{
		showDialog(text,id,time,skip,bHalfOpen , "Skip");
	}
	
	public   virtual  bool isDislayingModal ()
	{
		return isModal && dialogVisible;
	}
	
	public   virtual  void showDialog ( string text , int id , float time , bool skip , bool bHalfOpen , string sText )
	{
		if ( isAchievement ) return;
		halfOpen = bHalfOpen;
		skipText = sText;
		show();
		curString = text;
		curIndex = 0;
		remainingTime = time;
		idString = id;
		bHasSkip = skip;
		MonoSingleton<AdManager>.instance.showAds(false);
		audioS.PlayOneShot(sfxShow, 1);
	}
	public   virtual  void showAchievement ( string text , float time , bool bHalfOpen , string sText )
	{
		showDialog(text,-1,time,true,bHalfOpen,sText);
		isAchievement = true;
		audioS.PlayOneShot(sfxAchieve, 1);
	}
	
	private Vector2 wh ;
	public   virtual  void OnGUI ()
	{
		if ( dialogVisible && !( String.IsNullOrEmpty(curString)) )
		{
			bool isBusy  = false;
			if ( isAchievement || isModal ){ yDialog = hReferinta/2 + dialogHeight/4; isBusy = true; }
			else if ( bCountingUp ){ yDialog -= dialogSpeed * Time.deltaTime; if ( halfOpen ){ if ( yDialog < hReferinta - dialogHeight/2 ){ yDialog = hReferinta - dialogHeight/2; isBusy = true;} } else if ( yDialog < hReferinta - dialogHeight ){ yDialog = hReferinta - dialogHeight;  isBusy = true;} }
			else{ yDialog += dialogSpeed*Time.deltaTime/4; if ( yDialog > hReferinta + dialogHeight ) { yDialog = hReferinta + dialogHeight; dialogVisible = false;} }
			if ( isBusy ) curIndex += scrollTextSpeed * Time.deltaTime;
			if ( curIndex > curString.Length ) curIndex = curString.Length;
			
			string _text  = curString.Substring(0,(int)Mathf.Floor(curIndex));
			Matrix4x4 oMatrix  = GUI.matrix;
			GUI.matrix = Matrix4x4.TRS(new Vector3((Screen.width-(1.0f *dialogWidth)* wh.y ) / 2, yDialog*wh.y, 0), Quaternion.identity, new Vector3(wh.y,wh.y,wh.y));
			GUI.Window(5,new Rect(0,0,dialogWidth,dialogHeight),dialogBox,_text,((!(isAchievement || isModal)) ?  dialogSkin : dialogSkinModal ) );
			GUI.matrix = oMatrix;
		}
	}
	
	public   virtual  void dialogBox ( int windowID )
	{
		GUI.BringWindowToFront(5);
		#if UNITY_WEBPLAYER
	    if ( Screen.fullScreen )
	    #endif
		{
			Rect butRect  = new Rect(dialogWidth-135, dialogHeight-55, 120, 60);
			if ( halfOpen ) butRect = new Rect(dialogWidth-135, 10, 120, 60);
			if ( bHasSkip && GUI.Button( butRect ,skipText, butSkin ) )
			{
				remainingTime = -3;
				if ( isAchievement ){ achieve.OpenAchievements(); isAchievement = false; }
				else{ idString++; doneSignals.SendSignals(this, idString + ""); }
				audioS.PlayOneShot(sfxTap, 1);
			}
			if ( !isModal && GUI.Button( new Rect(dialogWidth-25,0,25,25) ,"", butClose ) )
			{
				remainingTime = -3; isAchievement = false;
				audioS.PlayOneShot(sfxTap, 1);
			}
		}
	}
	
	public   virtual  void Update ()
	{
		if ( remainingTime != -1 ) { if ( remainingTime < 0 ){ remainingTime = -1; hide(); if ( ! bHasSkip  ) doneSignals.SendSignals(this, idString+""); } else remainingTime -= Time.deltaTime; }
	}
	
	
}
