/*
 * Shows one of four legal texts in a scroll view, with one tab button for each text.
 * SetPanelContents takes the first text from InfoManager's GL_LegalType, and each tab tap calls
 * SetLegalText. SetLegalText lights the chosen tab, loads the text through TextLocalizer and
 * scrolls to the top. A scroll lock pins the view to the top from each opening until
 * OpenCompleteHandler runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfoController : PopupBaseController
{
	//■SELECTOR 情報画面のスクロールビュー
	public ScrollRect GI_ScrollView;
	//■SELECTOR 情報画面の閉じるボタン
	public Button GI_CloseButton;
	//■SELECTOR ライセンスボタン
	public Button GI_LicenseButton;
	//■SELECTOR プライバシーポリシーボタン
	public Button GI_PrivacyButton;
	//■SELECTOR 著作権ボタン
	public Button GI_CopyrightButton;
	//■SELECTOR 利用規約ボタン
	public Button GI_TransactButton;
	//■SELECTOR 表示テキスト
	public Text GI_LegalText;
	//■SELECTOR 著作権表示の画像
	public Image GI_SunbirdImage;
	//■SELECTOR ボタン選択時の画像
	public Sprite GI_ButtonON;
	//■SELECTOR ボタン非選択時の画像
	public Sprite GI_ButtonOFF;

	private LEGAL_TYPE PV_CurrentType;
	/// <summary>
	/// Locked again by every SetPanelContents and released only by OpenCompleteHandler.
	/// </summary>
	private bool PV_IsScrollLock = true;
	
	//■初期化処理
	void Start ( )
	{
	}

	//■PopupInfoController-----------
	//■オブジェクトの初期化処理を行う
	public override void InitPanelType ( )
	{
		GI_CloseButton.onClick.AddListener(() => { TapCloseButton(); });
		GI_LicenseButton.onClick.AddListener(() => { TapLicenseButton(); });
		GI_PrivacyButton.onClick.AddListener(() => { TapPrivacyButton(); });
		GI_CopyrightButton.onClick.AddListener(() => { TapCopyrightButton(); });
		GI_TransactButton.onClick.AddListener(() => { TapTransactButton(); });
		GI_ScrollView.onValueChanged.AddListener(value => { ChangeScrollPosition(value); });
	}

	//■POPUP_TYPEに応じて、パネル上のオブジェクトを設定する
	public override void SetPanelContents ( )
	{
		PV_IsScrollLock = true;
		PV_CurrentType = GL_PopupMan.GetComponent<InfoManager>().GL_LegalType;
		SetLegalText ( PV_CurrentType );
	}

	//■閉じるボタンのボタンタップイベント処理
	public void TapCloseButton ( )
	{
		ClosePopupPanel ();
	}

	//■ライセンスボタンのボタンタップイベント処理
	private void TapLicenseButton ( )
	{
		SetLegalText ( LEGAL_TYPE.LICENSE );
	}

	//■プライバシーポリシーボタンのボタンタップイベント処理
	private void TapPrivacyButton ( )
	{
		SetLegalText ( LEGAL_TYPE.PRIVACY );
	}

	//■著作権ボタンのボタンタップイベント処理
	private void TapCopyrightButton ( )
	{
		SetLegalText ( LEGAL_TYPE.COPYRIGHT );
	}

	//■利用規約ボタンのボタンタップイベント処理
	private void TapTransactButton ( )
	{
		SetLegalText ( LEGAL_TYPE.TRANSACT );
	}

	//■指定した種類のテキストを表示する
	private void SetLegalText ( LEGAL_TYPE type )
	{
		GI_SunbirdImage.gameObject.SetActive ( false );
		GI_LicenseButton.GetComponent<Image>().sprite = GI_ButtonOFF;
		GI_PrivacyButton.GetComponent<Image>().sprite = GI_ButtonOFF;
		GI_CopyrightButton.GetComponent<Image>().sprite = GI_ButtonOFF;
		GI_TransactButton.GetComponent<Image>().sprite = GI_ButtonOFF;

		PV_CurrentType = type;
		TextLocalizer localizer = GI_LegalText.GetComponent<TextLocalizer>();
		// Cleared before the switch, so only the privacy and terms texts are looked up per
		// platform.
		localizer.GI_FileByPlatform = false;
		switch ( type )
		{
			case LEGAL_TYPE.LICENSE:
				GI_LicenseButton.GetComponent<Image>().sprite = GI_ButtonON;
				localizer.GI_Item = "LICENSE";
				break;
			case LEGAL_TYPE.PRIVACY:
				GI_PrivacyButton.GetComponent<Image>().sprite = GI_ButtonON;
				localizer.GI_Item = "PRIVACY";
				localizer.GI_FileByPlatform = true;
				break;
			case LEGAL_TYPE.COPYRIGHT:
				GI_SunbirdImage.gameObject.SetActive ( true );
				GI_CopyrightButton.GetComponent<Image>().sprite = GI_ButtonON;
				localizer.GI_Item = "COPYRIGHT";
				break;
			case LEGAL_TYPE.TRANSACT:
				GI_TransactButton.GetComponent<Image>().sprite = GI_ButtonON;
				localizer.GI_Item = "TRANSACT";
				localizer.GI_FileByPlatform = true;
				break;
		}
		localizer.SetLocalizeText ();

		GI_ScrollView.StopMovement();
		// In a ScrollRect, 1 is the top of the content; stopping movement first keeps leftover
		// inertia from moving the view again.
		GI_ScrollView.verticalNormalizedPosition = 1;
	}

	//■パネルのOpen処理が完了時のイベント処理
	public override void OpenCompleteHandler ( )
	{
		PV_IsScrollLock = false;
	}

	//■スクロールロック中はスクロールビューを先頭に固定する
	public void ChangeScrollPosition ( Vector2 value )
	{
		// While the lock is on, any scroll change is undone by pinning the view back to the top.
		if ( PV_IsScrollLock )
		{
			GI_ScrollView.StopMovement();
			GI_ScrollView.verticalNormalizedPosition = 1;
		}
	}
}
