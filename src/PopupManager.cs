/*
 * Holds the table of popup controllers and opens one at a time by POPUP_TYPE. OpenPanel picks the
 * controller whose GL_PopupType matches and records it as the current panel. ClosePanel asks that
 * panel to close, and FinishPanel clears the state once the close is done. An open request that
 * arrives while GL_IsClosing is true is kept and replayed by FinishPanel. The back tap disabler
 * blocks input behind the popup from the open request until the close finishes; the fore disabler
 * is left to the panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{
	//■SELECTOR 各ポップアップ画面
	public Image GI_ConfigPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_RemoveAdsPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_ExitPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_PowerUpPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_GameOverPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_HowToPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_TutorEndPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_ReviewPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_BombPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_PausePanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_BonusPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_StealthPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_HexaPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_EasyPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_HexaInfoPanel;
	//■SELECTOR 各ポップアップ画面
	public Image GI_AdMobPanel;
	//■SELECTOR 背面のタップ無効化
	public Image GI_TapBackDisabler;
	//■SELECTOR 前面のタップ無効化
	public Image GI_TapForeDisabler;

	[HideInInspector]
	public SceneBase GL_SceneMan;
	[HideInInspector]
	public PlayerPrefsManager GL_Prefs;
	[HideInInspector]
	public CanvasGroup GL_MyGroup;
	/// <summary>
	/// Read by OpenPanel to defer requests; this class only clears it, in FinishPanel.
	/// </summary>
	[HideInInspector]
	public bool GL_IsClosing;
	[HideInInspector]
	public POPUP_TYPE GL_PopupType;

	[HideInInspector]
	public PopupPauseController GL_PauseCon;
	
	private bool PV_IsInit;
	private PopupBaseController PV_CurrentPanel;
	protected PopupBaseController[] PV_Popup;
	/// <summary>
	/// Holds only the latest request made during a close, and is NONE when nothing is waiting.
	/// </summary>
	private POPUP_TYPE PV_NextPopupType;

	//■初期化処理
	void Start ( )
	{
	}

	//■PopupManager-----------------
	//■初期化処理を行う
	public virtual void InitPopup ( SceneBase sceneman, PlayerPrefsManager prefs )
	{
		GL_SceneMan = sceneman;
		GL_Prefs = prefs;

		// These resets run on every call, while the setup below runs only on the first call.
		GL_PopupType = POPUP_TYPE.NONE;
		PV_NextPopupType = POPUP_TYPE.NONE;
		PV_CurrentPanel = null;

		if ( PV_IsInit ) return;
		PV_IsInit = true;

		GL_MyGroup = this.gameObject.GetComponent<CanvasGroup>();
		// The popup group starts invisible and ignores input until OpenPanel makes it interactive.
		GL_MyGroup.alpha = 0;
		GL_MyGroup.interactable = false;

		InitPanels ();

		GI_TapBackDisabler.gameObject.SetActive (false);
		GI_TapForeDisabler.gameObject.SetActive (false);
	}

	//■パネル表を作る (a subclass builds its own table)
	protected virtual void InitPanels ( )
	{
		// Each controller receives the scene, the prefs, this manager, the shared group and its
		// own type. OpenPanel looks controllers up by their GL_PopupType, not by their index.
		PV_Popup = new PopupBaseController[15];
		PV_Popup[0] = GI_ConfigPanel.GetComponent<PopupBaseController>();
		PV_Popup[1] = GI_RemoveAdsPanel.GetComponent<PopupBaseController>();
		PV_Popup[2] = GI_ExitPanel.GetComponent<PopupBaseController>();
		PV_Popup[3] = GI_GameOverPanel.GetComponent<PopupBaseController>();
		PV_Popup[4] = GI_HowToPanel.GetComponent<PopupBaseController>();
		PV_Popup[5] = GI_TutorEndPanel.GetComponent<PopupBaseController>();
		PV_Popup[6] = GI_ReviewPanel.GetComponent<PopupBaseController>();
		PV_Popup[7] = GI_BombPanel.GetComponent<PopupBaseController>();
		PV_Popup[8] = GI_PausePanel.GetComponent<PopupBaseController>();
		PV_Popup[9] = GI_BonusPanel.GetComponent<PopupBaseController>();
		PV_Popup[10] = GI_StealthPanel.GetComponent<PopupBaseController>();
		PV_Popup[11] = GI_HexaPanel.GetComponent<PopupBaseController>();
		PV_Popup[12] = GI_EasyPanel.GetComponent<PopupBaseController>();
		PV_Popup[13] = GI_HexaInfoPanel.GetComponent<PopupBaseController>();
		PV_Popup[14] = GI_AdMobPanel.GetComponent<PopupBaseController>();

		PV_Popup[0].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.CONFIG);
		PV_Popup[1].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.REMOVE_ADS);
		PV_Popup[2].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.EXIT);
		PV_Popup[3].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.GAME_OVER);
		PV_Popup[4].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.HOW_TO);
		PV_Popup[5].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.TUTOR_END);
		PV_Popup[6].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.REVIEW);
		PV_Popup[7].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.BOMB_SETTINGS);
		PV_Popup[8].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.PAUSE);
		PV_Popup[9].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.BONUS);
		PV_Popup[10].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.WARN_STEALTH);
		PV_Popup[11].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.WARN_HEXA);
		PV_Popup[12].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.EASY_TUTOR);
		PV_Popup[13].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.HEXA_INFO);
		PV_Popup[14].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.ADMOB_RECT);

		GL_PauseCon = GI_PausePanel.GetComponent<PopupPauseController> ();
	}

	//■指定したタイプのパネルをオープンする
	public virtual void OpenPanel ( POPUP_TYPE type )
	{
		// A banner panel whose ad has not loaded is never shown: the scene is told to close it,
		// and the request ends before the back disabler is raised.
		if ( type == POPUP_TYPE.ADMOB_RECT )
		{
			PopupBannerPanel banner = GI_AdMobPanel.GetComponent<PopupBannerPanel>();
			if ( !banner.GL_AdsLoaded )
			{
				GL_SceneMan.CloseAdmobRectPanel ( false );
				Debug.Log ("★★AdMobがロードできていないためパネルOPENキャンセル★★");
				return;
			}
		}

		// Raised before the closing check, so input behind the popup is blocked even when the
		// request is only stored.
		GI_TapBackDisabler.gameObject.SetActive (true);

		//■Closeイベント途中の場合は次回呼出し処理のために退避しておく
		if ( GL_IsClosing )
		{
			// A later request during the same close overwrites this one.
			PV_NextPopupType = type;
			return;
		}

		GL_PopupType = type;

		PV_NextPopupType = POPUP_TYPE.NONE;

		this.gameObject.SetActive(true);
		GL_MyGroup.alpha = 0;
		GL_MyGroup.interactable = true;

		// The whole table is scanned. If no controller matches, PV_CurrentPanel keeps its previous
		// value; if several match, the last one becomes current.
		for ( int i = 0; i < PV_Popup.Length; i ++ )
		{
			if ( PV_Popup[i].GL_PopupType == type )
			{
				PV_CurrentPanel = PV_Popup[i];
				PV_CurrentPanel.OpenPopupPanel ( type );
			}
		}
	}

	//■パネルのClose完了時の処理を行う
	public virtual void FinishPanel ( )
	{
		GI_TapBackDisabler.gameObject.SetActive (false);

		// State is cleared before the queued request is replayed, so OpenPanel sees no close in
		// progress.
		GL_IsClosing = false;
		GL_PopupType = POPUP_TYPE.NONE;

		PV_CurrentPanel = null;

		GL_MyGroup.alpha = 0;
		GL_MyGroup.interactable = false;

		//■Popup待ち状態の場合はここで実行する
		if ( PV_NextPopupType != POPUP_TYPE.NONE )
		{
			OpenPanel ( PV_NextPopupType );
		}
	}

	//■各パネルにClose処理を指示する
	public virtual void ClosePanel ( )
	{
		// Requires an opened panel, since PV_CurrentPanel is null after InitPopup and after
		// FinishPanel.
		PV_CurrentPanel.ClosePopupPanel ();
	}
}
