/*
 * Runs the in-app purchase popup for three items: the complete version, the max mode and ad
 * removal. SetPanelContents works out each item's button state from the purchase flags in
 * GL_Prefs, and SetItemStatus applies that state to the item's button, texts and title. The
 * purchase taps only record the wanted item in GL_PurchaseType, set PV_IsPurchaseClick and raise
 * the foreground tap guard. The result comes back through PurchaseComplete or PurchaseFailed,
 * which send the tracking event, update the scene, rebuild the panel and lower the guard.
 */
using UnityEngine;
using UnityEngine.UI;
using TextFx;

public class PopupIAPController : PopupBaseController
{
	//■SELECTOR 購入の復元ボタン
	public Button GI_RestoreButton;
	//■SELECTOR 広告除去の購入ボタン
	public Button GI_PurchaseButtonAds;
	//■SELECTOR 広告除去の購入テキスト
	public Text GI_PurchaseTextAds;
	//■SELECTOR 広告除去の購入済みテキスト
	public Text GI_ThanksTextAds;
	//■SELECTOR 広告除去の価格テキスト
	public Text GI_PriceTextAds;
	//■SELECTOR 広告除去の説明テキスト
	public Text GI_DescTextAds;
	//■SELECTOR 無限モードの購入ボタン
	public Button GI_PurchaseButtonMax;
	//■SELECTOR 無限モードの購入テキスト
	public Text GI_PurchaseTextMax;
	//■SELECTOR 無限モードの購入済みテキスト
	public Text GI_ThanksTextMax;
	//■SELECTOR 無限モードの価格テキスト
	public Text GI_PriceTextMax;
	//■SELECTOR 無限モードの説明テキスト
	public Text GI_DescTextMax;
	//■SELECTOR 完全版の購入ボタン
	public Button GI_PurchaseButtonComp;
	//■SELECTOR 完全版の購入テキスト
	public Text GI_PurchaseTextComp;
	//■SELECTOR 完全版の購入済みテキスト
	public Text GI_ThanksTextComp;
	//■SELECTOR 完全版の価格テキスト
	public Text GI_PriceTextComp;
	//■SELECTOR 完全版の説明テキスト
	public Text GI_DescTextComp;
	//■SELECTOR 閉じるボタン
	public Button GI_CloseButton;
	//■SELECTOR 利用規約ボタン
	public Button GI_TranButton;
	//■SELECTOR 情報画面のキャンバス
	public Canvas GI_InfoCanvas;
	//■SELECTOR タイトルテキスト
	public TextFxUGUI GI_TitleTextAds;
	//■SELECTOR タイトルテキスト
	public TextFxUGUI GI_TitleTextMax;
	//■SELECTOR タイトルテキスト
	public TextFxUGUI GI_TitleTextComp;
	//■SELECTOR タイトルテキスト
	public Text GI_TitleDammyAds;
	//■SELECTOR タイトルテキスト
	public Text GI_TitleDammyMax;
	//■SELECTOR タイトルテキスト
	public Text GI_TitleDammyComp;

	/// <summary>
	/// Public and hidden in the Inspector; NONE whenever no purchase tap is pending.
	/// </summary>
	[HideInInspector]
	public PURCHASE_TYPE GL_PurchaseType;

	private InfoManager PV_InfoMan;
	/// <summary>
	/// ENABLE can be bought, DISABLE is greyed out because an owned item excludes it, and PURCHASED
	/// is greyed out with the thank-you text shown.
	/// </summary>
	private enum BUTTON_STAT {
		DISABLE,		//■グレーアウト
		ENABLE,			//■タップ可能
		PURCHASED,		//■購入済み
	};
	/// <summary>
	/// True only between a purchase tap and PurchaseComplete or PurchaseFailed, so a completion
	/// after a restore tap sends no tracking event.
	/// </summary>
	private bool PV_IsPurchaseClick;
	//■初期化処理
	void Start ( )
	{
	}

	//■PopupIAPController-----------
	//■オブジェクトの初期化処理を行う
	public override void InitPanelType ( )
	{
		// The InfoManager on the info canvas is what TapTransactButton uses to open the legal text
		// popup.
		PV_InfoMan = GI_InfoCanvas.GetComponent<InfoManager>();
		
		GI_CloseButton.onClick.AddListener(() => { TapCloseButton(); });
		GI_TranButton.onClick.AddListener(() => { TapTransactButton(); });
		GI_PurchaseButtonAds.onClick.AddListener(() => { TapPurchaseAdsButton(); });
		GI_PurchaseButtonMax.onClick.AddListener(() => { TapPurchaseMaxButton(); });
		GI_PurchaseButtonComp.onClick.AddListener(() => { TapPurchaseCompButton(); });
	}

