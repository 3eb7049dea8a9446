/*
 * Runs one interstitial ad through a repeating cycle. InitGoogleAds stores the callbacks,
 * initializes the SDK and builds the ad; Update then requests a load whenever GL_Stat is CLEAR.
 * Load, failure and close events move GL_Stat and forward to the stored callbacks. After a close,
 * failure or load exception, FINISHED counts down a cooldown, then the ad is destroyed, rebuilt
 * and requested again.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdInterController : MonoBehaviour
{
	public enum ADS_STAT
	{
		CLEAR,
		REQUEST,
		LOADED,
		FINISHED
	}

	public string GI_SpotNameForDebug;

	public ADS_STAT GL_Stat;

	private GoogleMobileAds.Api.InterstitialAd PV_InterAdView;

	private string PV_AppID;

	private string PV_UnitID;

	private Delegater PV_OnLoaded;

	private Delegater PV_OnFailed;

	private Delegater PV_OnOpened;

	private Delegater PV_OnClosed;

	private Delegater PV_OnLeaved;

	private float PV_FinishTimer;

	private void Start()
	{
	}

	private void Update()
	{
		// Update does nothing until InitGoogleAds has created the ad.
		if (PV_InterAdView != null)
		{
			switch (GL_Stat)
			{
			case ADS_STAT.CLEAR:
				RequestInterstitial();
				break;
			case ADS_STAT.FINISHED:
				// Cooldown in seconds; for example, 45 after a close is about 2700 frames at 60
				// fps.
				PV_FinishTimer -= Time.deltaTime;
				if (PV_FinishTimer < 0f)
				{
					// Resetting to CLEAR makes the next frame request a load for the rebuilt ad.
					GL_Stat = ADS_STAT.CLEAR;
					InterstitialAdsDestroy();
					CreateInterstitial();
				}
				break;
			}
		}
	}

	private void CreateInterstitial()
	{
		PV_InterAdView = new GoogleMobileAds.Api.InterstitialAd(PV_UnitID);
		PV_InterAdView.OnAdLoaded += HandleOnAdLoaded;
		PV_InterAdView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		PV_InterAdView.OnAdOpening += HandleOnAdOpened;
		PV_InterAdView.OnAdClosed += HandleOnAdClosed;
		PV_InterAdView.OnAdLeavingApplication += HandleOnAdLeavedApp;
	}

	private void RequestInterstitial()
	{
		// Set before LoadAd so the following frames don't request again while the load is pending.
		GL_Stat = ADS_STAT.REQUEST;
		AdRequest request = new AdRequest.Builder().Build();
		try
		{
			PV_InterAdView.LoadAd(request);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("×××インターステイシャル広告のロードにてエラー発生××× : " + ex.Message);
			GL_Stat = ADS_STAT.FINISHED;
			// Retry after 30 seconds here, 180 after a load failure, 45 after a close.
			PV_FinishTimer = 30f;
		}
	}

	public void InitGoogleAds(string appid, string unitid, Delegater loaded, Delegater failed, Delegater opened, Delegater closed, Delegater leaved)
	{
		PV_AppID = appid;
		PV_UnitID = unitid;
		PV_OnLoaded = loaded;
		PV_OnFailed = failed;
		PV_OnOpened = opened;
		PV_OnClosed = closed;
		PV_OnLeaved = leaved;
		GL_Stat = ADS_STAT.CLEAR;
		GoogleMobileAds.Api.MobileAds.Initialize(PV_AppID);
		CreateInterstitial();
	}

	public void InterstitialAdsShow(float delay)
	{
		if (delay > 0f)
		{
			// Invoke finds the method by name, so renaming ShowAds breaks the delayed show.
			Invoke("ShowAds", delay);
		}
		else
		{
			// Shows without checking GL_Stat.
			PV_InterAdView.Show();
		}
	}

	private void ShowAds()
	{
		PV_InterAdView.Show();
	}

	public void InterstitialAdsDestroy()
	{
		PV_InterAdView.Destroy();
	}

	private void HandleOnAdLoaded(object sender, EventArgs args)
	{
		GL_Stat = ADS_STAT.LOADED;
		if (PV_OnLoaded != null)
		{
			PV_OnLoaded();
		}
	}

	private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		GL_Stat = ADS_STAT.FINISHED;
		PV_FinishTimer = 180f;
		if (PV_OnFailed != null)
		{
			PV_OnFailed();
		}
	}

	private void HandleOnAdOpened(object sender, EventArgs args)
	{
		if (PV_OnOpened != null)
		{
			PV_OnOpened();
		}
	}

	private void HandleOnAdClosed(object sender, EventArgs args)
	{
		GL_Stat = ADS_STAT.FINISHED;
		PV_FinishTimer = 45f;
		if (PV_OnClosed != null)
		{
			PV_OnClosed();
		}
	}

	private void HandleOnAdLeavedApp(object sender, EventArgs args)
	{
		if (PV_OnLeaved != null)
		{
			PV_OnLeaved();
		}
	}
}
