using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

/// <summary>
/// Wraps one banner view: loads it hidden, reports load or failure through the two delegates, and
/// rebuilds it after a close or a reload request.
/// </summary>
public class AdMobController : MonoBehaviour
{
    //Internal valiable
    [HideInInspector]
    public bool GL_IsLoaded;

    //Private variable
    private BannerView PV_BannerView;
    private string PV_AppID;
    private string PV_UnitID;
    private AdSize PV_AdSize;
    private AdPosition PV_AdPosition;
    private Delegater PV_OnLoaded;
    private Delegater PV_OnFailed;

    ////////////////////////////////////////
    //  Start()
    ////////////////////////////////////////
    private void Start()
    {
    }

    ////////////////////////////////////////
    //  内部関数
    ////////////////////////////////////////
    private void RequestBanner()
    {
        // Create a banner with the given size and position.
        PV_BannerView = new BannerView( PV_UnitID, PV_AdSize, PV_AdPosition );

        // Called when an ad request has successfully loaded.
        PV_BannerView.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        PV_BannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when the ad is closed.
        PV_BannerView.OnAdClosed += HandleOnAdClosed;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        PV_BannerView.LoadAd(request);

        //表示を隠す（ロードが成功してから使えばよい）
        PV_BannerView.Hide();
    }

    ////////////////////////////////////////
    //  外部関数
    ////////////////////////////////////////
    public void InitGoogleAds( string appid, string unitid, AdSize size, AdPosition pos, Delegater loaded, Delegater failed )
    {
        PV_AppID = appid;
        PV_UnitID = unitid;
        PV_AdSize = size;
        PV_AdPosition = pos;
        PV_OnLoaded = loaded;
        PV_OnFailed = failed;

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize( PV_AppID );

        //バナーの初期化と作成
        RequestBanner();
    }

    public void BannerAdsShow( float delay )
    {
        if( delay > 0 )
        {
            // ShowAds is found by name, so renaming that method silently stops delayed shows; the
            // banner in use is whichever exists when the delay ends.
            Invoke( "ShowAds", delay );
        }
        else
        {
            // Show is called whether or not a load has succeeded; callers can check GL_IsLoaded
            // first.
            PV_BannerView.Show();
        }
    }

    private void ShowAds()
    {
        PV_BannerView.Show();
    }

    public void BannerAdsHide()
    {
        PV_BannerView.Hide();
    }

    public void BannerAdsDestroy()
    {
        PV_BannerView.Destroy();
    }

    //#### COMMON CALLBACK HANDLERS ####
    private void HandleOnAdLoaded(object sender, EventArgs args)
    {
        // Set only from the load callback, so it stays false until the request actually finishes.
        GL_IsLoaded = true;

        if( PV_OnLoaded != null )
        {
            PV_OnLoaded();
        }
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        GL_IsLoaded = false;

        if( PV_OnFailed != null )
        {
            PV_OnFailed();
        }
    }

    private void HandleOnAdClosed(object sender, EventArgs args)
    {
        // A closed banner is treated like a failed one, so the same failure delegate tells the
        // caller no ad is on screen.
        GL_IsLoaded = false;

        if( PV_OnFailed != null )
        {
            PV_OnFailed();
        }

        //次回用に再作成
        BannerAdsDestroy();
        // The old view is destroyed before a new one is made, so only one banner and one set of
        // handlers stay live.
        RequestBanner();
    }

    //====================================
    /// <summary>
    /// リロードボタンによる処理
    /// </summary>
    public void ReloadBannerAds()
    {
        GL_IsLoaded = false;

        // Destroy then recreate; the new banner stays hidden until it loads and BannerAdsShow is
        // called.
        BannerAdsDestroy();
        RequestBanner();
    }
}
