using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Overlay canvas for the title, play buttons, mode switch, chapter panel and pause; also pools the
/// score and star markers shown where a ball scores.
/// </summary>
public class OverRayManager : MonoBehaviour
{
	///////////////////////////////////////////////////////
	/// definition values                               ///
	///////////////////////////////////////////////////////
	private const float	DEF_OPEN_DURATION = 0.2f;				// popup open duration
	private const float	DEF_CLOSE_DURATION = 0.2f;				// popup close duration
	private const float	DEF_TITLE_SCALE_DURATION = 0.3F;		// title scale duration
	
	
	///////////////////////////////////////////////////////
	/// definition variables                            ///
	///////////////////////////////////////////////////////
	[HideInInspector] public GameManager	GL_GameMan;					// access to game manager
	[HideInInspector] public StageManager	GL_StageMan;				// access to stage manager
	[HideInInspector] public CanvasGroup	GL_CanvasGroup;				// CanvasGroup

	public	Canvas						GI_MySelf;					// overaly canvas
	public  RectTransform				GI_LogoTop;					// logo
	public  RectTransform				GI_PointTop;				// point
	public	RectTransform				GI_StarTop;					// star
	public  Image						GI_ChapterTop;				// chapter panel
	public Button						GI_PlayButton;				// play button
	public Button						GI_PlayX2Button;			// play double button
	public Text							GI_PlayX2Text;				// play double text
	public Button						GI_PauseButton;				// pause button
	public Button						GI_NormalButton;			// normal mode button
	public Button						GI_EasyButton;				// easy mode button
	public Button						GI_HardButton;				// hard mode button
	public Image						GI_TrainingImage;			// training mode image
	public Image						GI_BombLeft;				// left bomb
	public Image						GI_BombRight;				// right bomb
	public Image						GI_BombCursor;				// bomb cursor
	public	Image						GI_TapBackDisabler;			// tap disabler image back
	public	Image						GI_TapForeDisabler;			// tap disabler image front
	public	GameObject					GI_PointPrefab;				// point prefab
	public	GameObject					GI_StarPrefab;				// star prefab
	public	Canvas						GI_PopupCanvas;				// popup canvas

	private bool			PV_IsInit = false;						// initialize flag
	private Vector3			PV_LogoPosition = Vector3.zero;			// logo position
	private float			PV_LogoScale = 1.0f;					// logo scale
	private LogoController	PV_LogoCon;								// logo controller
	private SwipeController	PV_SwipeCon;							// swipe controller
	List<PointController>	PV_ArrPoint;							// point array
	List<StarController>	PV_ArrStar;								// star array
	PopupManager			PV_PopupMan;							// popup manager
	UnityAdsButtonController	PV_AdsCon;							// unity ads
	
	
	///////////////////////////////////////////////////////
	/// definition routine                              ///
	///////////////////////////////////////////////////////
	// this is processing start at program called.
	void Start ()
	{
		PV_PopupMan = GI_PopupCanvas.GetComponent<PopupManager>();		// popup manager

		// deactivate objects
		GI_PauseButton.gameObject.SetActive(false);						// pause button
	}


