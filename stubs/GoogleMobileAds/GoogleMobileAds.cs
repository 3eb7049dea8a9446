// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api, pre-v5 API): plain ads - a load succeeds a frame later; a shown interstitial opens a frame later and closes the frame after; events are raised on EngineHost.Tick.
using System;
using UnityEngine;

#pragma warning disable CS0067   // events these plain ads never raise (failures, clicks)
namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        /// <summary>
        /// Only logs the app id here; the ads below load whether or not this ran, while the real
        /// plugin starts the SDK in this call.
        /// </summary>
        public static void Initialize(string appId) => Debug.Log("MobileAds.Initialize(" + appId + ")");
    }

    public class AdRequest
    {
        AdRequest() { }
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public AdSize(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        readonly string m_UnitId;
        bool m_Destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_UnitId = adUnitId;
            Debug.Log($"BannerView({adUnitId}, {adSize.Width}x{adSize.Height}, {position})");
        }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            Debug.Log("BannerView.LoadAd(" + m_UnitId + ")");
            StandInQueue.Later(() => { if (!m_Destroyed) OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }
        public void Show() => Debug.Log("BannerView.Show(" + m_UnitId + ")");
        /// <summary>
        /// Does nothing in this stub, while the real plugin hides the banner from view.
        /// </summary>
        public void Hide() { }
        public void Destroy() => m_Destroyed = true;
    }

    public class InterstitialAd
    {
        readonly string m_UnitId;
        bool m_Loaded, m_Destroyed;

        public InterstitialAd(string adUnitId) { m_UnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            Debug.Log("InterstitialAd.LoadAd(" + m_UnitId + ")");
            Later(() => { m_Loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }

        // Only a loaded ad shows; it is used up by showing.
        public void Show()
        {
            Debug.Log("InterstitialAd.Show(" + m_UnitId + ")" + (m_Loaded ? "" : ": not loaded"));
            if (!m_Loaded) return;
            m_Loaded = false;
            Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
            });
        }

        public void Destroy() { m_Destroyed = true; m_Loaded = false; }

        void Later(Action call) => StandInQueue.Later(() => { if (!m_Destroyed) call(); });
    }
}
