/*
 * Spends the star total held on GameManager to raise two saved levels, the lock-on count and the
 * missile speed, by one per tap. A tap pays first, and only a successful payment writes the new
 * level to the prefs. Either way the panel is then redrawn from the saved values. OpenPanel
 * redraws too, so the texts follow stars earned elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PopupManager of the power-up canvas. Its one panel (GI_PowerUpPanel, a plain
/// PopupBaseController) spends stars to raise the lock-on and missile-speed levels.
/// </summary>
public class PowerUpManager : PopupManager
{
	//■1レベル上げるのに必要なスター数
	public const int DEF_LOCKON_COST = 1000;
	public const int DEF_SPEED_COST = 300;

	//■SELECTOR ロックオン強化ボタン
	public Button GI_LockOnButton;
	//■SELECTOR ミサイル速度強化ボタン
	public Button GI_SpeedButton;
	//■SELECTOR 閉じるボタン
	public Button GI_CloseButton;
	//■SELECTOR レベル表示
	public Text GI_LockOnLevelText;
	public Text GI_SpeedLevelText;
	//■SELECTOR 価格表示
	public Text GI_LockOnCostText;
	public Text GI_SpeedCostText;
	//■SELECTOR スター所持数
	public Text GI_StarText;

	//■パネル表はPOWER_UPパネルのみ
	protected override void InitPanels ( )
	{
		PV_Popup = new PopupBaseController[1];
		PV_Popup[0] = GI_PowerUpPanel.GetComponent<PopupBaseController>();
		PV_Popup[0].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.POWER_UP);

		GI_LockOnButton.onClick.AddListener(() => { TapLockOnButton(); });
		GI_SpeedButton.onClick.AddListener(() => { TapSpeedButton(); });
		GI_CloseButton.onClick.AddListener(() => { ClosePanel(); });
	}

	//■開くたびに表示を更新する
	public override void OpenPanel ( POPUP_TYPE type )
	{
		base.OpenPanel ( type );
		UpdateContents ();
	}

	//■ロックオン数を1レベル上げる
	private void TapLockOnButton ( )
	{
		// Nothing here checks the level cap; only the button that UpdateContents disables at the
		// maximum keeps a tap from going past it.
		if ( PayStars ( DEF_LOCKON_COST ) )
		{
			GL_Prefs.SetPrefsLockonCount ( GL_Prefs.GL_LockOnCount + 1 );
		}
		UpdateContents ();
	}

	//■ミサイル速度を1レベル上げる
	private void TapSpeedButton ( )
	{
		if ( PayStars ( DEF_SPEED_COST ) )
		{
			GL_Prefs.SetPrefsMissileSpeed ( GL_Prefs.GL_MissileSpeed + 1 );
		}
		UpdateContents ();
	}

	//■スターを支払う（足りなければアラート音のみ）
	private bool PayStars ( int cost )
	{
		// GL_SceneMan must be a GameManager, or this cast throws.
		GameManager gman = (GameManager)GL_SceneMan;
		if ( gman.GI_TotalStar < cost )
		{
			SoundPlayer.PlaySE ( SOUND_TYPE.Alert );
			return false;
		}
		// The star total is lowered, saved and shown on the main counter together; for example,
		// 1200 stars minus the 1000 lock-on cost leaves 200 on both.
		gman.GI_TotalStar -= cost;
		GL_Prefs.SetTotalPoints ( gman.GI_TotalStar );
		gman.GI_StarText.text = gman.GI_TotalStar.ToString ();
		return true;
	}

	//■レベル、価格、ボタン状態の更新（最大レベルではボタン無効）
	private void UpdateContents ( )
	{
		GI_StarText.text = ((GameManager)GL_SceneMan).GI_TotalStar.ToString ();
		SetItem ( GL_Prefs.GL_LockOnCount, CommonConsts.GetLockOnLevelMax (), DEF_LOCKON_COST, GI_LockOnButton, GI_LockOnLevelText, GI_LockOnCostText );
		SetItem ( GL_Prefs.GL_MissileSpeed, CommonConsts.GetMissileSpeedLevelMax (), DEF_SPEED_COST, GI_SpeedButton, GI_SpeedLevelText, GI_SpeedCostText );
	}

	private void SetItem ( int level, int max, int cost, Button button, Text level_text, Text cost_text )
	{
		// A level at or above the cap reads "LEVEL MAX", its cost reads "-" and its button stops
		// taking taps; for example, level 4 with a maximum of 4.
		bool is_max = level >= max;
		level_text.text = is_max ? "LEVEL MAX" : "LEVEL " + level;
		cost_text.text = is_max ? "-" : "COST " + cost;
		button.interactable = !is_max;
	}
}