	// initialize overlay canvas
	public void InitOverRayManager(GameManager gman, StageManager stman)
	{
		// first stage process only
		if (true == PV_IsInit) {
			// Later stages only rebuild the play button layout; listeners were added on the first
			// call, and adding them again would fire each tap twice.
			SetLayoutPlayButton();
			return;
		}

		// this is first time
		PV_IsInit = true;

		// store instance
		GL_GameMan = gman;
		GL_StageMan = stman;
		// Read here rather than in Start, since this may run before this object's Start.
		GL_CanvasGroup = this.gameObject.GetComponent<CanvasGroup>();
		
		// create animation canvas
		PV_SwipeCon = GI_ChapterTop.GetComponent<SwipeController>();		// swipe controller
		// The false flag marks the first setup; UpdateChapter passes true for later refreshes.
		PV_SwipeCon.InitChapterSwipe(gman, this, GL_StageMan, false);

		// The chapter panel starts at zero scale and inactive so that OpenChapterPanel can scale
		// it up from nothing.
		GI_ChapterTop.rectTransform.localScale = Vector3.zero;
		GI_ChapterTop.gameObject.SetActive(false);

		PV_LogoCon = GI_LogoTop.GetComponent<LogoController>();				// logo
		
		// add button delegate
		GI_NormalButton.onClick.AddListener(TapNormalButton);				// normal button
		GI_EasyButton.onClick.AddListener(TapEasyButton);					// easy button
		GI_HardButton.onClick.AddListener(TapHardButton);					// hard button
		GI_PlayButton.onClick.AddListener(TapPlayButton);					// play button
		PV_AdsCon = GI_PlayX2Button.GetComponent<UnityAdsButtonController>();	// unity ads controller
		// The same handler is given for both failure callbacks, so either failure path returns to
		// the title.
		PV_AdsCon.InitMovieButton(TapPlayX2Button, FinishMovieHandler, FailedMovieHandler, FailedMovieHandler); // unity ads

		SetLayoutPlayButton();												// set layout play button
		GI_PauseButton.transform.localScale = Vector3.zero;					// pause button
		GI_PauseButton.onClick.AddListener(TapPauseButton);					//  /
		GI_PauseButton.gameObject.SetActive(false);							//  /
		
		// deactivate bomb cursor
		GI_BombCursor.gameObject.SetActive(false);							// bomb cursor
		
		// create point list
		PV_ArrPoint = new List<PointController>();					// create list
		
		// create star list
		PV_ArrStar = new List<StarController>();					// create list
		
		
		// set position and scale
		SetTitlePosition();
	}


	// set layout play buttons
	void SetLayoutPlayButton()
	{
		// GL_TutorFlag true means the tutorial is done: the mode buttons and the double-points
		// play are shown. False shows only the training image and a centred play button.
		Vector3 pos;						// position work

		// check training mode
		if (true == GL_GameMan.GL_Prefs.GL_TutorFlag) {
			GI_TrainingImage.gameObject.SetActive(false);									// deactivate training
			GI_NormalButton.gameObject.SetActive(true);										// training after setup
			GI_EasyButton.gameObject.SetActive(true);
			GI_HardButton.gameObject.SetActive(true);
			// Mode buttons start at zero scale; AppearMainButton scales up only the one for the
			// current mode, so the others stay hidden.
			GI_NormalButton.transform.localScale = Vector3.zero;
			GI_EasyButton.transform.localScale = Vector3.zero;
			GI_HardButton.transform.localScale = Vector3.zero;

			pos = GI_PlayButton.transform.localPosition;									// play button position
			// The two play buttons sit side by side at x = -154 and x = 154; in training the
			// single play button sits at x = 0.
			pos.x = -154.0f;
			GI_PlayButton.transform.localPosition = pos;
			pos = GI_PlayX2Button.transform.localPosition;									// play x2 button position
			pos.x = 154.0f;
			GI_PlayX2Button.transform.localPosition = pos;
			GI_PlayX2Button.gameObject.SetActive(true);										// play x2 button
			GI_PlayX2Button.transform.localScale = Vector3.one;
			GI_PlayX2Text.text = GL_GameMan.GL_Prefs.GL_DblPointCount.ToString();			// point count

			// enable unity ads
			PV_AdsCon.GI_Enabled = true;													// unity ads

			// check point count
			if (0 < GL_GameMan.GL_Prefs.GL_DblPointCount) {
				// With stored double points left, the button spends one with no ad; at zero the ad
				// movie is offered instead.
				PV_AdsCon.SetMovieStatus(false);											// set unity ads
			} else {
				PV_AdsCon.SetMovieStatus(true);												// set unity ads
			}
		} else {
			GI_TrainingImage.gameObject.SetActive(true);									// training
			GI_TrainingImage.transform.localScale = Vector3.zero;

			GI_NormalButton.gameObject.SetActive(false);									// normal mode
			GI_EasyButton.gameObject.SetActive(false);										// easy mode
			GI_HardButton.gameObject.SetActive(false);										// hard mode

			pos = GI_PlayButton.transform.localPosition;									// play button position
			pos.x = 0.0f;
			GI_PlayButton.transform.localPosition = pos;

			GI_PlayX2Button.gameObject.SetActive(false);									// play double point
			GI_PlayX2Button.transform.localScale = Vector3.zero;

			PV_AdsCon.GI_Enabled = true;													// unity ads
		}

		AppearMainButton();
	}