	//■POPUP_TYPEに応じて、パネル上のオブジェクトを設定する
	public override void SetPanelContents ( )
	{
		GL_PurchaseType = PURCHASE_TYPE.NONE;
		PV_IsPurchaseClick = false;

		GI_PurchaseButtonAds.gameObject.SetActive (true);
		GI_PurchaseButtonMax.gameObject.SetActive (true);
		GI_PurchaseButtonComp.gameObject.SetActive (true);
		GI_RestoreButton.gameObject.SetActive (true);

		BUTTON_STAT statAds = BUTTON_STAT.ENABLE;
		BUTTON_STAT statMax = BUTTON_STAT.ENABLE;
		BUTTON_STAT statComp = BUTTON_STAT.ENABLE;

		// Owning the complete version greys out both single items, and owning either single item
		// greys out the complete version. Example: with only ad removal bought, Ads is PURCHASED,
		// Max is ENABLE and Comp is DISABLE.
		if ( GL_Prefs.GL_PurchaseComplete )
		{
			statComp = BUTTON_STAT.PURCHASED;
			statMax = BUTTON_STAT.DISABLE;
			statAds = BUTTON_STAT.DISABLE;
		}
		else
		{
			if ( GL_Prefs.GL_PurchaseLevelMax )
			{
				statMax = BUTTON_STAT.PURCHASED;
				statComp = BUTTON_STAT.DISABLE;
			}
			if ( GL_Prefs.GL_PurchaseRemoveAds )
			{
				statAds = BUTTON_STAT.PURCHASED;
				statComp = BUTTON_STAT.DISABLE;
			}
		}
		SetItemStatus ( statComp, GI_PurchaseButtonComp, GI_PurchaseTextComp, GI_ThanksTextComp, GI_PriceTextComp, GI_TitleTextComp, GI_TitleDammyComp, GI_DescTextComp );
		SetItemStatus ( statMax, GI_PurchaseButtonMax, GI_PurchaseTextMax, GI_ThanksTextMax, GI_PriceTextMax, GI_TitleTextMax, GI_TitleDammyMax, GI_DescTextMax );
		SetItemStatus ( statAds, GI_PurchaseButtonAds, GI_PurchaseTextAds, GI_ThanksTextAds, GI_PriceTextAds, GI_TitleTextAds, GI_TitleDammyAds, GI_DescTextAds );
	}

	//■ボタンタイプ、購買状態に応じたUIステータスを設定する
	private void SetItemStatus ( BUTTON_STAT stat, Button target, Text purch, Text thank, Text price, TextFxUGUI title, Text dammy, Text desc )
	{
		Color color = Color.white;
		bool buttonInteract = true;

		//■デフォルト設定
		purch.gameObject.SetActive (true);
		thank.gameObject.SetActive (false);

		//■購入済み、購入不可の場合の上書き設定
		if ( stat != BUTTON_STAT.ENABLE )
		{
			//■購入済み、購入不可の色設定
			color = Color.gray;

			//■ボタン無効化
			buttonInteract = false;
			// The ButtonHopper on the button is switched off along with the button's own
			// interactable flag.
			ButtonHopper bt = target.GetComponent<ButtonHopper>();
			bt.GI_IsEnabled = false;

			//■文言設定の上書き	
			if ( stat == BUTTON_STAT.PURCHASED )
			{
				// The purchase text is hidden by a zero scale while it stays active, and the
				// thank-you text is shown in its place.
				purch.transform.localScale = Vector3.zero;
				thank.gameObject.SetActive (true);
			}
			//■タイトル設定
			title.gameObject.SetActive (false);
			// Greyed items show the static dummy title instead of the animated one.
			dammy.gameObject.SetActive (true);
		}
		else
		{
			//■タイトル設定
			title.gameObject.SetActive (true);
			dammy.gameObject.SetActive (false);
			// Only enabled items show and start the animated title.
			title.AnimationManager.PlayAnimation ( 0f, 0 );
		}

		//■ボタンの有効化
		target.interactable = buttonInteract;
		// One colour, white or grey, tints the button image and the purchase, price and
		// description texts; the thank-you text keeps its own colour.
		target.GetComponent<Image>().color = color;

		//■各テキストの色設定
		purch.color = color;
		price.color = color;
		desc.color = color;
	}

