using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Review request popup. "Review now" opens the store review and records the review date;
/// "later" only closes.
/// </summary>
public class PopupReviewController : PopupBaseController
{
	//■SELECTOR レビューするボタン
	public Button GI_ReviewButton;
	//■SELECTOR あとでボタン
	public Button GI_LaterButton;

	//■オブジェクトの初期化処理を行う
	public override void InitPanelType ( )
	{
		GI_ReviewButton.onClick.AddListener(() => { TapReviewButton(); });
		GI_LaterButton.onClick.AddListener(() => { ClosePopupPanel(); });
	}

	//■レビューボタンのタップイベント処理
	private void TapReviewButton ( )
	{
#if UNITY_ANDROID
		Application.OpenURL ("market://details?id=" + Application.identifier);
#else
		ReviewController.OpeniOSReviewWindow ();
#endif
		GL_Prefs.SetPrefsReviewDayTime ();
		ClosePopupPanel ();
	}
}