	// deactivate bomb guide
	public void DeactivateBombGuide()
	{
		// The looping cursor tween must be killed first, or it keeps running on the hidden object.
		GI_BombCursor.transform.DOKill();
		GI_BombCursor.gameObject.SetActive(false);
	}


	// activate bomb guide
	public void ActivateBombGuide()
	{
		// set bomb guide flag
		if(true == GL_GameMan.GL_Prefs.GL_BombGuide){
			GI_BombCursor.gameObject.SetActive(true);										// activate
			Vector3 mypos = GI_BombCursor.transform.localPosition;							// position
			mypos.x = 232.0f;
			// Narrow screens (aspect below 0.51, taller than about 1:2) move the cursor lower, to
			// y = -515.
			if(Camera.main.aspect < 0.51f){
				mypos.y = -515.0f;
			}
			GI_BombCursor.transform.localPosition = mypos;
			
			// The loop count of -1 repeats forever, moving x from 232 to 288 in 0.8 s. It starts
			// after the title scale time so that it begins once the logo has appeared.
			GI_BombCursor.rectTransform.DOLocalMoveX(288.0f, 0.8f).SetDelay(DEF_TITLE_SCALE_DURATION).SetLoops(-1);
		} else {
			GI_BombCursor.gameObject.SetActive(false);										// deactivate
		}
	}


	// appear main button
	public void AppearMainButton()
	{
		// deactivate pause button
		GI_PauseButton.gameObject.SetActive(false);												// pause button

		// play button animation
		GI_PlayButton.transform.localScale = Vector3.zero;										// animation
		GI_PlayButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);