	//■閉じるボタンタップイベント処理
	public void TapCloseButton ( )
	{
		// Each title that is still shown jumps to its animation's end state before the panel
		// closes.
		if ( GI_TitleTextAds.gameObject.activeSelf )
		{
			GI_TitleTextAds.AnimationManager.SetEndState ();
		}
		if ( GI_TitleTextMax.gameObject.activeSelf )
		{
			GI_TitleTextMax.AnimationManager.SetEndState ();
		}
		if ( GI_TitleTextComp.gameObject.activeSelf )
		{
			GI_TitleTextComp.AnimationManager.SetEndState ();
		}
		
		ClosePopupPanel ();
	}

	//■利用規約ボタンのタップイベント処理
	private void TapTransactButton ( )
	{
		// The manager is handed this panel's scene and prefs. GL_LegalType is set before OpenPanel
		// because PopupInfoController.SetPanelContents reads it from InfoManager to pick the first
		// tab.
		PV_InfoMan.InitPopup(GL_SceneMan, GL_Prefs);
		PV_InfoMan.GL_LegalType = LEGAL_TYPE.TRANSACT;
		PV_InfoMan.OpenPanel (POPUP_TYPE.INFO);
	}

	//■完全版ボタンのタップイベント処理
	public void TapPurchaseCompButton ( )
	{
		GL_PurchaseType = PURCHASE_TYPE.COMPLETE;
		PV_IsPurchaseClick = true;
		SetTapGuard ();
	}

	//■無限モードボタンのタップイベント処理
	public void TapPurchaseMaxButton ( )
	{
		GL_PurchaseType = PURCHASE_TYPE.MAXIMUM;
		PV_IsPurchaseClick = true;
		SetTapGuard ();
	}

	//■広告除去ボタンのタップイベント処理
	public void TapPurchaseAdsButton ( )
	{
		GL_PurchaseType = PURCHASE_TYPE.REMOVEADS;
		PV_IsPurchaseClick = true;
		SetTapGuard ();
	}

	//■タップガードを設定する
	private void SetTapGuard ( )
	{
		// The foreground disabler blocks every tap until PurchaseComplete or PurchaseFailed lowers
		// it.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (true);
	}

	//■購入の復元ボタンのタップイベント処理
	public void TapRestoreButton ( )
	{
		// Only the guard is raised here; GL_PurchaseType and PV_IsPurchaseClick are left as they
		// are.
		SetTapGuard ();
	}

	//■購入完了後の処理
	public void PurchaseComplete ( )
	{
		//■AdjustにPurchaseを送信
		if ( PV_IsPurchaseClick )
		{
			Debug.Log ("PurchaseComplete : AdjustにPurchaseデータを送信します");
			// Each purchase type maps to one tracking event, and NONE sends nothing.
			switch ( GL_PurchaseType )
			{
				case PURCHASE_TYPE.COMPLETE:
					CommonData.SendTrackEvent ( TRACK_TYPE.PURCHASE_COMPLETE );
					break;
				case PURCHASE_TYPE.MAXIMUM:
					CommonData.SendTrackEvent ( TRACK_TYPE.PURCHASE_LEVEL_MAX );
					break;
				case PURCHASE_TYPE.REMOVEADS:
					CommonData.SendTrackEvent ( TRACK_TYPE.PURCHASE_REMOVEADS );
					break;
			}
			GL_PurchaseType = PURCHASE_TYPE.NONE;
			PV_IsPurchaseClick = false;
		}

		//■広告除去購入後SceneManagerをアップデート
		if ( GL_Prefs.GL_PurchaseRemoveAds )
		{
			GL_PopupMan.GL_SceneMan.RemoveAdsComplete ();
		}
		//■無限モード購入後SceneManagerをアップデート
		if ( GL_Prefs.GL_PurchaseLevelMax )
		{
			GL_PopupMan.GL_SceneMan.PurchaseMaximumComplete ();	
		}

		//■ポップアップが非アクティブ状態の場合は、タップ許可のみで完了する
		if ( !GL_PopupMan.gameObject.activeSelf )
		{
			Debug.Log ("PurchaseComplete : 画面をタップ許可します");
			GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (false);
			return;
		}
		Debug.Log ("PurchaseComplete : 購入後の画面を再構築します");
		// The rebuild greys out what is now owned and clears the purchase state again before the
		// guard is lowered.
		SetPanelContents ();
		Debug.Log ("PurchaseComplete : 画面をタップ許可します");
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (false);
	}

	//■購入が失敗した場合
	public void PurchaseFailed ( )
	{
		// A failed purchase drops the pending item and lets taps through again, leaving the panel
		// as it is.
		GL_PurchaseType = PURCHASE_TYPE.NONE;
		PV_IsPurchaseClick = false;
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (false);
	}
}
