/*
 * The game-over popup shows the stage, score and rank, offers a continue paid from a stored
 * continue count, and lets a rewarded movie add three continues. InitPanelType runs once to hook
 * up the buttons and movie callbacks and to set a one-second open delay. SetPanelContents runs on
 * each opening and decides which buttons show from the ad-removal purchase, the stored count, the
 * game's own continue count and the game mode. PV_ViewAds carries whether a movie finished through
 * to CloseGameOverPanel on both close paths.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PopupGmOverController : PopupBaseController
{	
	private const float DEF_OPEN_DELAY_TIME		= 1.0f;									//!< 開いてる顎吶製凋塀

	public Button	 GI_CloseButton;							//!< 泣じたり
	public Button	 GI_MovieButton;							//!< Movie
	public Button	 GI_ContinueButton;							//!< 鯉炉短誤
	public Button	 GI_PowerupButton;							//!< どりごん継姶
	public Canvas	 GI_PowUpCanvas;							//!< 伏急
	public Text		 GI_MovieReadyText;							//!< 構豚
	public Text		 GI_PointText;								//!< 朕肢
	public Text		 GI_RankText;								//!< 喘肢
	public Text		 GI_TitleRank;								//!< どりごん継姶短稀
	public Text		 GI_TitleBest;								//!< Best5短稀
	public Image	 GI_MoviePanel;								//!< ムービー短稀
	public Image	 GI_ContinueDisable1;						//!< 禔鵑翆秘秤埃
	public Image	 GI_ContinueDisable2;						//!< 禔鵑翆秘秤埃
	public Image	 GI_BannerImage;							//!< 哭屬伏
	public GameManager	GI_GameMan;								//!< 謹尅豚忖豚
	public TextFx.TextFxUGUI GI_StageText;						//!< 鴫故号
	public Image	 GI_ContinuePanel;							//!< 埃初臥
	public Image	 GI_PowerupPanel;							//!< 継姶熟短
	public Text		 GI_ContinueCount;							//!< 禔鵑翆噌却
	public Text		 GI_ContinueAddNum;							//!< 禔鵑賠俳翆

	private UnityAdsButtonController	PV_AdsCon = null;
	private PowerUpManager				PV_PowerMan = null;
	/// <summary>
	/// Reset on every opening and set only by FinishMovieHandler; it is passed as the second
	/// argument of CloseGameOverPanel.
	/// </summary>
	private bool						PV_ViewAds = false;

	// Use this for initialization
	void Start ()
	{
	}

	public override void	InitPanelType()
	{
		PV_PowerMan = GI_PowUpCanvas.GetComponent< PowerUpManager >();		//!< どりごん継姶
		GI_CloseButton.onClick.AddListener( () => TapCloseButton() );
		GI_ContinueButton.onClick.AddListener( () => TapContinueButton() );
		GI_PowerupButton.onClick.AddListener( () => TapPowerUpButton() );
		PV_AdsCon			= GI_MovieButton.GetComponent< UnityAdsButtonController >();
		// FailedMovieHandler is passed for both of the last two callback slots, and it only hides
		// the tap blocker.
		PV_AdsCon.InitMovieButton( TapMovieButton, FinishMovieHandler, FailedMovieHandler, FailedMovieHandler );

		GL_IsOpenDelay		= true;
		GL_OpenDelayTime	= DEF_OPEN_DELAY_TIME;					//!< 開いてる顎吶製凋塀
	}

	public override void	SetPanelContents()
	{
		// The ad button starts disabled on each opening and is enabled only in the branch without
		// the ad-removal purchase.
		PV_AdsCon.GI_Enabled = false;
		PV_ViewAds = false;

		//!< 状窮浦匝哘強塘撹孔
		GI_ContinueDisable1.gameObject.SetActive( false );
		GI_ContinueDisable2.gameObject.SetActive( false );

		//!< 勣孚 平兜 悶戟社鶯護蓑
		if (GL_Prefs.GL_PurchaseRemoveAds == true) {										//!< 勣孚忖豚議譜鉦
			GI_MoviePanel.gameObject.SetActive(false);
			GI_MovieButton.gameObject.SetActive(false);
			GI_MovieReadyText.gameObject.SetActive(false);
			GI_ContinueButton.gameObject.SetActive(true);
			GI_ContinueDisable2.gameObject.SetActive(true);
			GI_BannerImage.gameObject.SetActive(true);

			GI_ContinueCount.text = "∞";
			GI_ContinueAddNum.text = string.Empty;
		} else {
			GI_MoviePanel.gameObject.SetActive(true);
			GI_MovieButton.gameObject.SetActive(true);
			GI_MovieReadyText.gameObject.SetActive(true);
			GI_BannerImage.gameObject.SetActive(false);
			GI_ContinueCount.text = GL_Prefs.GL_ContinueCount.ToString();
			GI_ContinueAddNum.text = "+" + 3.ToString();
			// A stored count of zero or less swaps the continue button for its disabled image. For
			// example, a count of 0 shows "0", "+3" and the disabled image.
			if (GL_Prefs.GL_ContinueCount <= 0) {
				GI_ContinueButton.gameObject.SetActive(false);
				GI_ContinueDisable1.gameObject.SetActive(true);
			} else {
				GI_ContinueButton.gameObject.SetActive(true);
				GI_ContinueDisable1.gameObject.SetActive(false);
			}

			PV_AdsCon.GI_Enabled = true;
		}
		// Network status sets the button's interactability in both branches, even when the button
		// was hidden above.
		PV_AdsCon.GI_Button.interactable = CommonData.GL_IsNetwork;

		// This runs after both branches. Once this game has used a continue, it shows the movie
		// route and blocks continuing, even with ads removed.
		if (GI_GameMan.GL_ContinueCount > 0) {
			GI_MovieButton.gameObject.SetActive(true);
			GI_MovieReadyText.gameObject.SetActive(true);
			GI_ContinueButton.gameObject.SetActive(false);
			GI_ContinueDisable1.gameObject.SetActive(true);
		}

		//!< 拷弌氏整侏
		GI_StageText.text = GI_GameMan.GetStageString();
		GI_StageText.AnimationManager.PlayAnimation( 0.0f );

		//!< 朕肢氏整侏
		int iScore			= GI_GameMan.GL_TotalScore;
		GI_PointText.text = iScore.ToString();

		//!< 嬉幻曝朕肢丞問
		if( GL_Prefs.CheckHighScore( iScore, GL_Prefs.GL_GameMode ) == true )
		{
			// On a new high score the rank first shows "-" and the score is reported. The rank is
			// read only when UpdateRank returns false; otherwise "-" stays.
			Debug.Log( "Previous High Score: " + GL_Prefs.GL_HighScore + " New High Score: " + iScore );
			GL_Prefs.SetHighScore( iScore, GL_Prefs.GL_GameMode );
			GI_RankText.text	= "-";
			GI_GameMan.GI_RankingManager.ReportScore( iScore );
			bool bReturn = GI_GameMan.GI_RankingManager.UpdateRank( GL_Prefs.GL_GameMode );							//!< 喘肢鉱仟盾茅遊
			if( bReturn == false )																					//!< 喘肢纏仇
			{
				GI_RankText.text = GI_GameMan.GI_RankingManager.GetRank( GL_Prefs.GL_GameMode, iScore );
			}
		}
		else
		{
			GI_RankText.text = GI_GameMan.GI_RankingManager.GetRank( GL_Prefs.GL_GameMode, iScore );
		}

		GI_TitleBest.gameObject.SetActive( true );
		GI_TitleRank.gameObject.SetActive( false );

		//!< 継姶殻花鷹拭曳慎熟短侏簸議亙崔戎楚荀符
		if( GL_Prefs.GL_GameMode == GAME_MODE.EASY )
		{
			// Easy mode centres the continue panel at x 0 and hides the power-up panel. Other
			// modes place the continue panel at x 216, beside the visible power-up panel.
			Vector3 tempPos			= GI_ContinuePanel.transform.localPosition;
			tempPos.x				= 0f;
			GI_ContinuePanel.transform.localPosition = tempPos;
			GI_PowerupPanel.gameObject.SetActive( false );
		}
		else
		{
			Vector3 tempPos			= GI_ContinuePanel.transform.localPosition;
			tempPos.x				= 216f;
			GI_ContinuePanel.transform.localPosition = tempPos;
			GI_PowerupPanel.gameObject.SetActive( true );
		}

	}

	//!< どりごん継姶
	private void	TapPowerUpButton()
	{
		PV_PowerMan.OpenPanel( POPUP_TYPE.POWER_UP );
	}

	//!< 鯉炉短誤
	public void		TapContinueButton()
	{
		//!< トラッキング
		CommonData.SendTrackEvent( TRACK_TYPE.CONTINUE_COUNT );

		//!< 禔鵑翆狛丞
		if (GL_Prefs.GL_ContinueCount > 0) {
			// The stored count is decremented only when it is positive, but the popup closes and
			// CloseGameOverPanel(true, ...) runs either way.
			GL_Prefs.SetPrefsContinueCount(GL_Prefs.GL_ContinueCount - 1);		//!< 禔鵑翆噌勣
			GI_ContinueCount.text = GL_Prefs.GL_ContinueCount.ToString();
		}

		//!< 極暗名鉦
		ClosePopupPanel();
		GL_SceneMan.CloseGameOverPanel( true, PV_ViewAds );	//!< 鯉炉短誤巷峡
	}

	//!< じたり
	public void		TapCloseButton()
	{
		PV_AdsCon.GI_Enabled = false;
		//!< トラッキング
		CommonData.SendScoreTrackEvent( GI_GameMan.GL_TotalScore );

		//!< 極暗名鉦
		ClosePopupPanel();
		GL_SceneMan.CloseGameOverPanel( false, PV_ViewAds );	//!< じたり繍浦匝
	}

	//!< Movie
	public void		TapMovieButton()
	{
		// The tap blocker stays up until the finish or failed handler hides it.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(true);				//!< 戚坿繍腎光屈
		//!< トラッキング
		CommonData.SendTrackEvent( TRACK_TYPE.VIEW_ADS_CONTINUE );
	}

	//!< 彜尖俳強
	public void		FinishMovieHandler()
	{
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);				//!< 戚坿繍腎光屈
		
		//!< 禔鵑翆狛丞
		GL_Prefs.SetPrefsContinueCount( GL_Prefs.GL_ContinueCount + 3 );		//!< 禔鵑翆噌勣
		// The stored count has just grown by three, matching the "+3" label; for example, 0
		// becomes 3.
		GI_ContinueCount.text = GL_Prefs.GL_ContinueCount.ToString();
		
		PV_ViewAds = true;

		// The continue button is re-enabled only when this game has not used a continue, the same
		// check SetPanelContents makes.
		if (GI_GameMan.GL_ContinueCount <= 0) {
			GI_ContinueButton.gameObject.SetActive(true);
			GI_ContinueDisable1.gameObject.SetActive(false);
		}
	}

	//!< 繍光竃叟
	public void			FailedMovieHandler()
	{
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);				//!< 戚坿繍腎光屈
	}
}