		// check active
		if (GI_PlayX2Button.gameObject.activeSelf == true) {
			GI_PlayX2Button.transform.localScale = Vector3.zero;								// animation
			GI_PlayX2Button.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);
		}

		// check training mode
		if (GL_GameMan.GL_Prefs.GL_TutorFlag == true) {
			// Only the button of the current mode is scaled up, so one mode button shows at a
			// time.
			switch (GL_GameMan.GL_Prefs.GL_GameMode) {
				case GAME_MODE.NORMAL:															// normal
					GI_NormalButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);
					break;

				case GAME_MODE.EASY:															// easy
					GI_EasyButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);
					break;

				case GAME_MODE.HARD:															// hard
					GI_HardButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);
					break;
			}
			
			// bomb animation
			if((GL_GameMan.GL_Prefs.GL_BombPosition == BOMB_POS.LEFT) || (GL_GameMan.GL_Prefs.GL_BombPosition == BOMB_POS.BOTH)) {
				if(GI_BombLeft.transform.localScale.x < 1.0f){
					GI_BombLeft.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);
				}
			}
			if((GL_GameMan.GL_Prefs.GL_BombPosition == BOMB_POS.RIGHT) || (GL_GameMan.GL_Prefs.GL_BombPosition == BOMB_POS.BOTH)) {
				if(GI_BombRight.transform.localScale.x < 1.0f){
					GI_BombRight.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);
				}
			}
			
			ActivateBombGuide();																// bomb guide
		} else {
			GI_TrainingImage.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);// training image display
		}
	}


	// update chapter id
	public void UpdateChapter(GameManager gman)
	{
		PV_SwipeCon.InitChapterSwipe(gman, this, GL_StageMan, true);
	}


	// background initialize
	public void SetTitlePosition()
	{
		// The flag is forced true, so only the first branch runs. The aspect checks below it never
		// run as the code stands.
		bool	flag = false;	// for future

		// adjust logo position
		flag = true;
		// The logo position is stored so that SetTitlePositionWithoutBanner can restore it.
		PV_LogoPosition = GI_LogoTop.localPosition;
		PV_LogoScale = 0.85f;
		if (true == flag) {
			// Taller screens (aspect below 0.51) get a scale of 0.90; others get 0.83.
			if (0.51f > Camera.main.aspect) {
				PV_LogoScale = 0.90f;
			} else {
				PV_LogoScale = 0.83f;
			}
		} else if (Camera.main.aspect > 0.7f) {
			PV_LogoScale = 0.90f;
			GI_LogoTop.transform.localPosition = PV_LogoPosition + new Vector3(0, 40, 0);
		} else if (0.51f > Camera.main.aspect) {
			PV_LogoScale = 0.85f;
		}
	}


	// logo animation
	public void SetTitlePositionWithoutBanner()
	{
		// Before init the stored position is still Vector3.zero, so the logo is left alone.
		if(PV_IsInit == true){
			GI_LogoTop.localPosition = PV_LogoPosition;
		}
	}


	// start logo animation
	public void StartLogoAnimation()
	{
		// scale animation
		GI_LogoTop.gameObject.SetActive(true);												// logo
		GI_LogoTop.transform.localScale = Vector3.zero;
		GI_LogoTop.DOScale(PV_LogoScale, DEF_TITLE_SCALE_DURATION);

		// star animation
		PV_LogoCon.ExecTitleAnimation();													// logo animation
	}


	// hide title logo
	public void HideTitleLogo()
	{
		PV_LogoCon.StopTitleAnimation();													// stop logo animation
		GI_LogoTop.DOScale(0.0f, DEF_TITLE_SCALE_DURATION).OnComplete(() => {				// hide logo
			GI_LogoTop.gameObject.SetActive(false);
		});
	}


	// check chapter panel displayed
	public bool CheckChapterEnable()
	{
		bool	flag = false;

		// check enable
		if(true == GI_ChapterTop.gameObject.activeSelf)
			flag = true;

		// return result
		return(flag);
	}


	// open chapter panel
	public void OpenChapterPanel()
	{
		// sound effect
		SoundPlayer.PlaySE(SOUND_TYPE.PopupOpen);
		
		// display back tap disabler
		GI_TapBackDisabler.gameObject.SetActive(true);
		// display fore tap disabler
		GI_TapForeDisabler.gameObject.SetActive(true);
		
		// chapter panel setting
		GI_ChapterTop.gameObject.SetActive(true);								// activate
		// Swipe stays off and the fore disabler blocks taps until the open tween ends, so no input
		// arrives during the animation.
		PV_SwipeCon.SetEnable(false);											// prevent swipe
		GI_ChapterTop.rectTransform.localScale = Vector3.zero;					// set initial scale
		
		GI_ChapterTop.rectTransform.DOScale(Vector3.one, DEF_OPEN_DURATION).OnComplete(() => {
			// deactivate fore tap disabler
			GI_TapForeDisabler.gameObject.SetActive(false);
			
			// enable swipe
			PV_SwipeCon.SetEnable(true);
		});
	}


	// close chapter panel
	public void CloseChapterPanel(bool playactive)
	{
		// Returns early when the panel is already closed, so CloseChapterSelectPanel is not called
		// twice.
		if (false == GI_ChapterTop.gameObject.activeSelf) {
			return;
		}
		
		// display fore tap disabler
		GI_TapForeDisabler.gameObject.SetActive(true);
		
		PV_SwipeCon.SetEnable(false);												// prevent swipe
		// The back disabler fades out, and its colour is put back to black at 0.65 alpha
		// afterwards so that the next open shows the dimmer again.
		GI_TapBackDisabler.DOFade(0.0f, DEF_CLOSE_DURATION);							// tap disabler
		GI_ChapterTop.rectTransform.DOScale(Vector3.zero, DEF_CLOSE_DURATION).OnComplete(() => {
			GI_TapBackDisabler.color = new Color(0.0f, 0.0f, 0.0f, 0.65f);
			
			// deac tap disabler
			GI_TapForeDisabler.gameObject.SetActive(false);
			GI_TapBackDisabler.gameObject.SetActive(false);
			
			// chapter panel setting
			GI_ChapterTop.gameObject.SetActive(false);
			
			// game manager
			GL_GameMan.CloseChapterSelectPanel();
		});
	}


	// delegate of normal button
	void TapNormalButton()
	{
		// disable fore tap
		GI_TapForeDisabler.gameObject.SetActive(true);

		// animation before preferences setting(hide normal button, appear easy button)
		GL_GameMan.GL_Prefs.SetPrefsGameMode(GAME_MODE.EASY);
		// Tapping a mode button moves to the next mode: normal to easy (3 bits), easy to hard (4),
		// hard to normal (4).
		GL_GameMan.GL_BitPanel.SetBitCount(3, true);
		GL_GameMan.GL_DefaultBitNumber = 3;
		GL_GameMan.SetRankingColor(GAME_MODE.EASY);
		GL_GameMan.UpdateRanking();
		GL_GameMan.ActivateBackground(GAME_MODE.EASY, 0);

		// Tweens still running from a fast earlier tap are killed, so the new scale targets take
		// over.
		GI_NormalButton.transform.DOKill();
		GI_EasyButton.transform.DOKill();
		GI_NormalButton.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), DEF_OPEN_DURATION);
		GI_EasyButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);

		// execute delegate
		Invoke("EnableForeTap", DEF_OPEN_DURATION);
	}


	// delegate of easy button
	void TapEasyButton()
	{
		// disable fore tap
		GI_TapForeDisabler.gameObject.SetActive(true);

		// animation before preferences setting(hide easy button, appear hard button)
		GL_GameMan.GL_Prefs.SetPrefsGameMode(GAME_MODE.HARD);
		GL_GameMan.GL_BitPanel.SetBitCount(4, true);
		GL_GameMan.GL_DefaultBitNumber = 4;
		GL_GameMan.SetRankingColor(GAME_MODE.HARD);
		GL_GameMan.UpdateRanking();
		GL_GameMan.ActivateBackground(GAME_MODE.HARD, 0);

		GI_EasyButton.transform.DOKill();
		GI_HardButton.transform.DOKill();
		GI_EasyButton.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), DEF_OPEN_DURATION);
		GI_HardButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);

		// execute delegate
		Invoke("EnableForeTap", DEF_OPEN_DURATION);
	}


	// delegate of hard button
	void TapHardButton()
	{
		// disable fore tap
		GI_TapForeDisabler.gameObject.SetActive(true);

		// animation before preferences setting(hide hard button, appear normal button)
		GL_GameMan.GL_Prefs.SetPrefsGameMode(GAME_MODE.NORMAL);
		GL_GameMan.GL_BitPanel.SetBitCount(4, true);
		GL_GameMan.GL_DefaultBitNumber = 4;
		GL_GameMan.SetRankingColor(GAME_MODE.NORMAL);
		GL_GameMan.UpdateRanking();
		GL_GameMan.ActivateBackground(GAME_MODE.NORMAL, 0);

		GI_HardButton.transform.DOKill();
		GI_NormalButton.transform.DOKill();
		GI_HardButton.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), DEF_OPEN_DURATION);
		GI_NormalButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), DEF_OPEN_DURATION);

		// execute delegate
		Invoke("EnableForeTap", DEF_OPEN_DURATION);
	}


	// tap play x2 button
	void TapPlayX2Button()
	{
		// tap disable
		GI_TapForeDisabler.gameObject.SetActive(true);

		// check double point count
		if (0 < GL_GameMan.GL_Prefs.GL_DblPointCount) {
			// Spends one stored double-point play and starts without an ad. At zero, only a
			// tracking event is sent here, and the ad flow handles the rest.
			GL_GameMan.GL_Prefs.SetPrefsDoublePointCount(GL_GameMan.GL_Prefs.GL_DblPointCount - 1);	// use double point
			GI_PlayX2Text.text = GL_GameMan.GL_Prefs.GL_DblPointCount.ToString();					// display points

			// viewed double point ad
			GL_GameMan.GL_ViewedDoublePointAd = true;

			// set next chapter
			GL_GameMan.GL_Prefs.GL_CurrentChapter = CHAPTER_ID.GAME;

			// start game play
			StartGamePlay();
		} else {
			// track ads view
			CommonData.SendTrackEvent(TRACK_TYPE.VIEW_ADS_POINT);
		}
	}


	// 動画再生後
	public void FinishMovieHandler()
	{
        // 動画 2回分の特典追加
        GL_GameMan.GL_Prefs.SetPrefsDoublePointCount(GL_GameMan.GL_Prefs.GL_DblPointCount + 2); // 特典 +2
        // A finished movie grants 2 plays, and the game starts at once. The count itself is not
        // lowered here, so for example 0 becomes 2.
        GI_PlayX2Text.text = GL_GameMan.GL_Prefs.GL_DblPointCount.ToString(); 					// 特典表示

		// viewed double point ad
		GL_GameMan.GL_ViewedDoublePointAd = true;

		// set next chapter
		GL_GameMan.GL_Prefs.GL_CurrentChapter = CHAPTER_ID.GAME;

		// start game play
		StartGamePlay();
	}


	// failed player
	public void FailedMovieHandler()
	{
		// disable fore tap
		GI_TapForeDisabler.gameObject.SetActive(false);

		// enable title
		GL_GameMan.InitAndAppearTitle(true);
	}


	// delegate of play button
	void TapPlayButton()
	{
		// viewed double point ad
		GL_GameMan.GL_ViewedDoublePointAd = false;
		
		// start game
		StartGamePlay();
	}


	// start game play
	void StartGamePlay()
	{
		// disable unity ads
		PV_AdsCon.GI_Enabled = false;

		// deactivate bomb guide
		DeactivateBombGuide();

		// disable fore tap
		GI_TapForeDisabler.gameObject.SetActive(true);
		
		// change tag
		if(true == GL_GameMan.GL_Prefs.GL_TutorFlag) {
			// With the tutorial done, the game chapter is chosen and play is counted per mode;
			// otherwise the 2-bit tutorial is started.
			GL_GameMan.GL_Prefs.SetPrefsCurrentChapter(CHAPTER_ID.GAME);
			
			switch (GL_GameMan.GL_Prefs.GL_GameMode) {
				case GAME_MODE.NORMAL:											// normal
					CommonData.SendTrackEvent(TRACK_TYPE.GAME_PLAY_COUNT);
					break;
					
				case GAME_MODE.EASY:											// easy
					CommonData.SendTrackEvent(TRACK_TYPE.GAME_PLAY_COUNT_EASY);
					break;
					
				case GAME_MODE.HARD:											// hard
					CommonData.SendTrackEvent(TRACK_TYPE.GAME_PLAY_COUNT_HARD);
					break;
			}
		} else {
			GL_GameMan.GL_Prefs.SetPrefsCurrentChapter(CHAPTER_ID.TUTOR_BIT_2);
			CommonData.SendTrackEvent(TRACK_TYPE.TUTOR_PLAY_COUNT);
		}
		// The fore disabler stays on through the chapter start and is cleared after the open
		// duration.
		GL_GameMan.StartChapter();
		
		// execute delegate
		Invoke("EnableForeTap", DEF_OPEN_DURATION);
	}


	// enable fore tap
	void EnableForeTap()
	{
		// Target of Invoke by name; renaming this method breaks those calls without any compile
		// error.
		GI_TapForeDisabler.gameObject.SetActive(false);
	}


	// pause button is displayed
	public bool CheckPauseEnable()
	{
		bool	flag = false;
		
		if (true == GI_PauseButton.gameObject.activeSelf)
			flag = true;
		
		return(flag);
	}
	
	
	// delegate of pause button
	public void TapPauseButton()
	{
        // ポップアップを開く
        PV_PopupMan.OpenPanel(POPUP_TYPE.PAUSE);
		
		// pause music
		GL_GameMan.GL_MusicMan.pauseMusic();
		
		// stop syntesizer
		SoundPlayer.StopLockOnSound();
	}
	
	
	// appear play button
	public void AppearPlayButton()
	{
		// for clean
		SetLayoutPlayButton();
		
		// play button
		GI_PlayButton.transform.DOScale(Vector3.one, DEF_OPEN_DURATION);						// appear play button
		// Scales the x2 button even when it is inactive, which has no visible effect in training.
		GI_PlayX2Button.transform.DOScale(Vector3.one, DEF_OPEN_DURATION);						// appear play x2 button
		switch (GL_GameMan.GL_Prefs.GL_GameMode) {
			case GAME_MODE.NORMAL:																// normal
				GI_NormalButton.transform.DOScale(Vector3.one, DEF_OPEN_DURATION);
				break;
				
			case GAME_MODE.EASY:																// easy
				GI_EasyButton.transform.DOScale(Vector3.one, DEF_OPEN_DURATION);
				break;
				
			case GAME_MODE.HARD:																// hard
				GI_HardButton.transform.DOScale(Vector3.one, DEF_OPEN_DURATION);
				break;
		}
	}
	
	
	// hide play button
	public void HidePlayButton()
	{
		// Ads are turned off while the buttons are hidden, so the x2 button cannot start a movie.
		PV_AdsCon.GI_Enabled = false;															// unity ads

		GI_PlayButton.transform.DOScale(Vector3.zero, DEF_OPEN_DURATION);						// play button
		GI_PlayX2Button.transform.DOScale(Vector3.zero, DEF_OPEN_DURATION);						// play x2 button
		GI_NormalButton.transform.DOScale(Vector3.zero, DEF_OPEN_DURATION);						// normal mode button
		GI_EasyButton.transform.DOScale(Vector3.zero, DEF_OPEN_DURATION);						// easy mode button
		GI_HardButton.transform.DOScale(Vector3.zero, DEF_OPEN_DURATION);						// hard mode button
		GI_TrainingImage.transform.DOScale(Vector3.zero, DEF_OPEN_DURATION);					// training
	}
	
	
	// appear pause button
	public void AppearPauseButton()
	{
		// pause button
		GI_PauseButton.gameObject.SetActive(true);												// activate
		GI_PauseButton.transform.DOScale(Vector3.one, DEF_OPEN_DURATION);
	}


	// hide pause button
	public void HidePauseButton()
	{
		GI_PauseButton.transform.DOScale(Vector3.zero, DEF_OPEN_DURATION);
	}


	// put point
	public void PutPointBaloon(Vector3 ball_pos, int point)
	{
		// check cradle
		for(var lp=0; lp<PV_ArrPoint.Count; lp++){
			// Reuses the first inactive marker, since a marker deactivates itself when its
			// animation ends. A new one is made only when all are in use, so the pool only grows.
			if(false == PV_ArrPoint[lp].gameObject.activeSelf){
				PV_ArrPoint[lp].gameObject.SetActive(true);
				PV_ArrPoint[lp].AppearPointBaloon(ball_pos, point);
				return;
			}
		}

		
		// create new point
		GameObject		obj_point = Instantiate(GI_PointPrefab);
		
		// setup point
		obj_point.transform.SetParent(GI_PointTop.transform, false);
		PointController	pcon = obj_point.GetComponent<PointController>();
		pcon.AppearPointBaloon(ball_pos, point);
		
		// add list
		PV_ArrPoint.Add(pcon);
	}


	// put star
	public void PutStar(Vector3 ball_pos, int point)
	{
		// check cradle
		for(int lp=0; lp<PV_ArrStar.Count; lp++){
			// The same pooling as for points: inactive stars are reused before new ones are made.
			if(false == PV_ArrStar[lp].gameObject.activeSelf){
				PV_ArrStar[lp].gameObject.SetActive(true);
				PV_ArrStar[lp].AppearStarBaloon(ball_pos, point, GL_GameMan, false);
				return;
			}
		}
		
		
		// create new star
		GameObject			obj_star = Instantiate(GI_StarPrefab);
		
		// setup star
		obj_star.transform.SetParent(GI_StarTop.transform, false);
		StarController		scon = obj_star.GetComponent<StarController>();
		scon.AppearStarBaloon(ball_pos, point, GL_GameMan, false);
		
		// add list
		PV_ArrStar.Add(scon);
	}


	// 星を全部消します
	public void DestroyStars()
	{
		// Calls DestroyStar on each pooled star but leaves the list entries in place.
		for(int lp=0; lp<PV_ArrStar.Count; lp++){
			PV_ArrStar[lp].DestroyStar();
		}
	}


	// 星を縮める
	public void ShrinkStars()
	{
		for(int lp=0; lp<PV_ArrStar.Count; lp++){
			PV_ArrStar[lp].ShrinkStar();
		}
	}


	// タイトルに戻るタイミングでボールがいっぱいだった場合
	public void TapDisableForReturnTitle()
	{
		// disable fore tap
		GI_TapForeDisabler.gameObject.SetActive(true);
		
		// tap lock
		Invoke("EnableForeTap", 0.5f);
	}
}
