using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The title's ad panel. It loads a banner unless ads were removed and shows it while the panel is
/// active; the title re-activates the panel and the game start hides it.
/// </summary>
public class AdsPanelManager : MonoBehaviour
{
	// banner ids (placeholders)
	private const string DEF_BANNER_APP_ID   = "YOUR_ADMOB_BANNER_APP_ID";
	private const string DEF_BANNER_UNIT_ID  = "YOUR_ADMOB_BANNER_UNIT_ID";
	private const string DEF_BANNER_APP_TEST  = "YOUR_ADMOB_BANNER_APP_TEST";
	private const string DEF_BANNER_UNIT_TEST = "YOUR_ADMOB_BANNER_UNIT_TEST";

	public AdMobController GI_AdMobCon;			// banner controller

	private PlayerPrefsManager PV_Prefs;

	public void InitAppAds(GameManager gman)
	{
		PV_Prefs = gman.GL_Prefs;
		if(PV_Prefs.GL_PurchaseRemoveAds == true)
		{
			return;
		}
		if(gman.GI_AdMobTestMode == true)
		{
			GI_AdMobCon.InitGoogleAds(DEF_BANNER_APP_TEST, DEF_BANNER_UNIT_TEST, AdSize.Banner, AdPosition.Top, ShowBanner, null);
		}
		else
		{
			GI_AdMobCon.InitGoogleAds(DEF_BANNER_APP_ID, DEF_BANNER_UNIT_ID, AdSize.Banner, AdPosition.Top, ShowBanner, null);
		}
	}

	// the title re-activates the panel
	void OnEnable()
	{
		if(PV_Prefs != null)
		{
			ShowBanner();
		}
	}

	// shown when loaded and the panel is active
	void ShowBanner()
	{
		if(gameObject.activeInHierarchy && GI_AdMobCon.GL_IsLoaded && PV_Prefs.GL_PurchaseRemoveAds == false)
		{
			GI_AdMobCon.BannerAdsShow(0.0f);
		}
	}

	// game start: hide the banner and the panel
	public void StopAdsLoop()
	{
		if(GI_AdMobCon.GL_IsLoaded == true)
		{
			GI_AdMobCon.BannerAdsHide();
		}
		gameObject.SetActive(false);
	}
}
