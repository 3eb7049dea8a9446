/*
 * Shows a medium-rectangle AdMob banner inside a popup built on PopupBaseController. InitPanelType
 * hooks the close button and starts the ad controller on GI_RectBanner, with load and failure
 * callbacks that set GL_AdsLoaded. SetPanelContents shows the ad only when the controller reports
 * it loaded. Closing hides the ad, animates the panel out, notifies the scene and asks the
 * controller for the next ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GoogleMobileAds.Api;

/// <summary>
/// Closing runs in a set order: the ad is hidden before the panel fades out, and the reload is
/// requested only after the scene has been told the panel closed.
/// </summary>
public class PopupBannerPanel : PopupBaseController{

	//==========================================================================
	//変数:const.


	//オブジェクト展開遅延時間.
	private const float DEF_OPEN_DELAY_TIME = 1.0f;
	
	
	//==========================================================================
	//変数:public.

	//AdMobオブジェクト.
	public GameObject GI_RectBanner;

	//閉じるボタンオブジェクト.
	public Button GI_CloseButton;

	//バナー広告ロード確認フラグ.
	public bool GL_AdsLoaded;

	//GOOGLE広告AppID.
	public string GL_AppID;

	//GOOGLE広告UnitID.
	public string GL_UnitID;

	
	//==========================================================================
	//変数:private.

	//AdMob制御.
	private AdMobController PV_AdsCon;


	//==========================================================================
	//MonoBehaviourの関数.

	//初期化.
	private void Start() {
	}


	//==========================================================================
	//パネル制御系.

	//子オブジェクトの初期化.
	public override void InitPanelType(){

		//子オブジェクトのイベント登録.
		GI_CloseButton.onClick.AddListener(TapCloseButton);

		//スクリプトの参照を保存.
		PV_AdsCon = GI_RectBanner.GetComponent<AdMobController>();
		// Loading starts here once per panel, because InitPanel runs InitPanelType only on its
		// first call.
		PV_AdsCon.InitGoogleAds(GL_AppID, GL_UnitID, AdSize.MediumRectangle, AdPosition.Center, SetBannerAdsLoaded, SetBannerAdsFailed);
	}


	//パネルの内容を更新.
	public override void SetPanelContents(){

		//バナー広告表示OKだったら.
		if(PV_AdsCon.GL_IsLoaded == true){
			// A view is tracked only when an ad is actually shown.
			CommonData.SendTrackEvent(TRACK_TYPE.VIEW_ADS_RECT);
			// The banner appears once the panel has finished scaling in.
			PV_AdsCon.BannerAdsShow(DEF_OPEN_DURATION);
		}
	}


	//パネルを閉じた後の処理.
	public void TapCloseButton(){

		//バナー広告を閉じる.
		PV_AdsCon.BannerAdsHide();

		//パネルを閉じる.
		ClosePopupPanel();

		//コールバック関数呼び出し.
		GL_SceneMan.CloseAdmobRectPanel(true);

		//広告取得処理開始.
		PV_AdsCon.ReloadBannerAds();
	}

	
	//==========================================================================
	//内部関数.

	//バナー広告が読み込まれた時.
	public void SetBannerAdsLoaded(){
		// Called by the ad controller once the banner has loaded.
		GL_AdsLoaded = true;
	}

	//バナー広告取得失敗した時.
	public void SetBannerAdsFailed(){
		// Called by the ad controller when loading fails.
		GL_AdsLoaded = false;
	}
}
