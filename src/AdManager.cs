/*
 * Runs a banner ad cycle from values stored in prefs. Init loads the show, hide and after-click
 * durations. showAds switches the cycle on or off, and Update then swaps the banner between
 * showing for defaultShowTime and hiding for defaultHideTime. avemReclame decides from stored
 * flags and counters whether ads apply, and onAdClicked starts a longer hidden period.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class AdManager : MonoSingleton<AdManager>
{
	float defaultShowTime;
	float defaultHideTime;
	float onClickHideTime;

	float showTimer;
	float hideTimer;

	bool bAreAdsVisible;

	public override void Init()
	{
		// A value of -1 marks a timer as idle, so showAds starts a fresh cycle.
		hideTimer = showTimer = -1;
		defaultShowTime = PlayerPrefs.GetFloat("srvAdsShowTime",15); 
		defaultHideTime = PlayerPrefs.GetFloat("srvAdsHideTime",10);
		onClickHideTime = PlayerPrefs.GetFloat("srvAdsOnClickHideTime",60);
		if(PlayerPrefs.GetInt("doLogs",0) == 1)
			Debug.LogWarning("ADSPARAMS: "+defaultShowTime+" "+defaultHideTime+" "+onClickHideTime);
		bAreAdsVisible=false;
	}
	
	public bool avemReclame()
	{
		if(PlayerPrefs.GetInt("doLogs",0) == 1)
		{
			string descuiat = "descuiat"+PlayerPrefs.GetInt("srvAdsUnlkdNivelMin",4);
			Debug.LogWarning("DSCUIAT: "+descuiat);
			Debug.LogWarning("AVEMRECLAME: "+
			    (PlayerPrefs.GetInt("srvAvemReclame",0)==1)+" "+
			     (PlayerPrefs.GetInt("srvCuponReclameOff",0)!=1)+" "+
			     (PlayerPrefs.GetInt("nrLansari",0)>PlayerPrefs.GetInt("srvAdsNrLansariMin",5))+" "+
			     (PlayerPrefs.GetInt(descuiat,0)==1)+" "+
			     (Application.loadedLevel>PlayerPrefs.GetInt("srvAdsNivMinDisplay",2)));		
		}
		// Every condition must hold; with the defaults, nrLansari must be at least 6, the loaded
		// level at least 3, and the unlock key read is "descuiat4".
		return 
			PlayerPrefs.GetInt("srvCuponNoAds",0)==0 && 
			PlayerPrefs.GetInt("srvAvemReclame",0)==1 && 
			PlayerPrefs.GetInt("srvCuponReclameOff",0)!=1 && 
			PlayerPrefs.GetInt("nrLansari",0) > PlayerPrefs.GetInt("srvAdsNrLansariMin",5) &&
			PlayerPrefs.GetInt("descuiat"+PlayerPrefs.GetInt("srvAdsUnlkdNivelMin",4),0) == 1 &&
			Application.loadedLevel > PlayerPrefs.GetInt("srvAdsNivMinDisplay",2);
	}
	
	public void onAdClicked()
	{
		showTimer = -1;
		// With showTimer at -1, Update counts this down and then shows the banner again, after 60
		// seconds by default.
		hideTimer = onClickHideTime;
		myUtilMgr.hideAdmob();
	}

	public void showAds(bool bShow)
	{
		if(bShow != bAreAdsVisible)
		{
		
			bAreAdsVisible = bShow;
			if(bShow)
			{
				myUtilMgr.showAdmob();
				// Turning ads back on mid-cycle keeps the running timer instead of restarting it.
				if(hideTimer < 0 && showTimer < 0)
					showTimer = defaultShowTime;
			}
			else
				myUtilMgr.hideAdmob();
		}

	}

	public void Update()
	{
		if(bAreAdsVisible)
		{
			// Once showTimer reaches zero or below, the hide timer counts down instead.
			if(showTimer > 0)
			{
				showTimer -= Time.deltaTime;
				if(showTimer < 0)
				{
					myUtilMgr.hideAdmob();
					hideTimer = defaultHideTime;
				}
			}
			else
			{
				hideTimer -= Time.deltaTime;
				if(hideTimer < 0)
				{
					myUtilMgr.showAdmob();
					showTimer = defaultShowTime;
				}
			}
		}
	}
}
