/*
 * Runs the login bonus popup. On first contact it offers a fixed star bonus alone. Otherwise it
 * offers stars computed from GL_LockOnCount and GL_MissileSpeed in the prefs, plus five bombs. A
 * rewarded movie through UnityAdsButtonController multiplies the offer once. The accept button
 * adds the rewards, waits briefly and closes the panel, and the foreground tap guard blocks input
 * while the movie plays and during the accept step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupLoginController : PopupBaseController
{
	//■SELECTOR 初回ボーナスパネル
	public RectTransform GI_FirstPanel;
	//■SELECTOR ログインボーナスパネル
	public RectTransform GI_BonusPanel;
	//■SELECTOR 初回ボーナスのテキスト
	public Text GI_FirstBonusText;
	//■SELECTOR スター数のテキスト
	public Text GI_StarText;
	//■SELECTOR ボム数のテキスト
	public Text GI_BombText;
	//■SELECTOR 受け取るボタン
	public Button GI_AcceptButton;
	//■SELECTOR ボーナス倍増ボタン
	public Button GI_Bonus2xButton;
	//■SELECTOR ボーナス倍増ボタンのテキスト
	public Text GI_Bonus2xText;
	//■SELECTOR 倍増完了の画像
	public Image GI_FinishImage;
	//■SELECTOR 倍増完了のテキスト
	public Text GI_Finish2xText;
	//■SELECTOR 黒ボタンの画像
	public Sprite GI_ButtonBlack;
	//■SELECTOR 青ボタンの画像
	public Sprite GI_ButtonBlue;

	[HideInInspector]
	public GameManager GL_GameMan;
	[HideInInspector]
	public int GL_BonusPoint;
	[HideInInspector]
	public int GL_BombNumber;
	/// <summary>
	/// Decides between the first-contact offer and the regular offer for the texts, the movie
	/// multiplier and whether bombs are granted.
	/// </summary>
	private bool PV_IsFirst;
	
	private UnityAdsButtonController PV_AdsCon;
	//■初期化処理
	void Start ( )
	{
	}

	//■PopupLoginController-----------
	//■オブジェクトの初期化処理を行う
	public override void InitPanelType ( )
	{
		GI_AcceptButton.GetComponent<Image>().sprite = GI_ButtonBlack;
		GI_Bonus2xButton.GetComponent<Image>().sprite = GI_ButtonBlue;
		GI_AcceptButton.onClick.AddListener(() => { TapAcceptButton(); });

		PV_AdsCon = GI_Bonus2xButton.GetComponent<UnityAdsButtonController> ();
		// FailedMovieHandler is passed for both of the last two callbacks, so either failure only
		// lowers the guard.
		PV_AdsCon.InitMovieButton ( TapMovieButton, FinishMovieHandler, FailedMovieHandler, FailedMovieHandler );
	}

	//■POPUP_TYPEに応じて、パネル上のオブジェクトを設定する
	public override void SetPanelContents ( )
	{
		PV_AdsCon.GI_Enabled = true;

		// GL_BombNumber is not set on first contact; in that case PointUpAnimation adds no bombs.
		if ( CommonData.GL_IsFirstContact )
		{
			PV_IsFirst = true;
			GL_BonusPoint = 88888888;
			GI_FirstPanel.gameObject.SetActive (true);
			GI_BonusPanel.gameObject.SetActive (false);
			GI_FirstBonusText.text = GL_BonusPoint.ToString ();
		}
		else
		{
			PV_IsFirst = false;
			GI_FirstPanel.gameObject.SetActive (false);
			GI_BonusPanel.gameObject.SetActive (true);
			GL_BonusPoint = CommonConsts.GetLoginBonus(GL_Prefs.GL_LockOnCount, GL_Prefs.GL_MissileSpeed);
			GL_BombNumber = 5;
			GI_StarText.text = GL_BonusPoint.ToString ();
			GI_BombText.text = GL_BombNumber.ToString ();
		}
		GI_Bonus2xButton.gameObject.SetActive (true);
		GI_FinishImage.gameObject.SetActive(false);

		TextLocalizer localizer = GI_Bonus2xText.GetComponent<TextLocalizer>();
		TextLocalizer finish = GI_Finish2xText.GetComponent<TextLocalizer>();
		// The 2x button text and the finish text both use the key that matches the multiplier
		// applied in FinishMovieHandler.
		if ( PV_IsFirst )
		{
			localizer.GI_Item = "POINTUP5X";
			finish.GI_Item = "POINTUP5X";
		}
		else
		{
			localizer.GI_Item = "POINTUP";
			finish.GI_Item = "POINTUP";
		}
		localizer.SetLocalizeText ();
		finish.SetLocalizeText ();
	}

	//■受け取るボタンのタップイベント処理
	private void TapAcceptButton ( )
	{
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (true);
		StartCoroutine ( PointUpAnimation () );
	}

	//■獲得スターとボムを加算する処理の実行
	private IEnumerator PointUpAnimation ( )
	{
		GL_GameMan.UpdateTotalStar ( GL_BonusPoint, true );
		if ( !PV_IsFirst )
		{
			// The bombs are added on top of the stored count, and only for the regular offer.
			GL_Prefs.SetPrefsBombCount ( GL_Prefs.GL_BombCount + GL_BombNumber );
			GL_GameMan.SetBombButtonStatus ( true, true );
		}

		//■メイン画面へ制御を戻すため遅延実行
		yield return new WaitForSeconds ( 0.3f );

		// The movie button is switched off before the panel closes; SetPanelContents switches it
		// back on at the next opening.
		PV_AdsCon.GI_Enabled = false;
		
		ClosePopupPanel ();
	}

	public void TapMovieButton ( )
	{
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (true);
		CommonData.SendTrackEvent ( TRACK_TYPE.VIEW_ADS_BONUS );
	}

	public void FinishMovieHandler ( )
	{
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (false);

		// First contact multiplies by 5, so 88888888 becomes 444444440, which still fits in an
		// int. Otherwise stars and bombs both double, with 5 bombs becoming 10.
		if ( PV_IsFirst )
		{
			GL_BonusPoint *= 5;
			GI_FirstBonusText.text = GL_BonusPoint.ToString ();
		}
		else
		{
			GL_BonusPoint *= 2;
			GL_BombNumber *= 2;
			GI_StarText.text = GL_BonusPoint.ToString ();
			GI_BombText.text = GL_BombNumber.ToString ();
		}

		GI_AcceptButton.GetComponent<Image>().sprite = GI_ButtonBlue;
		GI_Bonus2xButton.GetComponent<Image>().sprite = GI_ButtonBlack;
		// Hiding the 2x button means the offer can be multiplied only once per opening, and the
		// accept button takes the blue sprite instead.
		GI_Bonus2xButton.gameObject.SetActive (false);
		GI_FinishImage.gameObject.SetActive(true);
	}
	
	public void FailedMovieHandler ( )
	{
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive (false);
	}
}
