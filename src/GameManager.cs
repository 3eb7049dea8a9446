/*
 * Runs the play scene of a falling-ball number game. Start wires up the managers, ads, ranking and
 * audio, then shows the intro or the title. StartGame sets up the chosen chapter and difficulty
 * and starts the StageLoop coroutine. Each frame that loop searches for lock-on targets, spawns
 * bit balls and advances stages, bosses and bonus rounds, until GL_IsGameMode turns false or
 * PV_IsGameOver turns true. A ball is locked on when its number equals the bit panel's sum, and a
 * missile hit destroys it for score and stars. When the robot is destroyed, the game either
 * continues or moves on to ads, a review prompt and the title.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using DG.Tweening;
using TextFx;

/// <summary>
/// Scene controller derived from SceneBase; the override methods further down are the callbacks
/// that popups and panels invoke on it. State is split into public GI_ fields assigned in the
/// Inspector, GL_ fields that other controllers read or write at run time, and private PV_ fields
/// used by the stage loop and its helpers.
/// </summary>
public class GameManager : SceneBase
{
    ////////////////////////////////////////////////////////////////////////
    // INSPECTOR
    ////////////////////////////////////////////////////////////////////////
    // Admob
    public bool GI_AdMobTestMode;               // TRUEなら(インスペクタ指定)テスト

    // Config(SystemParameter)
    public GAME_MODE GI_GameMode;               // EASY/NORMAL/HARD

    // テスト
    public bool GI_TestMode;                    // TRUEなら(インスペクタ指定)テスト
    /// <summary>
    /// Read only while GI_TestMode is true: StartGame takes the starting stage, lock-on maximum and
    /// missile speed from it, and DestroyBitRobo ignores the hit when its BitroboUndead flag is
    /// set.
    /// </summary>
    public TestParameter GI_TestParam;          // テストパラメータ(TestParameterクラス)

    /// <summary>
    /// Assigned in Start from GI_PlayerPrefsManager; almost every method reads the game mode,
    /// current chapter, purchases and upgrade levels from it, and several write saved values back
    /// through its Set methods.
    /// </summary>
    [HideInInspector] public PlayerPrefsManager GL_Prefs;  // プレイヤー設定情報(セーブデータ)

    [HideInInspector] public MusicManager GL_MusicMan;     // サウンドマネージャ

    /// <summary>
    /// Its GL_Sum is what SearchLockOn compares with each ball's number, and SetBitCount resizes it
    /// when bosses appear or a stage restores the default width.
    /// </summary>
    [HideInInspector] public BitPanelController GL_BitPanel;   // LEFT/RIGHT切り替えパネル

    /// <summary>
    /// Pool of every ball instantiated by this class, normal and boss alike; entries are only ever
    /// added here, and activeSelf marks which ones are in play, so every loop over it checks
    /// activeSelf before treating an entry as on screen.
    /// </summary>
    [HideInInspector] public List<BitBallController> GL_Balls; // 生成したビットボール

    /// <summary>
    /// Star balance shown in GI_StarText; InitAndAppearTitle reloads it from the saved total,
    /// UpdateTotalStar raises it, and it is written back to the prefs on robot death, on a login
    /// bonus and by debug button 5.
    /// </summary>
    public int GI_TotalStar;                                // スター総所持数

    // SaveData管理クラスのゲームオブジェクト
    public GameObject GI_PlayerPrefsManager;

    // BGM/SE管理クラスのゲームオブジェクト
    public GameObject GI_AudioManager;

    // ランキングを表示する
    public RankingManager GI_RankingManager;

    // ロックオンするミサイルラインのPrefab指定
    [HideInInspector] public List<stLockOn> GL_Locks;
    /// <summary>
    /// Instantiated in CreateLockLine together with GI_MissilePrefab, only when LockOn finds no
    /// disabled slot to reuse and GL_Locks holds fewer entries than GL_LockOnMax.
    /// </summary>
    public GameObject GI_LockOnPrefab;

    // ロックオンする(LockOn専用の)ミサイルのPrefab指定
    public GameObject GI_MissilePrefab;

    // BIT_TYPE(1-4)に対応したPrefab
    public GameObject GI_BallPrefab1;   // BIT_TYPE(01) 0001
    public GameObject GI_BallPrefab2;   // BIT_TYPE(02) 0010
    public GameObject GI_BallPrefab3;   // BIT_TYPE(03) 0100
    public GameObject GI_BallPrefab4;   // BIT_TYPE(04) 1000

    // Boss用
    public GameObject GI_BallPrefab5;
    /// <summary>
    /// Boss prefabs are chosen by BIT_TYPE in CreateBossBitBall: BIT_5 uses prefab 5, BIT_6 prefab
    /// 6, BIT_8 prefab 8, while a BIT_4 boss shares GI_BallPrefab4 with normal balls.
    /// </summary>
    public GameObject GI_BallPrefab6;

    public GameObject GI_BallPrefab8;

    // ロボがやられた時のエフェクト(大爆発)
    public GameObject GI_RoboDestroyPrefab;

    // BITがやられたときのエフェクト
    public GameObject GI_BallDestroyPrefab;

    // BOSS用のやられたときのエフェクト
    public GameObject GI_BossDestroyPrefab;

    // ロボのゲームオブジェクト
    public GameObject GI_BitRobo;

    // ステージのゲームオブジェクト「GameTop」
    public GameObject GI_StageTop;

    // BITBALL関連
    public GameObject GI_BitBallTop;

    // BITパネル
    public GameObject GI_BitPanel;

    // 背景の表示非表示を制御するのに使います
    public SpriteRenderer GI_BackGame;
    /// <summary>
    /// ActivateBackground fades one of these sprites in and fades out whichever others are active:
    /// the tutor sprite for EASY and tutorials, the game sprite for NORMAL, and one of the four
    /// hard sprites by lap for HARD.
    /// </summary>
    public SpriteRenderer GI_BackTutor;
    public SpriteRenderer GI_BackHard01;
    public SpriteRenderer GI_BackHard02;
    public SpriteRenderer GI_BackHard03;
    public SpriteRenderer GI_BackHard04;

    // 本体を強化するポップアップを開く吹き出し
    public Image GI_PowerUpBaloon;

    // 広告除去購入ポップアップを開く吹き出し
    public Image GI_RemoveAdsBaloon;

    // StageManager
    public GameObject GI_StageManager;

    // HardStageTop
    public GameObject GI_HardStageTop;

    // BitPanel
    public Canvas GI_BitPanelCanvas;

    // OverRay
    public Canvas GI_OverRayCanvas;

    // ScreenRect
    public RectTransform GI_ScreenRect;

    // ScopeTop
    public RectTransform GI_ScopeTop;

    // VisibleAnchor
    public RectTransform GI_VisibleAnchor;

    // Admobバナー用のアンカー(パネル)
    public RectTransform GI_AdsPanel;

    // 本体を強化するポップアップを開くボタン
    public Button GI_PowerUpButton;

    // 広告除去購入ポップアップを開くボタン
    public Button GI_RemoveAdsButton;

    // Pauseボタン
    public Button GI_PauseButton;

    // BombLeftボタン
    public Button GI_BombLeftButton;

    // BombRightボタン
    public Button GI_BombRightButton;

    // ボンブ左側ボタン(アクティブ)
    public Image GI_BombLeftON;

    // ボンブ右側ボタン(アクティブ)
    public Image GI_BombRightON;

    // ボンブ左側ボタン(非アクティブ)
    public Image GI_BombLeftOFF;

    // ボンブ右側ボタン(非アクティブ)
    public Image GI_BombRightOFF;

    // BombLeftの所持数を表示するテキスト
    public Text GI_BombLeftText;

    // BombRightの所持数を表示するテキスト
    public Text GI_BombRightText;

    // 各種ポップアップ用
    public Canvas GI_PopupCanvas;

    // Infoパネル用
    public Canvas GI_InfoCanvas;

    // PowerUpパネル用
    public Canvas GI_PowerUpCanvas;

    // EXITパネル(プレイヤーにExitを促すポップアップ)
    public Image GI_ExitPanel;

    // GameOverパネル(ロボがやられたときに表示するものです)
    public Image GI_GameOverPanel;

    // Loginパネル(ログインボーナス)
    public Image GI_LoginPanel;

    // RemoveAdsパネル(広告バナー表示ポップアップ)
    public Image GI_RectAdsPanel;

    // イントロ演出用
    public Canvas GI_IntroCanvas;

    // スケール変更をするボス用キャンバス
    public Canvas GI_BossCanvas;

    // ローディング用の白画面
    public Canvas GI_WhiteCanvas;

    // 走査線のサイズを求めるのに使っているアンカー
    public GameObject GI_MeasureAnchor;

    // DEBUGパネル(インスペクタ指定)
    public Image GI_DebugPanel;
    
    // DEBUG Button(インスペクタ指定)
    public Button GI_DebugButton1;
    public Button GI_DebugButton2;
    public Button GI_DebugButton3;
    public Button GI_DebugButton4;
    public Button GI_DebugButton5;
    
    // ScorePanel
    public Image GI_ScorePanel;

    // ScoreLabel
    public Text GI_ScoreTitle;

    // ScoreLabel(High Score)
    public Text GI_ScoreTitleHigh;

    // ScoreText
    public Text GI_ScoreText;
    
    // TotalStar
    public Text GI_StarText;

    // RankLabel
    public Text GI_RankTitle;

    // RankLabel(High Score)
    public Text GI_RankTitleHigh;

    // RankingText
    public Text GI_RankText;

    // RankingText(Game Over)
    public Text GI_RankGameOverText;
    
    // 破壊エフェクトの後に表示する Star
    public GameObject GI_StarPrefab;

    /// <summary>
    /// The first six text effects below are gathered into GL_WarningList in Start, so
    /// InitAndAppearTitle can hide all of them when the game returns to the title.
    /// </summary>
    public TextFxUGUI GI_BossWarning;        // 文字演出(Boss)
    public TextFxUGUI GI_HexaWarning;        // 文字演出(Hexa)
    public TextFxUGUI GI_StealthWarning;     // 文字演出(Stealth)
    public TextFxUGUI GI_StageDialog;        // 文字演出(Stage)
    public TextFxUGUI GI_BossStageWarning;   // 文字演出(BossStage)
    public TextFxUGUI GI_BonusWarning;       // 文字演出(Bonus)
    public TextFxUGUI GI_TrainingText;       // 文字演出(TutorialText)
    /// <summary>
    /// Collected into GL_PraiseList; DestroyBitBall plays GI_PraiseText05 on tutorial clear, and at
    /// the halfway kill it plays one picked by Random.Range(0, Length-1), which with five entries
    /// is one of the first four.
    /// </summary>
    public TextFxUGUI GI_PraiseText01;       // 褒め文字演出
    public TextFxUGUI GI_PraiseText02;       // 褒め文字演出
    public TextFxUGUI GI_PraiseText03;       // 褒め文字演出
    public TextFxUGUI GI_PraiseText04;       // 褒め文字演出
    public TextFxUGUI GI_PraiseText05;       // 褒め文字演出

    // チュートリアルを表示するポップアップ
    public PopupHowToController GI_PopupHowTo;

    // AlertController
    public AlertController GI_AlertCon;

    // Google AdMob(インタースティシャル)
    public GameObject GI_FullScrAds;

    ////////////////////////////////////////////////////////////////////////
    // INNER CLASS
    ////////////////////////////////////////////////////////////////////////
    public enum BOSS_STAGE        // BOSSの出方
    {
        /// <summary>
        /// Held in PV_NextBossStage by ChangeStageSettingsHard so StageLoop and a continue know how
        /// to release queued HARD bosses: MIDDLE_BOSS spawns PV_NextBossType again, LAST_BOSS takes
        /// the next entry of PV_BossListCopy.
        /// </summary>
        NONE = 0,
        MIDDLE_BOSS,              // 中ボス
        LAST_BOSS,                // 終盤に出るBOSS(複数のBOSSが順に出る)
    };

    /// <summary>
    /// A value type: GL_Locks[i] returns a copy, so LockOn and LockOff change a local copy and
    /// assign it back to the list; assigning a field through the list indexer directly is a compile
    /// error. A slot pairs one scan line with one missile, and both stay allocated while the slot
    /// is reused.
    /// </summary>
    public struct stLockOn                  // ロックオンの情報を保持する構造体
    {
        /// <summary>
        /// False marks the slot as free; LockOn reuses the first free slot before it builds a new
        /// one.
        /// </summary>
        public bool Enabled;                // 有効フラグ
        public LockOnController LockLine;   // ロックオンライン(走査線)
        public BitBallController TargetBall; // ターゲットになっているビットボール
        public MissileController MyMissile;  // ロックオン専用のミサイル
        public Image CrossHair;                // ターゲットになると表示する照準
    }

    ////////////////////////////////////////////////////////////////////////
    // PRIVATE
    ////////////////////////////////////////////////////////////////////////
    const float DEF_OPEN_ANIME_DURATION = 0.3f;
    const float DEF_HIDE_ANIME_DURATION = 0.3f;

    OverRayManager PV_OverRayMan;   // OverRayCanvasの制御クラス
    StageManager PV_StageMan;       // StageManagerの制御クラス
    StageHardController PV_StageHardCon;  // hardモード用のステージギミック制御クラス

    IntroManager PV_IntroMan;       // IntroCanvasの制御クラス
    AdsPanelManager PV_AdsMan;      // AdsPanelManagerの制御クラス

    PopupManager PV_PopupMan;       // PopupCanvasの制御クラス
    InfoManager  PV_InfoMan;        // InfoCanvasの制御クラス
    PowerUpManager PV_PowerMan;     // PowerUpCanvasの制御クラス
    PopupLoginController PV_LoginCon;   // ログインボーナス用ポップアップ制御クラス
    PopupBannerPanel PV_RectAdsCon;      // RectAdsPanel

    BitRoboAnimeController PV_RoboCon;  // ロボ制御クラス

    /// <summary>
    /// While true, StageLoop skips the kill-count or timer stage change. It is set when any boss or
    /// mini boss spawns, and cleared by DestroyBossBall, BombExplosion or ClearBalls when no boss
    /// is left.
    /// </summary>
    bool PV_IsBossMode;             // BOSS出現時にON
    bool PV_IsGameOver;             // GameOver発生後はTRUE

    /// <summary>
    /// StageLoop spawns nothing while this is false. The stage-9 boss, the one-second bonus banner
    /// and the HARD no-spawn window clear it. In Easy/Normal, a false value when the last boss dies
    /// also tells the code to force the next stage change.
    /// </summary>
    bool PV_ProduceBalls = true;    // ビットボール生成フラグ(TRUEで生成)

    /// <summary>
    /// Lap counter: grows by one whenever GL_StageNumber wraps back to 1, and it drives world
    /// gravity, boss tables, bonus gravity, spawn caps and kill thresholds.
    /// </summary>
    int PV_MainStageNum = 1;        // 現在のメインステージ番号
    bool PV_IsContinueAds;          // コンテニューのために広告を見た場合はTRUE

    bool PV_IsBitVisible = true;    // BITが走査線上にある時に可視状態か

    int PV_TotalBallCount;          // BITを生成した数(連番でCLONE名に付加 : BALL[XX])
    /// <summary>
    /// Number of enabled lock-on slots: SearchLockOn increments it after calling LockOn, and
    /// LockOff decrements it. SearchLockOn and LockOn stop adding locks once it reaches
    /// GL_LockOnMax. InitAndAppearTitle resets it to 0.
    /// </summary>
    int PV_LockCount;               // ロックオン中の数(INC/DEC)
    /* ビットボールの物理演算設定 */
    BALL_GRAVITY PV_BallGravity;    // ビットボールのGravity
    /// <summary>
    /// Base Physics2D gravity for ordinary stages; it starts at CommonData.GL_GravityStart (2 lower
    /// on HARD) and becomes more negative each lap down to a floor. Bonus and boss stages set
    /// Physics2D.gravity directly without changing this field.
    /// </summary>
    float PV_WorldGravity;          // 重力加速度(Physics2D.Gravity)
    bool PV_IsBonusStage;           // ボーナスステージなら、TRUE
    /// <summary>
    /// Accumulates GAME-chapter play time across games; CloseGameOverPanel reports it and compares
    /// it with GL_SettingAdsTime, and it is reset only after the game-over ad path is chosen.
    /// </summary>
    float PV_TotalGameDuration;     // 広告用の時間計測

    float PV_BossTime;              // BOSS用
    /// <summary>
    /// Counts up during a bonus stage; Easy/Normal end the bonus once it passes DEF_BONUS_TIME, and
    /// a continue sets it to leave 2 seconds.
    /// </summary>
    float PV_BonusTime;             // BONUS用
    /// <summary>
    /// Seconds since the last queued HARD boss appeared; StageLoop releases the next one after 3 s
    /// for a mini boss and after 1.5 s for a last boss.
    /// </summary>
    float PV_NextBossTime;          // NextBoss用
    /// <summary>
    /// HARD bosses still waiting to appear; while above 0 the timer stage change waits, and
    /// BombExplosion and DestroyBossBall keep boss mode on.
    /// </summary>
    int PV_NextBossCount;           // NextBossの登場数
    BIT_TYPE PV_NextBossType;          // Hardのミニボス種別
    BOSS_STAGE PV_NextBossStage;    // NextBossStage用

    /// <summary>
    /// Grows by Time.deltaTime every frame in Update; HitBitBall plays its hit sound only when more
    /// than 0.05 s have passed and then zeroes it, so several hits in a burst give one sound.
    /// </summary>
    float PV_SoundInterval;         // サウンドスパム防止タイマ

    /// <summary>
    /// Kill threshold for Easy/Normal: StageLoop changes stage once GL_BallDestroyCount exceeds it.
    /// It is set to 1000 during a bonus so kills alone never end the bonus.
    /// </summary>
    int PV_DestroyCount;            // 次のステージに移るための破壊数
    /// <summary>
    /// Holds boss types in two roles: the ChangeStageSettings methods queue last-boss types here
    /// for WarnAndCreateBoss, and CreateBossBitBall adds the type of each live boss, which
    /// DestroyBossBall and BombExplosion remove again.
    /// </summary>
    List<BIT_TYPE> PV_BossList;        // 生成するボスの種別リスト
    /// <summary>
    /// Snapshot of the last-boss lineup taken by WarnAndCreateBoss; the next queued HARD boss is at
    /// index Length - PV_NextBossCount.
    /// </summary>
    BIT_TYPE[] PV_BossListCopy;        // 上記Listの複写
    /// <summary>
    /// Numbers already given to bosses in the current fight, so CreateBossBitBall never gives two
    /// bosses the same target value.
    /// </summary>
    List<int> PV_BossNumList;       // 生成したボスの番号(重複防止)
    /// <summary>
    /// World gravity saved when a bonus starts; the next stage change puts it back on
    /// Physics2D.gravity as the bonus ends.
    /// </summary>
    float PV_currentGravity;        // 重力加速度(Physics2D.Gravity:バックアップ)
    ParticleSystem PV_DeadEffect;   // ロボ破壊エフェクト

    /// <summary>
    /// Toggled by debug button 4; while true DestroyBitRobo returns at once.
    /// </summary>
    bool PV_TestNoDamage;           // デバッグ用(ロボ不死身化)
    Sequence PV_EffectBombLeft;     // ボンブ押したときのエフェクト(左側)
    Sequence PV_EffectBombRight;    // ボンブ押したときのエフェクト(右側)

    AdInterController PV_AdMobCon;          // フルスクリーンの制御クラス

    string PV_FullScrBannerAppID;           // フルスクリーン広告(アプリID)の格納用
    string PV_FullScrBannerUnitID;          // フルスクリーン広告(ユニットID)の格納用

    /// <summary>
    /// Panel width restored after bosses and at HARD stages 3 and 8: 3 on EASY, 4 on NORMAL and
    /// HARD, and 2 to 4 as the tutorial chapters progress.
    /// </summary>
    [HideInInspector] public int GL_DefaultBitNumber;  // GAME_MODE毎の、デフォルトBIT数を格納する
    [HideInInspector] public int GL_StageNumber;       // (ステージ番号)

    [HideInInspector] public int GL_LockOnMax;         // 最大ロックオン数
    [HideInInspector] public float GL_MissileSpeed;     // ミサイル速度

    /// <summary>
    /// Bombs usable in the current game: copied from the saved count at StartGame and capped at 3.
    /// Each use also lowers the saved count.
    /// </summary>
    [HideInInspector] public int GL_LastBomb;          // ゲーム中に使えるボンブ数
    [HideInInspector] public bool GL_IsGameMode;       // ゲーム中はON
    /// <summary>
    /// Kills since the current stage began, reset at each stage change; setting it to 1000 forces
    /// the next Easy/Normal check in StageLoop to change stage.
    /// </summary>
    [HideInInspector] public int GL_BallDestroyCount;  // BALLが破壊された回数をカウントする

    [HideInInspector] public int GL_TotalScore;        // 総得点
    /// <summary>
    /// When true, DestroyBitBall doubles the points passed to the balloon and stars; the score
    /// itself is added before doubling.
    /// </summary>
    [HideInInspector] public bool GL_ViewedDoublePointAd; // ダブルポイント広告を見たらTRUE
    /// <summary>
    /// Any value above 0 makes StageLoop skip reloading stage parameters and the HARD reset, so a
    /// continue resumes the stage that was being played.
    /// </summary>
    [HideInInspector] public int GL_ContinueCount;     // コンテニューの回数
    [HideInInspector] public TextFxUGUI[] GL_WarningList; // 文字演出配列
    [HideInInspector] public TextFxUGUI[] GL_PraiseList;  // 褒められ配列
    [HideInInspector] public ChapterParameter GL_ChapterParam;// チャプターパラメータ

    [HideInInspector] public bool GL_IsHexaMode;       // Hexaモードの指示(演出用)

    ////////////////////////////////////////////////////////////////////////
    // FUNCTIONS
    ////////////////////////////////////////////////////////////////////////
    void Start()
    {
        // Initialization
        GL_Prefs    = GI_PlayerPrefsManager.GetComponent<PlayerPrefsManager>();
        // References are resolved before any Init call below, because the debug panel, the popup
        // managers and the title setup all use them.
        GL_MusicMan = GI_AudioManager.GetComponent<MusicManager>();
        GL_BitPanel = GI_BitPanel.GetComponent<BitPanelController>();

        PV_OverRayMan = GI_OverRayCanvas.GetComponent<OverRayManager>();    // OverRayCanvasの制御クラス
        PV_StageMan   = GI_StageManager.GetComponent<StageManager>();       // StageManagerの制御クラス
        PV_StageHardCon = GI_HardStageTop.GetComponent<StageHardController>();  // ステージギミック制御情報(Hard用)

        PV_IntroMan   = GI_IntroCanvas.GetComponent<IntroManager>();        // IntroCanvasの制御クラス
        PV_AdsMan     = GI_AdsPanel.GetComponent<AdsPanelManager>();        // AdsPanelManagerの制御クラス
        
        PV_PopupMan   = GI_PopupCanvas.GetComponent<PopupManager>();        // PopupCanvasの制御クラス
        PV_InfoMan    = GI_InfoCanvas.GetComponent<InfoManager>();          // InfoCanvasの制御クラス
        PV_PowerMan   = GI_PowerUpCanvas.GetComponent<PowerUpManager>();    // PowerUpCanvasの制御クラス
        PV_LoginCon   = GI_LoginPanel.GetComponent<PopupLoginController>(); // ログインボーナス用ポップアップ制御クラス
        PV_RectAdsCon = GI_RectAdsPanel.GetComponent<PopupBannerPanel>();   // 広告バナー表示ポップアップ制御クラス
        
        PV_RoboCon    = GI_BitRobo.GetComponent<BitRoboAnimeController>();  // RoboCore
        PV_AdMobCon   = GI_FullScrAds.GetComponent<AdInterController>();    // フルスクリーンの制御クラス

        GI_IntroCanvas.gameObject.SetActive(false);
        GI_InfoCanvas.gameObject.SetActive(false);
        GI_PowerUpCanvas.gameObject.SetActive(false);

        // AdMob バナー広告とフルスクリーンのID設定
        if(GI_AdMobTestMode == true)
        {
            // テスト用ID
            PV_RectAdsCon.GL_AppID  = CommonConsts.DEF_ADMOB_RECT_APP_TEST;
            // The rectangle banner popup gets its IDs at once, while the interstitial pair waits
            // in the PV_FullScr fields until InitGoogleAds is called further down.
            PV_RectAdsCon.GL_UnitID = CommonConsts.DEF_ADMOB_RECT_UNIT_TEST;
            PV_FullScrBannerAppID   = CommonConsts.DEF_ADMOB_INTER_APP_TEST;
            PV_FullScrBannerUnitID  = CommonConsts.DEF_ADMOB_INTER_UNIT_TEST;
        }
        else
        {
            // 正式
            PV_RectAdsCon.GL_AppID  = CommonConsts.DEF_ADMOB_RECT_APP_ID;
            PV_RectAdsCon.GL_UnitID = CommonConsts.DEF_ADMOB_RECT_UNIT_ID;
            PV_FullScrBannerAppID   = CommonConsts.DEF_ADMOB_INTER_APP_ID;
            PV_FullScrBannerUnitID  = CommonConsts.DEF_ADMOB_INTER_UNIT_ID;
        }

        // デバッグパネルの初期化用
        InitDebugPanel();

        // プレフス関連の初期化処理
        GL_Prefs.Init();
        // The prefs are loaded first because the remote settings, music volumes and localization
        // below all read values through GL_Prefs.
        CommonConsts.InitBossParam();   // BOSSの種別表

        // ローカライズ初期化処理
        CommonLocalizer.Init();

        // SE用初期化
        SoundPlayer.Init();

        // リモートセッティング情報の初期化
        CommonData.InitRemoteSetting(
            GL_Prefs,
            PV_StageMan.GL_DefaultGravity,
            PV_StageMan.GL_GravityPlus,
            PV_StageMan.GL_GravityMax,
            PV_StageMan.GL_HexaStage,
            PV_StageMan.GL_StealthStage);

        CommonData.SendTrackEvent(TRACK_TYPE.SESSION_START);

        // ランキング用認証
        GI_RankingManager.Auth();

        // BGM/SEのボリューム初期化
        GL_MusicMan.Init(GL_Prefs);

        // BGM/SEのインスタンスにボリューム値を伝達
        SetMusicVolume();
        SetSoundVolume();

        // 端末言語を取得
        if(CommonData.GL_IsFirstContact == true)
        {
            // 最初の起動時に決める
            CommonLocalizer.ChoiceLocalize();
            // On first launch the device language chooses a localization index, which is saved;
            // later launches only reapply the saved index, so the language chosen on the first run
            // is kept.
            GL_Prefs.SetPrefsLocalizeIndex(CommonLocalizer.GetLocalizeIndex());

            // CommonLocalizerに伝達
            CommonLocalizer.SetLocalizeIndex(GL_Prefs.GL_LocalizeIndex);
        }
        else
        {
            // 2回目以降の起動は、再利用
            CommonLocalizer.SetLocalizeIndex(GL_Prefs.GL_LocalizeIndex);
        }

        // シーン共通の初期化
        InitSceneCommon();

        // ロボの初期化
        PV_RoboCon.InitBitRobo(this);

        // StageTopに属する下位コンテンツを有効にする
        GI_StageTop.SetActive(true);

        // ステージパラメータ初期化
        PV_StageMan.InitStageParameter(this, GL_Prefs);
        // Title background color index 0, applied without animation; InitAndAppearTitle applies it
        // again with animation.
        PV_StageMan.SetBackColor(0, false);

        // デバッグ用ビットボールカウント
        PV_TotalBallCount = 0;

        // GI_AdsPanelの管理
        PV_AdsMan.InitAppAds(this);

        // 各Canvasに属するクラスの初期化
        PV_PopupMan.InitPopup(this, GL_Prefs);
        // Each canvas manager gets this scene and the prefs; Update returns early until
        // PV_PopupMan is set, so the Escape key is not handled before this point.
        PV_InfoMan.InitPopup(this, GL_Prefs);
        PV_PowerMan.InitPopup(this, GL_Prefs);

        // UnityAds初期化
        if (Advertisement.isSupported)
        {
            // Unity Ads is initialized in test mode and only where the platform supports it;
            // PlayGameOverAds later checks whether the "video" placement is ready.
            Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", true);
        }

        // Full Screen 広告の初期化
        PV_AdMobCon.InitGoogleAds(
            PV_FullScrBannerAppID, PV_FullScrBannerUnitID, null,
            null, AdMobInterAdsOpened, null, AdMobInterAdsLeavedApp);

        // iPhoneX対応
        float add_y = 0.0f;
        // Camera.aspect is width over height, so below 0.51 means a screen taller than about
        // 1:1.96, such as 1125×2436 at about 0.46, while 9:16 at 0.5625 keeps the default layout.
        // On tall screens the banner goes to y = -120 - 80 = -200, the score panel to -80 and the
        // pause button to -140.
        if(Camera.main.aspect < 0.51f)
        {
            add_y = 80.0f;

            // 広告バナーの位置移動
            Vector3 new_pos = GI_AdsPanel.transform.localPosition;
            new_pos.y = -120.0f - add_y;
            GI_AdsPanel.transform.localPosition = new_pos;
            
            // スコアパネルの位置移動
            new_pos = GI_ScorePanel.transform.localPosition;
            new_pos.y = 0.0f - add_y;
            GI_ScorePanel.transform.localPosition = new_pos;

            // ポーズボタンの位置移動
            new_pos = GI_PauseButton.transform.localPosition;
            new_pos.y = -60.0f - add_y;
            GI_PauseButton.transform.localPosition = new_pos;
        }

        // The second tall-screen block sets absolute y values rather than offsets: bomb buttons at
        // -510, power-up and remove-ads buttons at 0.
        if (Camera.main.aspect < 0.51f)
        {
            // Bombボタンの位置移動
            Vector3 new_pos = GI_BombLeftButton.transform.localPosition;
            new_pos.y = -510;
            GI_BombLeftButton.transform.localPosition = new_pos;

            new_pos = GI_BombRightButton.transform.localPosition;
            new_pos.y = -510;
            GI_BombRightButton.transform.localPosition = new_pos;

            // POWER_UP_BUTTON
            new_pos = GI_PowerUpButton.transform.localPosition;
            new_pos.y = 0;
            GI_PowerUpButton.transform.localPosition = new_pos;

            new_pos = GI_RemoveAdsButton.transform.localPosition;
            new_pos.y = 0;
            GI_RemoveAdsButton.transform.localPosition = new_pos;
        }

        // 各種ボタンのタップイベント登録
        GI_PowerUpButton.onClick.AddListener(TapPowerUpButton);         // ロボ強化パネルを開く
        GI_RemoveAdsButton.onClick.AddListener(OpenRemoveAdsPanel);     // 広告除去購入パネルを開く
        GI_BombLeftButton.onClick.AddListener(TapBombLeft);           // ボンブ左ボタン
        GI_BombRightButton.onClick.AddListener(TapBombRight);         // ボンブ右ボタン

        GI_BombLeftButton.transform.localScale  = Vector3.zero;
        GI_BombRightButton.transform.localScale = Vector3.zero;

        // 文字演出リストを登録
        GL_WarningList = new TextFxUGUI[]
        {
            GI_BossWarning,
            GI_HexaWarning,
            GI_StealthWarning,
            GI_StageDialog,
            GI_BossStageWarning,
            GI_BonusWarning
        };

        // 褒め文字演出リストを登録
        GL_PraiseList = new TextFxUGUI[]
        {
            GI_PraiseText01,
            GI_PraiseText02,
            GI_PraiseText03,
            GI_PraiseText04,
            GI_PraiseText05
        };

        // ボスリストを生成
        PV_BossList    = new List<BIT_TYPE>();
        // Both boss lists exist before any game; StartGame clears PV_BossList each time, and
        // PV_BossNumList is cleared when a boss fight begins.
        PV_BossNumList = new List<int>();

        // ロボ撃破時のエフェクトを事前読み込みしておく
        GameObject effect = Instantiate(GI_RoboDestroyPrefab);
        // The robot death effect is built once, parked inactive at the robot's position, and
        // reused by DestroyBitRobo, which only reactivates it, moves it and plays it.
        effect.transform.SetParent(GI_StageTop.transform, true);
        effect.transform.position = GI_BitRobo.transform.position;
        effect.SetActive(false);
        PV_DeadEffect = effect.GetComponent<ParticleSystem>();

        // Starting panel width before any chapter is chosen; StartGame overwrites it for each
        // chapter and mode.
        GL_DefaultBitNumber = 4; // デフォルトのBIT数

        if(GL_Prefs.GL_GameMode == GAME_MODE.EASY)  // EASYは初期値を下げる
        {
            GL_DefaultBitNumber = 3;
        }

        // Hard-stage pins are prepared once here; later code only sets a pin pattern or terminates
        // the stage gimmicks.
        PV_StageHardCon.InitHardStagePins();

        // loading画面(白画面)をFadeOut
        CanvasGroup white_canvas = GI_WhiteCanvas.GetComponent<CanvasGroup>();
        // The white loading canvas fades from its current alpha to 0 over 0.3 s and is deactivated
        // when the tween completes.
        white_canvas.DOFade(0.0f, 0.3f).
            OnComplete(() => {
                GI_WhiteCanvas.gameObject.SetActive(false);
            });

        // 初回起動時はイントロを表示する
        if(CommonData.GL_IsFirstContact == true)
        {
            // First launch: the stage, bit panel and overlay are hidden while IntroManager plays
            // the introduction; InitAndAppearTitle reactivates all three later.
            PV_StageMan.gameObject.SetActive(false);
            GI_BitPanelCanvas.gameObject.SetActive(false);
            GI_OverRayCanvas.gameObject.SetActive(false);

            Camera.main.backgroundColor = Color.black;

            // イントロ演出開始
            PV_IntroMan.StartIntroTutorial(
                TUTOR_TYPE.INTRODUCTION,
                GI_OverRayCanvas, this, GL_MusicMan);
        }
        else
        {
            // 起動２回目以降は不要
            GI_IntroCanvas.gameObject.SetActive(false);

            // タイトルをアニメーションなしで表示
            InitAndAppearTitle(false);
        }
    }

    /// <summary>
    /// Given to InitGoogleAds as the opened callback; it only records the full-screen view event.
    /// </summary>
    public void AdMobInterAdsOpened()
    {
        CommonData.SendTrackEvent(TRACK_TYPE.VIEW_ADS_FULLSCR);
    }

    /// <summary>
    /// Given to InitGoogleAds as the leave-application callback; it records the tap on a
    /// full-screen ad.
    /// </summary>
    public void AdMobInterAdsLeavedApp()
    {
        CommonData.SendTrackEvent(TRACK_TYPE.TAP_ADS_FULLSCR);
    }

    // Update is called once per frame
    void Update()
    {
        // サウンドスパム防止タイマ
        PV_SoundInterval += Time.deltaTime;

        // アプリ起動直後は、PopupManがNULL
        if(PV_PopupMan == null)
        {
            // Returns until the popup manager reference exists; the sound timer above still
            // advances.
            return;
        }
        
        // アンドロイド版の戻るボタン対応
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // ポップアップ表示時
            if(PV_PopupMan.GL_PopupType != POPUP_TYPE.NONE)
            {
                // Escape, which is the Android back key, closes the topmost layer first, in this
                // order: a popup (where Pause resumes instead of closing), the info panel, the
                // power-up panel, the chapter list, then pausing a running game. Only when none of
                // these applies does it open the exit popup.
                if(PV_PopupMan.GL_PopupType == POPUP_TYPE.PAUSE)
                {
                    // 一時停止中は再開する
                    PV_PopupMan.GL_PauseCon.TapResumeButton();
                }
                else
                {
                    PV_PopupMan.ClosePanel();
                }

                // Each branch returns, so one key press affects only one layer.
                return;
            }

            // インフォメーション
            if(PV_InfoMan.GL_PopupType != POPUP_TYPE.NONE)
            {
                PV_InfoMan.ClosePanel();
                return;
            }

            // PowerUpパネル開いている時
            if(PV_PowerMan.GL_PopupType != POPUP_TYPE.NONE)
            {
                PV_PowerMan.ClosePanel();
                return;
            }

            // チャプターパネル(チュートリアル一覧)
            if(PV_OverRayMan.CheckChapterEnable() == true)
            {
                PV_OverRayMan.CloseChapterPanel(true);
                return;
            }

            // 一時停止
            if(PV_OverRayMan.CheckPauseEnable() == true)
            {
                // With nothing open but the game pausable, Escape acts as the pause button instead
                // of offering to quit.
                PV_OverRayMan.TapPauseButton();
                return;
            }

            // ここまで開いて居なければ「終了ポップアップ」を表示する
            PV_PopupMan.OpenPanel(POPUP_TYPE.EXIT);
        }
    }

    /// <summary>
    /// Non-development builds hide the debug panel. Development builds attach the five button
    /// handlers only if the panel is active in the scene.
    /// </summary>
    void InitDebugPanel()
    {
        // ビルド時はパネルを消す
        if(Debug.isDebugBuild == false)
        {
            GI_DebugPanel.gameObject.SetActive(false);
        }
        else
        {
            if(GI_DebugPanel.gameObject.activeSelf == true)
            {
                GI_DebugButton1.onClick.AddListener(TapDebugButton01);
                GI_DebugButton2.onClick.AddListener(TapDebugButton02);
                GI_DebugButton3.onClick.AddListener(TapDebugButton03);
                GI_DebugButton4.onClick.AddListener(TapDebugButton04);
                GI_DebugButton5.onClick.AddListener(TapDebugButton05);
            }
        }
    }

    /// <summary>
    /// Debug buttons 1 to 3 delete saved data through DebugPrefsDelete with indexes 0, 1 and 2.
    /// </summary>
    void TapDebugButton01()
    {
        GL_Prefs.DebugPrefsDelete(0);  // TAG_DEBUG_BUTTON1
    }

    void TapDebugButton02()
    {
        GL_Prefs.DebugPrefsDelete(1);  // TAG_DEBUG_BUTTON2
    }

    void TapDebugButton03()
    {
        GL_Prefs.DebugPrefsDelete(2);  // TAG_DEBUG_BUTTON3
    }

    /// <summary>
    /// Toggles PV_TestNoDamage and tints the button yellow while robot destruction is ignored,
    /// white when it is not.
    /// </summary>
    void TapDebugButton04()
    {
        // ロボ不死身化デバッグ機能
        if(PV_TestNoDamage == false)
        {
            PV_TestNoDamage = true;
            GI_DebugButton4.GetComponent<Image>().color = Color.yellow;
        }
        else
        {
            PV_TestNoDamage = false;
            GI_DebugButton4.GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Adds 30000 stars and saves the new total at once.
    /// </summary>
    void TapDebugButton05()
    {
        GI_TotalStar += 30000;
        GL_Prefs.SetTotalPoints(GI_TotalStar);  // TAG_DEBUG_BUTTON5
    }

    /// <summary>
    /// Shows the debug buttons on the title and hides them when a game starts; InitDebugPanel
    /// decides whether the panel exists at all.
    /// </summary>
    void DebugButtonSetting(bool stat)
    {
        GI_DebugButton1.gameObject.SetActive(stat);
        GI_DebugButton2.gameObject.SetActive(stat);
        GI_DebugButton3.gameObject.SetActive(stat);
        GI_DebugButton4.gameObject.SetActive(stat);
        GI_DebugButton5.gameObject.SetActive(stat);
    }

    /* タイトルの表示&バナーを表示する */
    public override void InitAndAppearTitle(bool anime)
    {
        // タイトルに戻るときにタップを無効にする
        PV_OverRayMan.TapDisableForReturnTitle();
        // Brings the scene back to the title. Start calls it, every game-over path calls it, and
        // so does closing HowTo in the GAME chapter. The anime flag is passed to the layout path,
        // stage scale and panel width, so Start uses false for an instant title.
        DebugButtonSetting(true);
        PV_StageMan.gameObject.SetActive(true);
        GI_BitPanelCanvas.gameObject.SetActive(true);
        GI_OverRayCanvas.gameObject.SetActive(true);

        Camera.main.backgroundColor = Color.black;

        // フラグをFALSEにすることで、全てのコルーチン終了
        GL_IsGameMode = false;
        // With GL_IsGameMode cleared just above, StageLoop exits on its next frame, and
        // WarnAndCreateBoss and StartBonusStage stop after their one-second wait. The other
        // game-over and continue flags start fresh for the next game.
        PV_IsGameOver = false;
        PV_IsContinueAds = false;
        GL_ContinueCount = 0;               // コンテニュー回数クリア

        if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
        {
            PV_StageHardCon.TerminateStage();
        }

        // Every warning and praise text is deactivated, so nothing from the last game stays on the
        // title.
        for(int loop=0; loop<GL_WarningList.Length; loop++)
        {
            GL_WarningList[loop].gameObject.SetActive(false);
        }

        for(int loop=0; loop<GL_PraiseList.Length; loop++)
        {
            GL_PraiseList[loop].gameObject.SetActive(false);
        }

        // The bit panel and overlay are set up again before the ranking, stars and buttons are
        // refreshed on top of them.
        GL_BitPanel.Init(this);
        PV_OverRayMan.InitOverRayManager(this, PV_StageMan);

        // スコア表示に適した表示色をセットする
        SetRankingColor(GL_Prefs.GL_GameMode);

        // TAG_RANK_TEXT
        GI_RankTitle.gameObject.SetActive(false);
        // The title shows the high-score labels; StartGame swaps them for the current-score
        // labels.
        GI_RankTitleHigh.gameObject.SetActive(true);

        // TAP_RANKING_TEXT
        UpdateRanking();

        // ScoreLabel
        GI_ScoreTitle.gameObject.SetActive(false);
        GI_ScoreTitleHigh.gameObject.SetActive(true);

        // スターの初期化(セーブデータから読み込み)
        GI_TotalStar = GL_Prefs.GL_TotalPoints;
        // The in-memory star count is replaced with the saved total each time the title appears.
        GI_StarText.text = GI_TotalStar.ToString();

        // パワーアップの吹き出しを表示
        ShowPowerUpBaloon();

        // 広告除去の吹き出しを表示
        ShowRemoveAdsBaloon();

        // Bombボタン初期化
        SetBombButtonStatus(true, true);

        // ログインボーナスチェック
        if(GL_Prefs.CheckLoginBonusDate() == true)
        {
            // どちらも、MAXならパスする
            if((GL_Prefs.GL_LockOnCount < CommonConsts.GetLockOnLevelMax()) ||
               (GL_Prefs.GL_MissileSpeed < CommonConsts.GetMissileSpeedLevelMax()))
            {
                // A login bonus opens only when CheckLoginBonusDate allows it and at least one of
                // lock-on count or missile speed is below its maximum level; the date is saved
                // only when the popup is actually opened.
                PV_LoginCon.GL_GameMan = this;
                PV_PopupMan.OpenPanel(POPUP_TYPE.BONUS);   // ログインボーナスを表示する
                GL_Prefs.SetLoginBonusDate();                   // 日付書き換え
            }
        }

        PV_StageMan.SetBackColor(0, true);  // Title演出

        // TAG_OVER_RAY
        GI_AdsPanel.gameObject.SetActive(true);
        // Title overlay: logo animation and play button shown, pause button hidden, ads panel
        // visible.
        PV_OverRayMan.StartLogoAnimation();
        PV_OverRayMan.AppearPlayButton();
        PV_OverRayMan.HidePauseButton();

        // The robot pops from zero to half scale over 0.3 s; a game over leaves it inactive.
        GI_BitRobo.SetActive(true);
        GI_BitRobo.transform.localScale = Vector3.zero;
        GI_BitRobo.transform.DOScale(0.5f, 0.3f);

        // 初期化
        if(GL_Balls == null)
        {
            // The first call creates the pool; later calls run DestroyBall(true, false, false) on
            // every entry, and the entries stay in the list for reuse.
            GL_Balls = new List<BitBallController>();
        }
        else
        {
            // 既存のビットボールを破棄
            for(int loop=0; loop<GL_Balls.Count; loop++)
            {
                GL_Balls[loop].DestroyBall(true, false, false);
            }
        }

        if(GL_Locks == null)
        {
            GL_Locks = new List<stLockOn>();
        }

        // Lock count restarts at 0 for the next game; the slots in GL_Locks are kept.
        PV_LockCount = 0;

        // メモリを強制解放
        GC.Collect();

        // スタート画面の設定
        ActivateBackground(GL_Prefs.GL_GameMode, 0);

        // The title uses the CHAPTER_ID.TITLE parameters for layout, scale and panel width;
        // SetStageStatus replaces GL_ChapterParam when a game starts.
        GL_ChapterParam = PV_StageMan.GetChapterParameter(CHAPTER_ID.TITLE);    // タイトル用パラメータ
        PV_StageMan.SetLayoutPath(GL_ChapterParam.PathIndex, anime);

        // ステージのスケールをセット
        PV_StageMan.SetStageScale(GL_ChapterParam.StageScale, anime);

        GL_BitPanel.SetBitCount(GL_DefaultBitNumber, anime); // BITの数をBitPanelに設定

        PV_StageHardCon.TerminateStage();   // Hardステージのギミックを強制破棄

        if(GL_Prefs.GL_PopupHexaTutor == POPUP_DISP.OK)
        {
            // The hexa tutorial popup opens 0.3 s later through Invoke by method name, and
            // AppearHexaTutorPopup marks it as seen, so it is shown once.
            Invoke("AppearHexaTutorPopup", 0.3f);
        }
    }

    void AppearHexaTutorPopup()
    {
        PV_PopupMan.OpenPanel(POPUP_TYPE.HEXA_INFO);
        GL_Prefs.SetPrefsPopupHexaTutor(POPUP_DISP.DONT_SEE);
        PV_OverRayMan.UpdateChapter(this);
    }

    // Bombの数を左右のボタンに描く
    public void SetBombButtonStatus(bool title_mode, bool bomb_enabled)
    {
        // title_mode true shows the saved bomb count, or ∞ once every upgrade has been bought.
        // False shows GL_LastBomb and turns the buttons off at 0, whatever bomb_enabled says.
        bool buttons_enabled = bomb_enabled;   // ゲーム中はタイトル画面とは状態が異なるので、判定用

        if(title_mode == true)
        {
            // PRM_MAX_BOMB_COUNT
            if(GL_Prefs.GL_PurchaseLevelMax == true)
            {
                GI_BombLeftText.text  = "∞";
                GI_BombRightText.text = "∞";
            }
            else
            {
                GI_BombLeftText.text  = GL_Prefs.GL_BombCount.ToString();
                GI_BombRightText.text = GL_Prefs.GL_BombCount.ToString();
            }
        }
        else
        {
            GI_BombLeftText.text  = GL_LastBomb.ToString();
            GI_BombRightText.text = GL_LastBomb.ToString();

            // 残りのボンブ数が0の場合には無効にする
            if(GL_LastBomb <= 0)
            {
                buttons_enabled = false;
            }
        }

        if(buttons_enabled == true)
        {
            GI_BombLeftON.gameObject.SetActive(true);
            GI_BombLeftOFF.gameObject.SetActive(false);
            GI_BombRightON.gameObject.SetActive(true);
            GI_BombRightOFF.gameObject.SetActive(false);
            GI_BombLeftButton.interactable  = true;
            GI_BombRightButton.interactable = true;
        }
        else
        {
            GI_BombLeftON.gameObject.SetActive(false);
            GI_BombLeftOFF.gameObject.SetActive(true);
            GI_BombRightON.gameObject.SetActive(false);
            GI_BombRightOFF.gameObject.SetActive(true);
            GI_BombLeftButton.interactable  = false;
            GI_BombRightButton.interactable = false;
        }

        // ボンブボタンの位置(セーブデータで管理)
        switch(GL_Prefs.GL_BombPosition)
        {
            // GL_BombPosition decides which buttons are active: left only, right only, or both for
            // any other value.
            case BOMB_POS.LEFT:
                GI_BombLeftButton.gameObject.SetActive(true);
                GI_BombRightButton.gameObject.SetActive(false);
            break;

            case BOMB_POS.RIGHT:
                GI_BombLeftButton.gameObject.SetActive(false);
                GI_BombRightButton.gameObject.SetActive(true);
            break;

            default:
                GI_BombLeftButton.gameObject.SetActive(true);
                GI_BombRightButton.gameObject.SetActive(true);
            break;
        }
    }

    /* ゲームスタート */
    public void StartGame()
    {
        // Resets every per-game value before anything reads it; StageLoop and the stage changes
        // assume stage 1, lap 1, zero timers and no boss, bonus or hexa here.
        GL_StageNumber = 1;         // 現在何ステージ目か
        PV_MainStageNum = 1;        // メインステージ
        GL_TotalScore = 0;          // スコアの初期化

        PV_IsBossMode = false;      // ボスモード
        PV_ProduceBalls = true;     // 初回はON(BITの出現を開始する)

        GL_IsGameMode = true;       // ゲームスタートはON
        PV_IsGameOver = false;      // ゲームスタートはOFF
        GL_IsHexaMode = false;      // Hexaモード
        PV_IsBitVisible = true;     // ビット可視フラグ

        GL_BallDestroyCount = 0;    // BITを壊した回数のカウント
        PV_BossTime = 0;            // BOSS時間
        PV_BonusTime = 0;           // ボーナス時間
        PV_NextBossTime = 0.0f;     // 次のBOSS用タイマ
        PV_NextBossCount = 0;       // 次のBOSSの数
        PV_IsBonusStage = false;    // ボーナスステージ
        PV_BallGravity = BALL_GRAVITY.ULTRA_SLOW; // ビットボールの重さ
        // Starting gravity comes from CommonData and is 2 stronger on HARD; a start value of -10
        // becomes -12.
        PV_WorldGravity = CommonData.GL_GravityStart;

        PV_BossList.Clear(); // ボスリスト全消し

        if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
        {
            PV_WorldGravity += -2.0f;     // HARDモードは、開始時に重力を強める(-2)
        }

        // Bombs per game are capped at 3: 5 saved bombs give 3, 2 give 2, and after buying the
        // maximum upgrade it is always 3.
        GL_LastBomb = GL_Prefs.GL_BombCount;  // ゲーム中に使えるボンブ数

        if(GL_LastBomb > 3 || GL_Prefs.GL_PurchaseLevelMax == true)   // BOMBはMAX3
        {
            GL_LastBomb = 3;
        }

        // ボムボタンは常に表示 ON
        SetBombButtonStatus(false, true);

        // ボンブガイド非表示
        PV_OverRayMan.DeactivateBombGuide();

        // ランキング表示部の更新
        GI_RankText.gameObject.SetActive(true);

        // TAG_RANK_TEXT
        GI_RankTitle.gameObject.SetActive(true);
        GI_RankTitleHigh.gameObject.SetActive(false);

        // The rank stays "-" until the first stage change asks the ranking manager for a rank.
        GI_RankText.text = "-"; // ステージ変更時にランキングで書きかえます

        // 通信が終了するまで前回のランキングの値になるので初期化する
        GI_RankingManager.ResetBeforeGetRank();

        // TAG_SCORE_LABEL
        GI_ScoreTitle.gameObject.SetActive(true);
        GI_ScoreTitleHigh.gameObject.SetActive(false);

        // TAG_CUR_SCORE_TEXT
        GI_ScoreText.text = GL_TotalScore.ToString();

        // 消す
        DebugButtonSetting(false);

        // 広告終了
        PV_AdsMan.StopAdsLoop();

        // タイトル用ロゴを消す
        PV_OverRayMan.HideTitleLogo();

        // チャプター表示してたら消す
        PV_OverRayMan.CloseChapterPanel(false);

        // プレイボタンを隠す
        PV_OverRayMan.HidePlayButton();

        // ポーズボタンを表示
        PV_OverRayMan.AppearPauseButton();

        // パワーアップの吹き出しを隠す
        HidePowerUpBaloon();

        // 広告除去の吹き出しを隠す
        HideRemoveAdsBaloon();

        if(GI_TestMode == true)
        {
            // StageNumber is a PATH_INDEX (STAGE_01 = 2): the game starts at that stage (1..9),
            // whose parameters StageLoop loads with UpdateStageParameter(GL_StageNumber - 1).
            GL_StageNumber = (int)GI_TestParam.StageNumber - 1;   // テスト用パラメータ

            // Test mode also replaces the upgrade levels with the test lock-on count and missile
            // speed, and StageLoop makes no stage changes while it is on.
            GL_LockOnMax    = GI_TestParam.LockOnMax;
            GL_MissileSpeed = GI_TestParam.MissileSpeed;
        }
        else
        {
            // 選択中のチャプター(CHAPTER_ID)に依存している条件
            switch(GL_Prefs.GL_CurrentChapter)
            {
                // Tutorial chapters use the saved upgrade levels but fix their own panel width, 2
                // bits or 4 bits.
                case CHAPTER_ID.TUTOR_BIT_2:      // 2本ビットチュートリアル
                    GL_LockOnMax = CommonConsts.GetLockOnCount(GL_Prefs.GL_LockOnCount);
                    GL_MissileSpeed = CommonConsts.GetMissileSpeed(GL_Prefs.GL_MissileSpeed);
                    GL_DefaultBitNumber = 2;
                break;

                case CHAPTER_ID.TUTOR_HEXA:       // Hexaチュートリアル
                    GL_LockOnMax = CommonConsts.GetLockOnCount(GL_Prefs.GL_LockOnCount);
                    GL_MissileSpeed = CommonConsts.GetMissileSpeed(GL_Prefs.GL_MissileSpeed);
                    GL_DefaultBitNumber = 4;
                break;

                default:
                    switch(GL_Prefs.GL_GameMode)
                    {
                        // EASY ignores purchased upgrades: 3 bits, 6 lock-ons and missile speed
                        // level 18 every time.
                        case GAME_MODE.EASY:
                            GL_DefaultBitNumber = 3;                // EASYならば3本からスタート
                            GL_LockOnMax        = 6;                // 固定値
                            GL_MissileSpeed     = CommonConsts.GetMissileSpeed(18);
                            break;

                        case GAME_MODE.NORMAL:
                        case GAME_MODE.HARD:
                            // NORMAL and HARD apply the saved lock-on and missile-speed levels
                            // through the CommonConsts tables.
                            GL_DefaultBitNumber = 4;              // HARD/NORMALは4本から開始
                            GL_LockOnMax = CommonConsts.GetLockOnCount(GL_Prefs.GL_LockOnCount);
                            GL_MissileSpeed = CommonConsts.GetMissileSpeed(GL_Prefs.GL_MissileSpeed);
                            break;
                    }
                break;
            }
        }

        if(GL_Prefs.GL_CurrentChapter == CHAPTER_ID.TUTOR_HEXA)
        {
            GL_IsHexaMode = true;           // Hexaモード
        }

        // SetStageStatus must run after GL_DefaultBitNumber is final, because it sizes the bit
        // panel from it. It must also run before the GL_ChapterParam.Type checks below, because it
        // is what loads GL_ChapterParam.
        SetStageStatus();   // ステージ演出を設定

        if(GL_ChapterParam.Type == CHAPTER_TYPE.TUTORIAL)
        {
            // Tutorials always use the EASY background, and the BIT_2 tutorial also sets the saved
            // tutorial flag. StageLoop is not started here: CloseHowToPanel starts it after the
            // popup is closed.
            ActivateBackground(GAME_MODE.EASY, 0); // チュートリアルならEASY

            if(GL_Prefs.GL_CurrentChapter == CHAPTER_ID.TUTOR_BIT_2)
            {
                GL_Prefs.SetPrefsTutorialFlag(true);    // チュートリアル中フラグ

                GI_PopupHowTo.GL_Type = HOWTO_TYPE.BIT_2;
                PV_PopupMan.OpenPanel(POPUP_TYPE.HOW_TO);
            }
            else
            {
                GI_PopupHowTo.GL_Type = HOWTO_TYPE.HEXA;
                PV_PopupMan.OpenPanel(POPUP_TYPE.HOW_TO);
            }
        }
        else
        {
            ActivateBackground(GL_Prefs.GL_GameMode, 0); // EASY/NORMAL/HARD

            // EASY初回プレイ時は、ポップアップチュートリアル
            if(GL_Prefs.GL_GameMode == GAME_MODE.EASY)
            {
                // EASY shows its tutorial popup until the player chooses not to see it again.
                // CloseEasyTutorPanel then draws the stage dialog and starts StageLoop, the same
                // two steps taken directly below.
                if(GL_Prefs.GL_PopupEasyTutor != POPUP_DISP.DONT_SEE)
                {
                    PV_PopupMan.OpenPanel(POPUP_TYPE.EASY_TUTOR);
                }
                else
                {
                    // ステージ開始
                    GI_StageDialog.SetText("STAGE "+PV_MainStageNum+"-"+GL_StageNumber);   // ステージXを描く
                    GI_StageDialog.gameObject.SetActive(true);
                    GI_StageDialog.AnimationManager.PlayAnimation(0f, 0);

                    StartCoroutine(StageLoop());
                }
            }
            else
            {
                // ステージ開始
                GI_StageDialog.SetText("STAGE "+PV_MainStageNum+"-"+GL_StageNumber);   // ステージXを描く
                GI_StageDialog.gameObject.SetActive(true);
                GI_StageDialog.AnimationManager.PlayAnimation(0f, 0);
            
                StartCoroutine(StageLoop());
            }
        }
    }

    // 背景の表示設定 TAG_BACK_TUTO
    public void ActivateBackground(GAME_MODE mode, int type)
    {
        // mode picks the sprite, and for HARD, type 0 to 2 picks the first three backgrounds while
        // any other value picks the fourth. The chosen sprite fades in from alpha 0 only if it was
        // hidden. Every other active background fades out over 0.3 s and is deactivated when its
        // tween completes.
        SpriteRenderer active = null;

        switch(mode)
        {
            case GAME_MODE.EASY:
                active = GI_BackTutor;
            break;

            case GAME_MODE.NORMAL:
                active = GI_BackGame;
            break;

            case GAME_MODE.HARD:
                switch(type)
                {
                    // ChangeStageSettingsHard passes 1, 2 and 3 as laps 2, 3 and 4 begin; later
                    // laps keep the fourth background.
                    case 0: active = GI_BackHard01; break;
                    case 1: active = GI_BackHard02; break;
                    case 2: active = GI_BackHard03; break;
                    default: active = GI_BackHard04; break;
                }
            break;
        }

        // 表示対象をフェードイン
        if(active.gameObject.activeSelf == false)
        {
            active.gameObject.SetActive(true);

            Color back_col = active.color;
            back_col.a = 0.0f;
            active.color = back_col;
            active.DOFade(1, 0.3f);
        }

        // GAME以外はフェードアウト
        if(GI_BackGame != active) {
            if(GI_BackGame.gameObject.activeSelf == true) {
                GI_BackGame.DOFade(0, 0.3f).
                    OnComplete(() => {
                    GI_BackGame.gameObject.SetActive(false);
                });
            }
        }

        // TUTOR以外はフェードアウト
        if(GI_BackTutor != active) {
            if(GI_BackTutor.gameObject.activeSelf == true) {
                GI_BackTutor.DOFade(0, 0.3f).
                    OnComplete(() => {
                    GI_BackTutor.gameObject.SetActive(false);
                });
            }
        }

        // HARD01以外は非表示
        if(GI_BackHard01 != active) {
            if(GI_BackHard01.gameObject.activeSelf == true) {
                GI_BackHard01.DOFade(0, 0.3f).
                    OnComplete(() => {
                    GI_BackHard01.gameObject.SetActive(false);
                });
            }
        }

        // HARD02以外は非表示
        if(GI_BackHard02 != active) {
            if(GI_BackHard02.gameObject.activeSelf == true) {
                GI_BackHard02.DOFade(0, 0.3f).
                    OnComplete(() => {
                    GI_BackHard02.gameObject.SetActive(false);
                });
            }
        }

        // HARD03以外は非表示
        if(GI_BackHard03 != active) {
            if(GI_BackHard03.gameObject.activeSelf == true) {
                GI_BackHard03.DOFade(0, 0.3f).
                    OnComplete(() => {
                    GI_BackHard03.gameObject.SetActive(false);
                });
            }
        }

        // HARD04以外は非表示
        if(GI_BackHard04 != active) {
            if(GI_BackHard04.gameObject.activeSelf == true) {
                GI_BackHard04.DOFade(0, 0.3f).
                    OnComplete(() => {
                    GI_BackHard04.gameObject.SetActive(false);
                });
            }
        }
    }

    /// <summary>
    /// Colors every rank and score label by GL_Prefs.GL_GameMode: green for EASY, cyan for NORMAL,
    /// pink for HARD, white for any other value.
    /// </summary>
    public void SetRankingColor(GAME_MODE mode)
    {   
        Color col = Color.white;

        switch(GL_Prefs.GL_GameMode)
        {
            case GAME_MODE.EASY:
                col = new Color(36.0f/255.0f, 255.0f/255.0f, 36.0f/255.0f, 255.0f/255.0f);
            break;

            case GAME_MODE.NORMAL:
                col = new Color(36.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
            break;

            case GAME_MODE.HARD:
                col = new Color(255.0f/255.0f, 150.0f/255.0f, 200.0f/255.0f, 255.0f/255.0f);
            break;
        }

        GI_RankTitle.color = col;
        GI_RankTitleHigh.color = col;
        GI_RankText.color  = col;

        GI_ScoreTitle.color = col;
        GI_ScoreTitleHigh.color = col;
        GI_ScoreText.color = col;
    }

    /* OverRay_ランキング表示更新 */
    public void UpdateRanking()
    {
        GI_RankText.gameObject.SetActive(true);     // TAG_USER_RANKING

        // Reads the saved high score and rank for the current mode; a rank of 0 or below shows as
        // "-". On the title both go to the score and rank texts. During a game only the game-over
        // rank text changes, so the live score stays on screen.
        string str_rank = "-";
        int hiscore = 0;
        int ranking = 0;

        switch(GL_Prefs.GL_GameMode)
        {
            case GAME_MODE.EASY:
                hiscore = GL_Prefs.GL_EasyHighScore;
                ranking = GL_Prefs.GL_EasyRanking;
                break;

            case GAME_MODE.NORMAL:
                hiscore = GL_Prefs.GL_HighScore;
                ranking = GL_Prefs.GL_Ranking;
                break;

            case GAME_MODE.HARD:
                hiscore = GL_Prefs.GL_HardHighScore;
                ranking = GL_Prefs.GL_HardRanking;
                break;
        }

        // ランキング表示用文字列を作る
        if(ranking > 0)
        {
            str_rank = ranking.ToString();
        }

        if(GL_IsGameMode == false)
        {
            GI_ScoreText.text = hiscore.ToString();
            GI_RankText.text  = str_rank;
        }
        else
        {
            GI_RankGameOverText.text = str_rank;
        }
    }

    // ステージ(重力、スケール等のパラメータ設定)
    void SetStageStatus()
    {
        // Loads the current chapter's parameters, then applies world gravity, the base ball
        // weight, stage scale, panel width and layout path, all animated.
        GL_ChapterParam = PV_StageMan.GetChapterParameter(GL_Prefs.GL_CurrentChapter);  // 現在のチャプターに沿い、パラメータを取得

        // ビットの重さ&重力加速度&画面のスケーリング
        PV_BallGravity = BALL_GRAVITY.ULTRA_SLOW;
        Physics2D.gravity = new Vector2(0, PV_WorldGravity);
        float stage_scale = GL_ChapterParam.StageScale;
        // Aspect above 0.7, such as 3:4 at 0.75, keeps the chapter scale. Below 0.51 it is
        // multiplied by 0.82, so 1.0 becomes 0.82. Values in between also keep it.
        if((Camera.main.aspect > 0.7f))   // iPadはそのまま
        {
        }
        else if((Camera.main.aspect < 0.51f))   // iPhoneX
        {
            stage_scale = stage_scale * 0.82f;
        }
        PV_StageMan.SetStageScale(stage_scale, true);
        
        // The boss canvas gets the same scale as the stage, so boss visuals match the scaled play
        // area.
        GI_BossCanvas.transform.localScale = new Vector3(stage_scale, stage_scale, stage_scale);

        // BITの数
        GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);

        // レイアウトを設定
        PV_StageMan.SetLayoutPath(GL_ChapterParam.PathIndex, true);
    }

    // 走査線のサイズを決定
    public void UpdateVisibleAnchor()
    {
        // Finds the visibility line in BitBallTop's local space. The anchor's position is
        // projected onto GI_ScreenRect's plane, and the measure anchor is detached and placed at
        // that world y with x and z at 0. Reparenting with worldPositionStays true then turns the
        // same point into BitBallTop-local coordinates. The result goes to
        // CommonConsts.SetBallVisiblePosY, and spawn heights and SearchLockOn read
        // CommonConsts.GL_VisiblePosY.
        Vector3 anchorpos = Vector3.zero;

        // Canvas内での位置を格納
        RectTransformUtility.ScreenPointToWorldPointInRectangle(
            GI_ScreenRect,              // 対象のRect
            GI_VisibleAnchor.transform.position, // スクリーン座標
            Camera.main,                 // カメラ
            out anchorpos);               // Canvas空間での位置

        // 親子関係を解除してワールド座標を設定
        GI_MeasureAnchor.transform.SetParent(null);
        GI_MeasureAnchor.transform.position = new Vector3(0, anchorpos.y, 0);

        // BitBallTopの子にしてローカル座標を求める
        GI_MeasureAnchor.transform.SetParent(GI_BitBallTop.transform, true);

        CommonConsts.SetBallVisiblePosY(GI_MeasureAnchor.transform.localPosition.y);
    }

    // ステージ挙動を制御する
    public IEnumerator StageLoop()
    {
        // interval starts at CreateInterval, so the first frame that reaches the spawn step spawns
        // at once instead of waiting a full interval.
        float interval = GL_ChapterParam.CreateInterval;    // 生成間隔タイマ
        // stage_time counts down every frame but only HARD's stage-change and no-spawn checks read
        // it.
        float stage_time = 0;           // ステージ時間
        bool force_flg = false;         // 強制的に生成させるフラグ

        // Boost counters persist across spawn ticks and are reset only when a boost roll actually
        // fires.
        int boost_cnt = 0;              // ブーストの間隔
        int boost_lim = 0;              // ブーストの間隔の上限

        int count = 0;      // ビットボール生成数
        PATH_INDEX pathidx = PATH_INDEX.STAGE_01;
        float bonus_grav = -30.0f;
        float balloff_time = -1;
        bool bonus_flg = false;
        bool force_hide = false;
        bool lastboss  = false;
        bool middboss  = false;
        int midcount  = 0;
        int hard_arrow = 0;
        
        // Kill threshold for the stage the loop starts in; it is computed again whenever the
        // coroutine restarts, as after a continue.
        PV_DestroyCount = GetDestroyCount();

        switch(GL_Prefs.GL_GameMode)
        {
            case GAME_MODE.EASY:
                GL_MusicMan.PlayMusic(MUSIC_TYPE.GAME_EASY);
            break;

            case GAME_MODE.NORMAL:
                GL_MusicMan.PlayMusic(MUSIC_TYPE.GAME_NORMAL);
            break;

            case GAME_MODE.HARD:
                GL_MusicMan.PlayMusic(MUSIC_TYPE.GAME_HARD);
            break;
        }

        // モード毎に設定を取得
        if(GL_ChapterParam.Type == CHAPTER_TYPE.GAME && GL_ContinueCount == 0)
        {
            // Only a fresh GAME start reloads stage parameters. On a continue GL_ContinueCount is
            // above 0, so GL_ChapterParam keeps the values of the stage being played and HARD is
            // not reset to its first stage.
            PV_StageMan.UpdateStageParameter(GL_StageNumber - 1);   // ステージ数に応じて取得

            // ビットが可視状態にあるか
            GL_ChapterParam.BitVisible = PV_IsBitVisible;

            // HEXAかどうか
            GL_ChapterParam.HexaMode = GL_IsHexaMode;

            // HARDモード用の初期化
            if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
            {
                // HARD begins from the first layout with a 10 s timer, and UpdateHardModeParam
                // then applies the settings for the current GL_StageNumber.
                pathidx   = PATH_INDEX.STAGE_01; // ステージのオブジェクト配置
                force_hide = false;
                lastboss  = false;
                middboss  = false;
                midcount  = 0;
                hard_arrow = 0;
                stage_time = 10.0f;

                UpdateHardModeParam(
                    ref pathidx, ref lastboss, ref middboss, ref midcount,
                    ref stage_time, ref balloff_time, ref bonus_flg,
                    ref bonus_grav, ref force_hide, ref hard_arrow);
            }
        }

        // チュートリアルなら短縮
        if(GL_ChapterParam.Type == CHAPTER_TYPE.TUTORIAL)
        {
            // Start delay before play begins: 0.2 s in tutorials, 0.8 s otherwise, plus 0.4 s on a
            // fresh Easy/Normal start, 1.2 s in total.
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            yield return new WaitForSeconds(0.8f);

            // HARDとCONTINUEの時は不要
            if(GL_Prefs.GL_GameMode != GAME_MODE.HARD && GL_ContinueCount == 0)
            {
                yield return new WaitForSeconds(0.4f);
            }
        }

        // ループ開始
        while(true)
        {
            // The loop's only exit is a game over or a return to the title; every other path
            // yields one frame and loops again.
            if((PV_IsGameOver == true) || (GL_IsGameMode == false))
            {
                yield break;
            }

            // The lock-on search runs every frame before any spawning, and it adds at most one
            // lock per frame.
            SearchLockOn();     // ロックオン対象を探索
            
            if(GL_ChapterParam.Type == CHAPTER_TYPE.GAME)
            {
                PV_TotalGameDuration += Time.deltaTime; // ゲーム時間の計測
            }

            // 異常に, deltaTimeが大きい時は, 無視する
            if(Time.deltaTime < 0.2f)
            {
                // Frames longer than 0.2 s, such as the first frame after a pause or an ad, do not
                // count against the HARD stage timer.
                stage_time -= Time.deltaTime;       // ステージの時間更新
            }

            // ボス戦中の時間カウント
            if(PV_IsBossMode == true && GL_StageNumber == 9)
            {
                // Boss time accumulates only during the stage-9 boss fight.
                PV_BossTime += Time.deltaTime;
            }

            // ボーナス戦中の時間カウント
            if(PV_IsBonusStage == true)
            {
                PV_BonusTime += Time.deltaTime;
            }

            // 次のBOSS用
            if(PV_NextBossCount > 0)
            {
                PV_NextBossTime += Time.deltaTime;

                switch(PV_NextBossStage)
                {
                    // 中ボス
                    case BOSS_STAGE.MIDDLE_BOSS:
                        // A queued mini boss appears 3 s after the previous one and resizes the
                        // panel to its type.
                        if(PV_NextBossTime > 3.0f)
                        {
                            // ビットボールを生成
                            CreateBossBitBall(PV_NextBossType);
                            GL_BitPanel.SetBitCount((int)PV_NextBossType, true);

                            PV_NextBossTime = 0;
                            PV_NextBossCount--;
                            PV_IsBossMode = true;
                        }
                    break;

                    // LASTボス(順に複数のボスが出現する)
                    case BOSS_STAGE.LAST_BOSS:
                        // Last bosses appear 1.5 s apart. With three in PV_BossListCopy and two
                        // still queued the index is 3 - 2 = 1, then 3 - 1 = 2.
                        if(PV_NextBossTime > 1.5f)
                        {
                            // ビットボールを生成
                            int bossno = PV_BossListCopy.Length - PV_NextBossCount;
                            CreateBossBitBall(PV_BossListCopy[bossno]);

                            PV_NextBossTime = 0;
                            PV_NextBossCount--;
                            PV_IsBossMode = true;
                        }
                    break;
                }
            }

            // 有効なビットボール総数をカウント
            int balls = 0;
            // Active balls are counted fresh every frame; they set the spawn cap, the boost check
            // and HARD's end-of-bonus condition.
            for(int loop=0; loop<GL_Balls.Count; loop++)
            {
                if(GL_Balls[loop].gameObject.activeSelf == true)
                {
                    balls++;
                }
            }

            // ビット破壊数かボーナス時間でステージを変更
            if(GI_TestMode == false && PV_IsBossMode == false && GL_ChapterParam.Type == CHAPTER_TYPE.GAME)
            {
                // Stage changes are off in test mode, during any boss fight and in tutorial
                // chapters.
                switch(GL_Prefs.GL_GameMode)
                {
                    case GAME_MODE.EASY:
                        // Easy and Normal change stage when kills exceed PV_DestroyCount, so 11
                        // kills against 10, or when a bonus has run longer than DEF_BONUS_TIME.
                        if((GL_BallDestroyCount > PV_DestroyCount) || (PV_BonusTime > CommonConsts.DEF_BONUS_TIME))
                        {
                            // EASY
                            ChangeStageSettingsEasy();
                        }
                    break;

                case GAME_MODE.NORMAL:
                    if((GL_BallDestroyCount > PV_DestroyCount) || (PV_BonusTime > CommonConsts.DEF_BONUS_TIME))
                    {
                            // NORMAL
                            ChangeStageSettingsNormal();
                        }
                    break;

                    case GAME_MODE.HARD:
                        // HARD is timed. An ordinary stage ends when its timer is out and no boss
                        // is alive or queued. The other branch, reached during a bonus, also waits
                        // until fewer than 4 balls remain on screen.
                        if(PV_IsBonusStage == false && GL_IsGameMode == true)
                        {
                            // ステージタイマが0以下, 次ボスカウントが0, ボスモードがOFF
                            if(stage_time <= 0 && PV_NextBossCount <= 0 && PV_IsBossMode == false)
                            {
                                // HARD
                                ChangeStageSettingsHard(ref stage_time, ref balloff_time);
                            }
                        }
                        else
                        {
                            // ステージタイマが0以下, 画面内にビットが4つ未満になったら
                            if(stage_time <= 0 && balls < 4 && GL_IsGameMode == true)
                            {
                                // HARD
                                ChangeStageSettingsHard(ref stage_time, ref balloff_time);
                            }
                        }
                    break;
                }
            }

            // HARD_MODEだけ該当する
            if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
            {
                // ビットが現れない時間なら生成を止める
                if((balloff_time > 0)&&(stage_time < balloff_time))
                {
                    // balloff_time marks the last seconds without spawns: with stage_time 15 and
                    // balloff_time 3, spawning stops once fewer than 3 s remain. Stage 1 or 6 of
                    // UpdateHardModeParam, or StartBonusStage, turns it back on.
                    PV_ProduceBalls = false;
                }
            }

            // 生成しない状態ならビットは生成しない
            if(PV_ProduceBalls == false)
            {
                yield return null;
                continue;
            }

            // ビット生成タイマーの加算
            interval += Time.deltaTime;

            // One spawn tick per CreateInterval; 0.2 s at 60 fps is about every 12 frames, while
            // 0.05 s gives roughly one tick every three frames.
            if(interval < GL_ChapterParam.CreateInterval)
            {
                yield return null;
                continue;    // 生成せずにスルー
            }

            interval = 0;

            // ビットボールが減ってきたらブーストのフラグを立てる
            if(balls <= (GL_ChapterParam.CreateLimit / 2.0f))
            {
                // Boost applies when the screen holds at most half the cap: with CreateLimit 30,
                // at 15 balls or fewer.
                GL_ChapterParam.BoostFlag = true;
            }
            else
            {
                GL_ChapterParam.BoostFlag = false;
            }

            // ビットボール生成数を取得
            count = CommonConsts.GetBallCreateCount(GL_ChapterParam.CreateCount);

            // ブーストフラグが有効時の処理
            if(GL_ChapterParam.BoostFlag == true)
            {
                // Both counters count spawn ticks spent boosting; once boost_lim reaches
                // BoostIntervalLimit the next roll is forced.
                boost_cnt++;            // ブースト時に加算
                boost_lim++;            // ブースト時に加算

                if(boost_lim >= GL_ChapterParam.BoostIntervalLimit)
                {
                    force_flg = true;
                }

                if((boost_cnt >= GL_ChapterParam.BoostInterval) || (force_flg == true))
                {
                    // If the roll gives 0, the normal count spawns this interval; the counters are
                    // kept, so the next try comes sooner.
                    int boost = CommonConsts.GetBoostIsFire(GL_ChapterParam.BoostRate, GL_ChapterParam.BoostCount, force_flg);

                    // ビットを生成する場合は,カウントをリセット
                    if(boost > 0)
                    {
                        boost_lim = 0;
                        boost_cnt = 0;
                        count = boost;
                    }

                    force_flg = false;
                }
            }

            // 画面に生成できる数を超えないように減らす
            if(balls + count >= GL_ChapterParam.CreateLimit)
            {
                // Keeps the screen at or below CreateLimit: with a limit of 30 and 28 balls, a
                // count of 3 becomes 2. When balls already exceed the limit the count turns
                // negative and the step below skips the spawn.
                count = GL_ChapterParam.CreateLimit - balls;
            }

            // 生成数がなければスルー
            if(count <= 0)
            {
                yield return null;
                continue;
            }

            // ビットの生成
            for(int loop = 0; loop < count; loop++)
            {
                CreateBitBall();
            }

            // 次フレーム受け渡し
            yield return null;
        }
    }

    private void SaveCurrentGravity(float gravity)
    {
        PV_currentGravity = gravity;
    }

    /// <summary>
    /// Stage numbers above 8 print as 8, so stage 9 of lap 3 reads "STAGE 3-8".
    /// </summary>
    public string GetStageString()
    {
        int num = GL_StageNumber;

        // 8を超える場合は8として表示
        if(num > 8)
        {
            num = 8;
        }

        return "STAGE "+PV_MainStageNum+"-"+num;
    }

    // EASY難易度の出現準備
    void ChangeStageSettingsEasy()
    {
        // Advances Easy by one stage. It ends a running bonus and wraps to a new lap when the
        // stage count is passed. It then sets up bosses, the layout, the spawn cap, a bonus and
        // the stage dialog.
        int num = 0;

        // --- ステージ終了時の設定 ---
        GL_StageNumber++;

        if(PV_IsBonusStage == true)
        {
            // Ending a bonus restores the saved gravity and a real kill threshold for the stage
            // just entered; otherwise PV_DestroyCount would stay at 1000.
            PV_DestroyCount = GetDestroyCount();    // ボーナス終了後の破壊数
            PV_BonusTime = 0;           // タイマリセット
            PV_BossTime = 0;            // タイマリセット
            PV_IsBonusStage = false;    // 終了
            Physics2D.gravity = new Vector2(0, PV_currentGravity);  // 重力を戻す
        }

        GL_BallDestroyCount = 0;  // ビットが壊された回数初期化

        // メインステージの変更管理
        if(GL_StageNumber > PV_StageMan.GetStageCount())
        {
            // New lap: stage 1 again, lap + 1, and gravity more negative by GL_GravityMinus but
            // never below GL_GravityMinimum.
            GL_StageNumber = 1;
            PV_MainStageNum++;
            PV_WorldGravity -= CommonData.GL_GravityMinus;  // 重力を強めて, 早くする
            if(PV_WorldGravity < CommonData.GL_GravityMinimum)
            {
                PV_WorldGravity = CommonData.GL_GravityMinimum; // 最小値を設けている
            }

            Physics2D.gravity = new Vector2(0, PV_WorldGravity);
        }

        if(PV_MainStageNum >= 11)
        {
            // num caps the lap at 10 for the boss and mini-boss tables.
            num = 10;
        }
        else
        {
            num = PV_MainStageNum;
        }

        // ボスが生成
        if(GL_StageNumber >= 9)
        {
            // Stage 9 and above is the boss stage. Spawning stops, and leftover balls are cleared
            // without points through ClearBalls. This lap's boss types are then queued in
            // PV_BossList for WarnAndCreateBoss.
            PV_IsBossMode = true;     // BOSSMODEはON
            PV_ProduceBalls = false;  // ビット生成を止める
            ClearBalls();             // ステージ終了前にあるビットボールは破棄
            PV_BossNumList.Clear();   // 重複防止リスト初期化
            PV_BossTime = 0;
            
            BIT_TYPE[] arr = CommonConsts.GetBossTypes(num, GAME_MODE.EASY);

            for(int loop=0; loop<arr.Length; loop++)
            {
                PV_BossList.Add(arr[loop]);
            }

            StartCoroutine(WarnAndCreateBoss());
        }

        // 中ボスステージ
        if((PV_MainStageNum >= PV_StageMan.GL_BossStage) &&
           (GL_StageNumber == (int)PV_StageMan.GL_BossPath))
        {
            // Mini-boss stage, from lap GL_BossStage on at stage GL_BossPath: the boss appears at
            // once and the panel widens to its type.
            PV_IsBossMode = true;

            // mainStageに沿って, 強い敵を登場させる
            BIT_TYPE type = CommonConsts.GetMinibossType(num, GAME_MODE.EASY);
            CreateBossBitBall(type);

            GL_BitPanel.SetBitCount((int)type, true);

            // ワーニングメッセージ
            GI_AlertCon.StartAlert(AlertBoss);
        }

        // ステージ挙動を切り替えるように初期化
        PV_StageMan.UpdateStageParameter(GL_StageNumber - 1);  // ステージ数に応じて取得
        PV_StageMan.SetLayoutPath(GL_ChapterParam.PathIndex, true);    // ステージ数に応じて，パスを変更する

        // After the stage parameters are reloaded, Easy adds 10 + 2 × lap to the spawn cap, so 14
        // more on lap 2.
        GL_ChapterParam.CreateLimit += 10 + (PV_MainStageNum * 2);     // ビット生成上限値を更新

        // HEXA及びステルス解除
        GL_IsHexaMode = false;
        PV_IsBitVisible = true;

        // ビットが走査線上にある時に可視
        GL_ChapterParam.BitVisible = true;

        // ボーナスステージ
        bool bonus_start = false;
        float grav = -25.0f;

        // A bonus follows every lap change, from lap 2 at stage 1. The table picks its base
        // gravity, -36 on lap 4 for example, and laps past 12 use -40 - lap.
        if(PV_MainStageNum > 1 && GL_StageNumber == 1)
        {
            bonus_start = true;

            switch(PV_MainStageNum)
            {
                case 2:     grav = -32.0f; break;
                case 3:     grav = -34.0f; break;
                case 4:     grav = -36.0f; break;
                case 5:     grav = -38.0f; break;
                case 6:     grav = -40.0f; break;
                case 7:     grav = -42.0f; break;
                case 8:     grav = -44.0f; break;
                case 9:     grav = -46.0f; break;
                case 10:    grav = -48.0f; break;
                case 11:    grav = -50.0f; break;
                case 12:    grav = -52.0f; break;
                default:    grav = -40.0f - PV_MainStageNum; break;
            }
        }

        // The bonus is skipped when a boss has just started. Example: lap 3 gives -34, and lock-on
        // level 2 with missile level 4 gives attack 2×2 + 4 = 8. Gravity is then -34 - 8 × 0.3 =
        // -36.4. PV_WorldGravity is saved so the bonus's end can restore it.
        if(bonus_start == true && PV_IsBossMode == false && PV_IsBonusStage == false)
        {
            StartCoroutine(StartBonusStage());

            PV_DestroyCount = 1000; // ボーナス中はビット破壊数で次ステージに移らない

            // 重力加速度を保存しておいて、ボーナスが終わったら戻してやる
            SaveCurrentGravity(PV_WorldGravity);

            // ロックオン本数とミサイルスピードに応じて重力を強くする
            int attack = GL_Prefs.GL_LockOnCount * 2 + GL_Prefs.GL_MissileSpeed;
            float grav_param = 0.3f;
            Physics2D.gravity = new Vector2(0, grav - (attack * grav_param));

            // During a bonus up to 50 balls may be on screen, spawned every 0.1 s.
            GL_ChapterParam.CreateLimit = 50;                      // 最大生成上限を多くします
            GL_ChapterParam.CreateInterval = 0.1f;       // 生成間隔
        }

        // ステージ開始時の演出(ボスステージでは出さない)
        if(GL_StageNumber < 9)
        {
            // Boss stages get no stage dialog; WarnAndCreateBoss shows its own warning.
            GI_StageDialog.SetText(GetStageString());   // ステージXを描く
            GI_StageDialog.AnimationManager.PlayAnimation(0f, 0);
        }

        // The rank shown is refreshed for the score reached so far at each stage change.
        GI_RankText.text = GI_RankingManager.GetRank(GL_Prefs.GL_GameMode, GL_TotalScore);          // ユーザーランキング表示

        GL_ChapterParam.BitVisible = PV_IsBitVisible;   // 生成時のビットの可視/不可視
        GL_ChapterParam.HexaMode = GL_IsHexaMode;// HEXAモードフラグ
    }

    // NORMAL難易度の出現準備
    void ChangeStageSettingsNormal()
    {
        // Same sequence as the Easy version, with these differences: the background color changes
        // each lap, and the spawn cap grows only by the lap number. A hexa or stealth stage can
        // also start, and the bonus gravity table differs.
        int num = 0;

        // --- ステージ終了時の設定 ---
        GL_StageNumber++;

        if(PV_IsBonusStage == true)
        {
            PV_DestroyCount = GetDestroyCount();    // ボーナス終了後の破壊数
            PV_BonusTime = 0;           // タイマリセット
            PV_BossTime = 0;            // タイマリセット
            PV_IsBonusStage = false;    // 終了
            Physics2D.gravity = new Vector2(0, PV_currentGravity);  // 重力を戻す
        }

        GL_BallDestroyCount = 0;  // ビットが壊された回数初期化

        // メインステージの変更管理
        if(GL_StageNumber > PV_StageMan.GetStageCount())
        {
            GL_StageNumber = 1;
            PV_MainStageNum++;
            // The background color follows the lap number.
            PV_StageMan.SetBackColor(PV_MainStageNum, true);

            PV_WorldGravity -= CommonData.GL_GravityMinus;  // 重力を強めて, 早くする
            if(PV_WorldGravity < CommonData.GL_GravityMinimum)
            {
                PV_WorldGravity = CommonData.GL_GravityMinimum; // 最小値を設けている
            }

            Physics2D.gravity = new Vector2(0, PV_WorldGravity);
        }

        if(PV_MainStageNum >= 11)
        {
            num = 10;
        }
        else
        {
            num = PV_MainStageNum;
        }

        // ボスが生成
        if(GL_StageNumber >= 9)
        {
            PV_IsBossMode = true;     // BOSSMODEはON
            PV_ProduceBalls = false;  // ビット生成を止める
            ClearBalls();             // ステージ終了前にあるビットボールは破棄
            PV_BossNumList.Clear();   // 重複防止リスト初期化
            PV_BossTime = 0;
            
            BIT_TYPE[] arr = CommonConsts.GetBossTypes(num, GAME_MODE.NORMAL);

            for(int loop=0; loop<arr.Length; loop++)
            {
                PV_BossList.Add(arr[loop]);
            }

            StartCoroutine(WarnAndCreateBoss());
        }

        // 中ボスステージ
        if((PV_MainStageNum >= PV_StageMan.GL_BossStage) &&
           (GL_StageNumber == (int)PV_StageMan.GL_BossPath))
        {
            PV_IsBossMode = true;

            // mainStageに沿って, 強い敵を登場させる
            BIT_TYPE type = CommonConsts.GetMinibossType(num, GAME_MODE.NORMAL);
            CreateBossBitBall(type);

            GL_BitPanel.SetBitCount((int)type, true);

            // ワーニングメッセージ
            GI_AlertCon.StartAlert(AlertBoss);
        }

        // ステージ挙動を切り替えるように初期化
        PV_StageMan.UpdateStageParameter(GL_StageNumber - 1);  // ステージ数に応じて取得
        PV_StageMan.SetLayoutPath(GL_ChapterParam.PathIndex, true);    // ステージ数に応じて，パスを変更する

        // The spawn cap grows by the lap number, so 3 more on lap 3.
        GL_ChapterParam.CreateLimit += PV_MainStageNum;                // ビット生成上限値を更新
        // HEXAモード
        if((PV_MainStageNum == CommonData.GL_StageHexa) && (GL_StageNumber == (int)PV_StageMan.GL_HexaPath))
        {
            // Hexa mode starts at one lap and stage, set by CommonData.GL_StageHexa and
            // StageManager.GL_HexaPath.
            GL_IsHexaMode = true;
            GI_AlertCon.StartAlert(AlertHexaMode);
        }

        // ボーナスステージ
        bool bonus_start = false;
        float grav = -25.0f;

        if(PV_MainStageNum > 1 && GL_StageNumber == 1)
        {
            bonus_start = true;

            switch(PV_MainStageNum)
            {
                // Normal bonus gravity: -38, -41 and -44 for laps 2 to 4, then -36 climbing back
                // to -42, and -44 from lap 10 on.
                case 2:     grav = -38.0f; break;
                case 3:     grav = -41.0f; break;
                case 4:     grav = -44.0f; break;
                case 5:     grav = -36.0f; break;
                case 6:     grav = -38.0f; break;
                case 7:     grav = -40.0f; break;
                case 8:     grav = -40.0f; break;
                case 9:     grav = -42.0f; break;
                default:    grav = -44.0f; break;
            }
        }

        if(bonus_start == true && PV_IsBossMode == false && PV_IsBonusStage == false)
        {
            StartCoroutine(StartBonusStage());

            PV_DestroyCount = 1000; // ボーナス中はビット破壊数で次ステージに移らない

            // 重力加速度を保存しておいて、ボーナスが終わったら戻してやる
            SaveCurrentGravity(PV_WorldGravity);

            // ロックオン本数とミサイルスピードに応じて重力を強くする
            int attack = GL_Prefs.GL_LockOnCount * 2 + GL_Prefs.GL_MissileSpeed;
            float grav_param = 0.3f;

            Physics2D.gravity = new Vector2(0, grav - (attack * grav_param));

            GL_ChapterParam.CreateLimit = 50;               // 最大生成上限を多くします
            GL_ChapterParam.CreateInterval = 0.1f;     // 生成間隔
        }

        // ステルスステージ
        if(PV_MainStageNum == CommonData.GL_StageStealth && GL_StageNumber == (int)PV_StageMan.GL_StealthPath)
        {
            // Stealth stage: balls spawn invisible, and PV_IsBitVisible keeps that choice, so the
            // copy at the end of the method preserves it.
            GL_ChapterParam.BitVisible = false;   // 生成時に不可視を指定
            PV_IsBitVisible = false;
            GI_AlertCon.StartAlert(AlertStealthMode);
        }

        // ステージ開始時の演出(ボスステージでは出さない)
        if(GL_StageNumber < 9)
        {
            GI_StageDialog.SetText(GetStageString());   // ステージXを描く
            GI_StageDialog.AnimationManager.PlayAnimation(0f, 0);
        }

        GI_RankText.text = GI_RankingManager.GetRank(GL_Prefs.GL_GameMode, GL_TotalScore);          // ユーザーランキング表示

        GL_ChapterParam.BitVisible = PV_IsBitVisible;   // 生成時のビットの可視/不可視
        GL_ChapterParam.HexaMode = GL_IsHexaMode;// HEXAモードフラグ
    }

    // HARD難易度の出現準備
    void ChangeStageSettingsHard(ref float stage_time, ref float balloff_time)
    {
        // HARD advances on a timer, eight stages per lap. Every spawn parameter is reset here,
        // then UpdateHardModeParam sets what the new stage needs. It returns the layout, boss
        // plan, timer, no-spawn window and bonus gravity through the ref arguments.
        int num;        // ボス種別の取得に使う値
        
        // --- ステージ終了時の設定 ---
        GL_StageNumber++;   // 増加

        // 通常ステージに戻してあげる
        if(PV_IsBonusStage == true)
        {
            PV_BonusTime = 0;                       // タイマリセット
            PV_BossTime = 0;                        // タイマリセット
            PV_IsBonusStage = false;                // 終了
            Physics2D.gravity = new Vector2(0, PV_currentGravity); // 重力を戻す
        }

        GL_BallDestroyCount = 0;                    // ビットが壊された回数初期化

        // メインステージの変更管理
        if(GL_StageNumber > 8)                      // HARDは8ステージで一周
        {
            // Lap change: stage 1 again, and the background switches for laps 2, 3 and 4.
            GL_StageNumber = 1;
            PV_MainStageNum++;                      // 増加

            switch(PV_MainStageNum)
            {
                case 2: ActivateBackground(GL_Prefs.GL_GameMode, 1); break;
                case 3: ActivateBackground(GL_Prefs.GL_GameMode, 2); break;
                case 4: ActivateBackground(GL_Prefs.GL_GameMode, 3); break;
            }
            
            // HARD gravity grows by GL_GravityMinus plus 0.3 each lap, with a floor at
            // GL_GravityMinimum - 4.
            PV_WorldGravity -= CommonData.GL_GravityMinus;
            PV_WorldGravity += -0.3f;               // HARDだけ、さらに重力を強める
            
            if(PV_WorldGravity < (CommonData.GL_GravityMinimum + -4.0f))       // HARDの最小値は-4だけ強い
            {
                PV_WorldGravity = CommonData.GL_GravityMinimum + -4.0f;
            }

            // 重力加速度の編集
            Physics2D.gravity = new Vector2(0, PV_WorldGravity);
        }

        // HARD boss tables use laps 1 to 5; every later lap uses 5.
        if(PV_MainStageNum > 5)
        {
            num = 5;
        }
        else
        {
            num = PV_MainStageNum;
        }

        // HARD難易度はすべてのパラメータをここで再設定
        GL_ChapterParam.BallGravity  = BALL_GRAVITY.NORMAL;
        GL_ChapterParam.BallBounce   = BALL_BOUNCE.LITTLE_BOUND;
        GL_ChapterParam.CreateCount  = BALL_CREATE.CREATE_1to3;
        GL_ChapterParam.CreateInterval = 0.1f;
        GL_ChapterParam.CreateLimit  = 40;
        GL_ChapterParam.BoostRate    = BOOST_RATE.BOOST_PER_30;
        GL_ChapterParam.BoostCount   = BOOST_CREATE.CREATE_2to6;

        PATH_INDEX path = PATH_INDEX.STAGE_01;
        float grav      = -30.0f;
        bool bonus_start = false;
        bool force_hide = false;
        bool lastboss = false;
        bool middle_boss = false;
        int mi_boss_cnt = 0;
        int hard_arrow = 0;

        // -1 means no no-spawn window; UpdateHardModeParam sets 3 s for stages 5 and 8.
        balloff_time = -1;  // 消去時間をリセット(-1は無い判断)

        // ステージ数に応じて難易度更新
        UpdateHardModeParam(ref path, ref lastboss, ref middle_boss, ref mi_boss_cnt, ref stage_time, ref balloff_time, ref bonus_start, ref grav, ref force_hide, ref hard_arrow);

        // LASTボス戦
        if(lastboss == true)
        {
            // Stage 7 last boss: spawning stops and the queue is zeroed. WarnAndCreateBoss then
            // spawns the first boss and queues the rest through PV_NextBossCount.
            PV_NextBossStage = BOSS_STAGE.LAST_BOSS;      // コンテニュー用
            PV_IsBossMode = true;     // BOSSMODEはON
            PV_ProduceBalls = false;  // ビット生成を止める
            PV_BossNumList.Clear();   // 重複防止リスト初期化
            PV_BossTime = 0;
            
            BIT_TYPE[] arr = CommonConsts.GetBossTypes(num, GAME_MODE.HARD);

            for(int loop=0; loop<arr.Length; loop++)
            {
                PV_BossList.Add(arr[loop]);
            }

            PV_NextBossCount = 0;

            StartCoroutine(WarnAndCreateBoss());
        }

        // 中ボス戦
        if(middle_boss == true)
        {
            // Stages 2, 4 and 5 spawn one mini boss now, and mi_boss_cnt more follow from
            // StageLoop 3 s apart: two in all on stages 2 and 4, three on stage 5.
            PV_NextBossStage = BOSS_STAGE.MIDDLE_BOSS;    // コンテニュー用
            PV_IsBossMode = true;
            BIT_TYPE type = CommonConsts.GetMinibossType(num, GAME_MODE.HARD);
            CreateBossBitBall(type);

            GL_BitPanel.SetBitCount((int)type, true);

            PV_NextBossCount = mi_boss_cnt;
            PV_NextBossTime = 0.0f;
            PV_NextBossType = type;                                   // コンテニュー動作のため保持しておく
        }

        // ステージ構成物の変更
        force_hide = true;
        // The layout moves to the new path with a duration argument of 5 and the stage's arrow
        // index.
        PV_StageMan.SetLayoutPathWithDuration(path, 5, force_hide, hard_arrow);

        // HEXAモード
        if((PV_MainStageNum == 1) && (GL_StageNumber == 3))
        {
            // HARD enters hexa mode only at lap 1, stage 3.
            GL_IsHexaMode = true;
            GI_AlertCon.StartAlert(AlertHexaMode);
        }

        // ボーナスステージ
        if(bonus_start == true && PV_IsBossMode == false && PV_IsBonusStage == false)
        {
            StartCoroutine(StartBonusStage());

            PV_DestroyCount = 1000; // ボーナス中はビット破壊数で次ステージに移らない

            // 重力加速度を保存しておいて、ボーナスが終わったら戻してやる
            SaveCurrentGravity(PV_WorldGravity);

            // HARD bonus gravity comes straight from UpdateHardModeParam as -40 - lap, so -42 on
            // lap 2, with no upgrade adjustment.
            Physics2D.gravity = new Vector2(0, grav);

            // 生成数、生成間隔を強めた演出に
            GL_ChapterParam.CreateLimit = 40;
            GL_ChapterParam.CreateInterval = 0.05f;
        }

        // ステージ開始時の演出
        if(GL_StageNumber < 8)
        {
            // Stage 8, the HARD bonus, shows no stage dialog.
            GI_StageDialog.SetText(GetStageString());   // ステージXを描く
            GI_StageDialog.AnimationManager.PlayAnimation(0f, 0);
        }

        GI_RankText.text = GI_RankingManager.GetRank(GL_Prefs.GL_GameMode, GL_TotalScore);          // ユーザーランキング表示

        // HARD balls always spawn invisible.
        GL_ChapterParam.BitVisible = false;   // HARDモードはBITは不可視状態
        PV_IsBitVisible = false;
        GL_ChapterParam.BitVisible = PV_IsBitVisible;   // 生成時のビットの可視/不可視

        GL_ChapterParam.HexaMode = GL_IsHexaMode;// HEXAモードフラグ
    }

    // HARDのステージ番号によりパラメータを変更
    void UpdateHardModeParam(ref PATH_INDEX pathidx, ref bool lastboss, ref bool middboss, ref int midcount,
             ref float stage_time, ref float balloff_time, ref bool bonus_flg, ref float bonus_grav,
             ref bool force_hide, ref int hard_arrow)
    {
        // Per-stage table for HARD keyed by GL_StageNumber 1 to 8; any other number changes
        // nothing. It sets the stage timer, layout path, ball weight and bounce, and spawn rate
        // and cap. It also requests mini bosses, the last boss, shields or the bonus through the
        // ref arguments.
        switch(GL_StageNumber)
        {
            case 1:
                SoundPlayer.PlaySE(SOUND_TYPE.MoveStage);

                // Stage 1 turns spawning back on, since the previous stage-8 no-spawn window left
                // it off, and removes the shields.
                PV_ProduceBalls     = true;
                stage_time      = 10.0f;
                pathidx         = PATH_INDEX.STAGE_01;

                // ビット生成時のパラメータ
                GL_ChapterParam.BallGravity    = BALL_GRAVITY.FAST;
                GL_ChapterParam.BallBounce     = BALL_BOUNCE.HARD_BOUND;

                // 生成間隔の時間と上限
                GL_ChapterParam.CreateInterval = 0.05f;
                GL_ChapterParam.CreateLimit    = 30;

                // ギミックを消滅
                PV_StageHardCon.TerminateStage();
            break;

            case 2:
                SoundPlayer.PlaySE(SOUND_TYPE.MoveStage);

                // ミニボスの番号リストを初期化
                PV_BossNumList.Clear();

                // Before a mini-boss stage the used boss numbers are forgotten, so numbers can
                // repeat across stages but not within one.
                stage_time      = 15.0f;
                pathidx         = PATH_INDEX.STAGE_02;
                middboss        = true;     // ミニボスのエントリ
                midcount        = 1;        // ミニボスの登場回数

                // ビット生成時のパラメータ
                GL_ChapterParam.BallGravity    = BALL_GRAVITY.VERY_FAST;
                GL_ChapterParam.BallBounce     = BALL_BOUNCE.NORMAL_BOUND;

                // 生成間隔の時間と上限
                GL_ChapterParam.CreateInterval = 0.05f;
                GL_ChapterParam.CreateLimit    = 30;
            break;

            case 3:
                SoundPlayer.PlaySE(SOUND_TYPE.MoveStage);

                stage_time      = 10.0f;
                pathidx         = PATH_INDEX.STAGE_04;

                // ビット生成時のパラメータ
                GL_ChapterParam.BallGravity     = BALL_GRAVITY.NORMAL;
                GL_ChapterParam.BallBounce      = BALL_BOUNCE.NORMAL_BOUND;
                GL_ChapterParam.CreateCount     = BALL_CREATE.CREATE_1;
                GL_ChapterParam.CreateInterval  = 0.2f;
                // The cap grows with the lap, 17 on lap 2, and the panel returns to the default
                // width after stage 2's mini bosses.
                GL_ChapterParam.CreateLimit     = 15 + PV_MainStageNum;

                // ビットの数を戻す
                GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);
            break;

            case 4:
                SoundPlayer.PlaySE(SOUND_TYPE.MoveStage);

                // ミニボスの番号リストを初期化
                PV_BossNumList.Clear();

                stage_time      = 10.0f;
                pathidx         = PATH_INDEX.STAGE_05;
                middboss        = true;     // ミニボスのエントリ
                midcount        = 1;        // ミニボスの登場回数

                // ビット生成時のパラメータ
                GL_ChapterParam.BallGravity     = BALL_GRAVITY.VERY_SLOW;
                GL_ChapterParam.BallBounce      = BALL_BOUNCE.LITTLE_BOUND;
                GL_ChapterParam.CreateCount     = BALL_CREATE.CREATE_1to2;
                GL_ChapterParam.CreateInterval  = 0.2f;
                GL_ChapterParam.CreateLimit     = 13 + PV_MainStageNum;
            break;

            case 5:
                SoundPlayer.PlaySE(SOUND_TYPE.MoveStage);

                stage_time      = 15.0f;
                // Stage 5: 15 s, and the last 3 s spawn nothing, which leaves time to clear the
                // screen before the shields of stage 6.
                balloff_time    = 3.0f;    // 残りX[sec]はビットを生成しない
                pathidx         = PATH_INDEX.STAGE_06;
                middboss       = true;         // ミニボスのエントリ
                midcount        = 2;        // ミニボスの登場回数

                // ビット生成時のパラメータ
                GL_ChapterParam.BallGravity    = BALL_GRAVITY.ULTRA_SLOW;
                GL_ChapterParam.BallBounce     = BALL_BOUNCE.LITTLE_BOUND;
                GL_ChapterParam.CreateCount    = BALL_CREATE.CREATE_1to2;
                GL_ChapterParam.CreateInterval = 0.2f;
                GL_ChapterParam.CreateLimit    = 16 + PV_MainStageNum;
            break;

            case 6:
                // Stage 6 adds shields: horizontally moving pins on laps 1 and 2, vertical ones
                // afterwards.
                SoundPlayer.PlaySE(SOUND_TYPE.AppearShield);

                stage_time      = 15.0f;
                force_hide      = true;
                PV_ProduceBalls = true;

                switch(PV_MainStageNum)
                {
                    case 1:
                    case 2:
                        pathidx         = PATH_INDEX.STAGE_09;

                        // ビット生成時のパラメータ
                        GL_ChapterParam.BallGravity    = BALL_GRAVITY.ULTRA_FAST;
                        GL_ChapterParam.BallBounce     = BALL_BOUNCE.HARD_BOUND;
                        GL_ChapterParam.CreateCount    = BALL_CREATE.CREATE_1to2;
                        GL_ChapterParam.CreateInterval = 0.2f;
                        GL_ChapterParam.CreateLimit    = 15 + (PV_MainStageNum * 2);

                        // シールドの生成
                        PV_StageHardCon.SetHardPins(PINS_TYPE.MOVE_HORIZ);
                    break;

                    default:
                        pathidx         = PATH_INDEX.STAGE_09;

                        // ビット生成時のパラメータ
                        GL_ChapterParam.BallGravity    = BALL_GRAVITY.ULTRA_FAST;
                        GL_ChapterParam.BallBounce     = BALL_BOUNCE.HARD_BOUND;
                        GL_ChapterParam.CreateCount    = BALL_CREATE.CREATE_1to2;
                        GL_ChapterParam.CreateInterval = 0.2f;
                        GL_ChapterParam.CreateLimit    = 13 + PV_MainStageNum;

                        // シールドの生成
                        PV_StageHardCon.TerminateStage();
                        PV_StageHardCon.SetHardPins(PINS_TYPE.MOVE_VERT);
                    break;
                }
            break;

            case 7:
                SoundPlayer.PlaySE(SOUND_TYPE.MoveStage);

                // ミニボスの番号リストを初期化
                PV_BossNumList.Clear();

                // Stage 7 clears the balls and shields for the last boss; its 2 s timer only
                // matters once every boss is gone.
                hard_arrow = 1;
                stage_time      = 2.0f;
                pathidx         = PATH_INDEX.STAGE_09;
                lastboss        = true;     // LASTボスのエントリ

                // シールドを終了後、ボス登場
                PV_StageHardCon.TerminateStage();

                // ビットボールをクリアー
                ClearBalls();
            break;

            case 8:
                // ボーナスステージ
                bonus_flg       = true;
                bonus_grav      = -40.0f-PV_MainStageNum;

                hard_arrow = 2;
                stage_time      = 10.0f;
                balloff_time    = 3.0f;    // 残りX[sec]はビットを生成しない
                force_hide      = true;
                pathidx         = PATH_INDEX.STAGE_09;

                switch(PV_MainStageNum)
                {
                    case 1:
                    case 4:
                        PV_StageHardCon.SetHardPins(PINS_TYPE.BROKEN_SHIELD_01); // 壊れたシールド
                    break;

                    case 2:
                    case 5:
                        PV_StageHardCon.SetHardPins(PINS_TYPE.BROKEN_SHIELD_02); // 壊れたシールド
                    break;

                    case 3:
                    case 6:
                        PV_StageHardCon.SetHardPins(PINS_TYPE.BROKEN_SHIELD_03); // 壊れたシールド
                    break;

                    default:
                        PV_StageHardCon.SetHardPins(PINS_TYPE.BROKEN_SHIELD_01); // 壊れたシールド
                    break;
                }

                GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);
            break;
        }
    }

    int GetDestroyCount()
    {
        // Kill threshold is the stage base plus lap × rate: stage 5 on lap 3 needs 18 + 3×2 = 24,
        // and because StageLoop compares with greater-than the stage changes on the 25th kill.
        int num = 10;
        int rate = 0;

        // ステージ番号に応じて次のステージへ移る破壊数を決める
        switch(GL_StageNumber)
        {
            case 1: num = 10; break;
            case 2: num = 12; rate = 1; break;
            case 3: num = 14; rate = 1; break;
            case 4: num = 16; rate = 1; break;
            case 5: num = 18; rate = 2; break;
            case 6: num = 24; rate = 2; break;
            case 7: num = 30; rate = 3; break;
            case 8: num = 40; rate = 4; break;
            default: num = 50; rate = 4; break;
        }

        num += PV_MainStageNum * rate;  // 少しずつ破壊数を増やす

        return num;
    }

    // 一時停止を解除（Invokeで時間差）
    void AlertBoss()
    {
        // Passed to GI_AlertCon.StartAlert; shows the boss warning and schedules Time.timeScale
        // back to 1 after 0.25 s.
        GI_BossWarning.gameObject.SetActive(true);
        GI_BossWarning.AnimationManager.PlayAnimation(0f, 0);

        // 時間軸を元に戻す
        Invoke("SetNormalTimeScale", 0.25f);
    }

    // 一時停止を解除（Invokeで時間差）
    void AlertHexaMode()
    {
        // 表示済みならワーニング表示
        if(GL_Prefs.GL_PopupDispHexa == POPUP_DISP.DONT_SEE)
        {
            // Only the short warning appears once the first-time popup has been set to DONT_SEE.
            // Otherwise the WARN_HEXA popup opens and this method schedules no time-scale reset.
            GI_HexaWarning.gameObject.SetActive(true);
            GI_HexaWarning.AnimationManager.PlayAnimation(0f, 0);

            // 時間軸を元に戻す
            Invoke("SetNormalTimeScale", 0.25f);
        }
        else
        {
            PV_PopupMan.OpenPanel(POPUP_TYPE.WARN_HEXA);    // 初回表示演出を表示
        }
    }

    // 一時停止を解除（Invokeで時間差）
    void AlertStealthMode()
    {
        // 表示済みならワーニング表示
        if(GL_Prefs.GL_PopupDispStealth == POPUP_DISP.DONT_SEE)
        {
            // Same pattern as AlertHexaMode, with the stealth warning and the WARN_STEALTH popup.
            GI_StealthWarning.gameObject.SetActive(true);
            GI_StealthWarning.AnimationManager.PlayAnimation(0f, 0);

            // 時間軸を元に戻す
            Invoke("SetNormalTimeScale", 0.25f);
        }
        else
        {
            PV_PopupMan.OpenPanel(POPUP_TYPE.WARN_STEALTH);    // 初回表示演出を表示
        }
    }

    // 時間軸を元に戻す
    void SetNormalTimeScale()
    {
        // Called only through Invoke by its name as a string, so renaming the method needs the
        // same change in every Invoke call.
        Time.timeScale = 1.0f;
    }

    // BALL_1-15を生成する
    public void CreateBitBall()
    {
        // Spawns one normal ball, reusing an inactive pooled ball of the same BIT_TYPE when one
        // exists.
        GameObject ball = null;
        BIT_TYPE bittype = BIT_TYPE.BIT_1;

        // ビットボールの番号を取得
        int num = CommonConsts.GetBallNumber(GL_ChapterParam, GL_Prefs.GL_GameMode, PV_MainStageNum, GL_StageNumber, PV_IsBonusStage);

        // 番号に応じたPrefabを選択
        if(num <= 1)
        {
            // The prefab is chosen by how many bits the number needs: 1 uses BIT_1, 2 to 3 BIT_2,
            // 4 to 7 BIT_3, and 8 to 15 BIT_4; so 6 uses prefab 3.
            ball = GI_BallPrefab1; // 1
        }
        else if(num <= 3)
        {
            bittype = BIT_TYPE.BIT_2;
            ball = GI_BallPrefab2; // 3
        }
        else if(num <= 7)
        {
            bittype = BIT_TYPE.BIT_3;
            ball = GI_BallPrefab3; // 7
        }
        else if(num <= 15)
        {
            bittype = BIT_TYPE.BIT_4;
            ball = GI_BallPrefab4; // 15
        }

        // 既存のボールに余力があれば利用する
        GameObject newball = null;
        bool existFlag = false;

        // 生成済みのボールを走査する
        for(int loop=0; loop<GL_Balls.Count; loop++)
        {
            // 非アクティブで同じBIT_TYPEなら再利用する
            if(GL_Balls[loop].gameObject.activeSelf==false && GL_Balls[loop].GL_BitType==bittype)
            {
                newball = GL_Balls[loop].gameObject;
                existFlag = true;
                break;
            }
        }
        
        // Only a newly instantiated ball gets a new destroy effect; a reused ball keeps the effect
        // it was given when it was created.
        ParticleSystem partDestroy = null;
        // NULLなら新たに生成する
        if(newball == null)
        {
            newball = Instantiate(ball); // 生成
            newball.transform.SetParent(GI_BitBallTop.transform, false);

            // 壊れたエフェクト読み込み
            GameObject effect = Instantiate(GI_BallDestroyPrefab);
            effect.transform.SetParent(GI_StageTop.transform, false);
            partDestroy = effect.GetComponent<ParticleSystem>();
        }
        
        newball.name = "BALL["+PV_TotalBallCount.ToString()+"]";   // クローン名に連番を含める

        // 初期値生成
        BALL_GRAVITY ballGravity = PV_BallGravity;

        // After lap 1, Easy and Normal ignore the chapter's ball weight: VERY_SLOW on laps 2 to 4
        // and SLOW from lap 5. HARD always uses its stage setting.
        if(GL_Prefs.GL_GameMode != GAME_MODE.HARD)
        {
            switch(PV_MainStageNum)
            {
                case 1: ballGravity = GL_ChapterParam.BallGravity; break;
                case 2: ballGravity = BALL_GRAVITY.VERY_SLOW; break;
                case 3: ballGravity = BALL_GRAVITY.VERY_SLOW; break;
                case 4: ballGravity = BALL_GRAVITY.VERY_SLOW; break;
                default: ballGravity = BALL_GRAVITY.SLOW; break;
            }
        }
        else
        {
            ballGravity = GL_ChapterParam.BallGravity;
        }

        // ランダムに重さを変更
        int rand_val = UnityEngine.Random.Range(0, 100);
        // Random extra weight: rolls 0 to 4 add three steps, 5 to 14 add two, 15 to 29 add one,
        // and 30 to 99 add none. The result is then clamped at ULTRA_FAST.
        if(rand_val < 5)
        {
            // 5%
            ballGravity += 3;
        }
        else if(rand_val < 15)
        {
            // 10%
            ballGravity += 2;
        }
        else if(rand_val < 30)
        {
            // 15%
            ballGravity += 1;
        }

        // 最大値を超えない処理
        if(ballGravity >= (BALL_GRAVITY.ULTRA_FAST))
        {
            ballGravity = BALL_GRAVITY.ULTRA_FAST;
        }

        // 重力スケール
        Rigidbody2D ball_rigid = newball.GetComponent<Rigidbody2D>();
        ball_rigid.gravityScale = CommonConsts.GetBallGravity(ballGravity, GL_Prefs.GL_GameMode);

        // Bounciness is written to the body's sharedMaterial, which every body using that material
        // asset shares, so the latest spawn's bounce setting applies to all of them.
        PhysicsMaterial2D ball_material = ball_rigid.sharedMaterial;

        // 跳ね返り係数
        ball_material.bounciness = CommonConsts.GetBallBounce(GL_ChapterParam.BallBounce);

        // 生成位置
        ball_rigid.velocity = Vector2.zero;
        // Spawn x lies in -2.5 to 2.5, and y lies 1, 2 or 3 units above the visibility line, since
        // the integer Random.Range excludes its upper bound 4.
        newball.transform.localPosition = new Vector3(UnityEngine.Random.Range(-2.5f, 2.5f), CommonConsts.GL_VisiblePosY+UnityEngine.Random.Range(1,4), 0);   // x, 高さ, z

        // 角速度
        ball_rigid.angularVelocity = UnityEngine.Random.Range(-30.0f, 30.0f);

        // 初速
        float speed_x = UnityEngine.Random.Range(1.0f, 4.0f) * 2;  // 2.0f-8.0f
        // Horizontal speed is 2 to 8 to the right, and a roll of 81 to 99 turns it left. The
        // vertical starting force is -3 to -1.
        if(UnityEngine.Random.Range(0,100) > 80)
        {
            speed_x *= -1;     // 20%で逆向き
        }

        Vector2 init_force = new Vector2(speed_x, UnityEngine.Random.Range(-3.0f,-1.0f));

        // GL_BossMode is cleared before InitBitBall because the pooled object may last have been a
        // BIT_4 boss.
        BitBallController conBit = newball.GetComponent<BitBallController>();
        conBit.GL_BossMode = false;
        conBit.InitBitBall(this, GI_BitBallTop, this.GI_BitRobo.transform.position, num,
                GL_ChapterParam, init_force, GI_BossCanvas, PV_StageHardCon);

        if(partDestroy != null)
        {
            conBit.GL_DestroyEffect = partDestroy;
        }

        // 新規ならAdd
        if(existFlag == false)
        {
            // Only new objects join the pool; reused ones are already in it.
            GL_Balls.Add(conBit);
        }
        
        PV_TotalBallCount++;    // BITBALL連番を加算
    }

    // BOSS_BITBALL生成する
    void CreateBossBitBall(BIT_TYPE type)
    {
        // Draws a boss number not yet in PV_BossNumList, then spawns or reuses a ball of that
        // type. It adds destroy effects if they are missing and records the type in PV_BossList as
        // a live boss.
        int num = 0; // ボスの番号
        int rand_count = 0;

        // 重複しない番号が得られるまで繰り返す
        while(true)
        {
            if(GL_IsHexaMode == true)
            {
                // Hexa bosses build an 8-bit number from two hex digits, up in the high nibble and
                // down in the low. If both digits came out below 10, one of them is pushed to 10
                // to 15, so at least one digit shows as a letter. Up 3 and down 15 give 3×16 + 15
                // = 63.
                int up = 0;
                int down = 0;

                switch(type)
                {
                    case BIT_TYPE.BIT_5:
                        // On HARD, about 60% of BIT_5 bosses are fixed at up 1, down 15, which is
                        // 31; other BIT_5 bosses use up 1 with a random low digit from 10 to 15.
                        if((GL_Prefs.GL_GameMode == GAME_MODE.HARD) &&
                           (UnityEngine.Random.Range(0,100) > 40))  //60%
                        {
                            up = 1;     // 0001
                            down = 15;
                        }
                        else
                        {
                            up = 1;     // 0001
                            down = UnityEngine.Random.Range(10,16);
                        }
                    break;

                    case BIT_TYPE.BIT_6:
                        if((GL_Prefs.GL_GameMode == GAME_MODE.HARD) &&
                           (UnityEngine.Random.Range(0,100) > 40))
                        {
                            up = 3;     // 0011
                            down = 15;
                        }
                        else
                        {
                            up = UnityEngine.Random.Range(2,4);  // (2,3)
                            down = UnityEngine.Random.Range(10, 16);
                        }
                    break;

                    case BIT_TYPE.BIT_8:
                        up = UnityEngine.Random.Range(4,16);
                        down = UnityEngine.Random.Range(0, 16);
                    break;
                }

                // 両方とも小さい状態を防ぎます
                if((down < 10) && (up < 10))
                {
                    if(UnityEngine.Random.Range(0,100) > 50)
                    {
                        up = UnityEngine.Random.Range(10, 16);   // < 16
                    }
                    else
                    {
                        down = UnityEngine.Random.Range(10, 16); // < 16
                    }
                }

                num = (up << 4) + (down);   // 上位4bitと下位4bitを結合
            }
            else
            {
                // Easy/Normalは簡素なアルゴリズム
                if(type == BIT_TYPE.BIT_4) // bit04
                {
                    // An Easy/Normal BIT_4 boss is any 4-bit number with the top bit set, 8 to 15.
                    num = UnityEngine.Random.Range(8,16);
                }
                else
                {
                    // ステージが進むほど立つビットを増やす
                    int min = 1;
                    int max = 4;
                    int rand = 0;
                    // Other types start from their top bit, 16, 32 or 128, and add min further
                    // distinct bits drawn from [rand, max). Later laps raise min, and rand 1 keeps
                    // bit 0 out of the draw. Example: BIT_6 on lap 6 at stage 9 has min 2, rand 1
                    // and max 5, so it draws two of bits 1 to 4, 32 + 4 + 2 = 38, and bit 0 may
                    // then make it 39.
                    if(type == BIT_TYPE.BIT_8)
                    {
                        min = 2;
                    }

                    if(PV_MainStageNum <= 3)
                    {
                        rand = 0;
                    }
                    else if(PV_MainStageNum <= 5)
                    {
                        rand = 1;
                    }
                    else if(PV_MainStageNum <= 8)
                    {
                        rand = 1;
                        min++;
                    }
                    else
                    {
                         rand = 1;
                        min += 2;
                    }

                    switch(type)
                    {
                        case BIT_TYPE.BIT_5:
                            // BIT_5 ignores the lap adjustments: exactly one extra bit from bits 0
                            // to 3, or 1 to 3 when rand is 1.
                            num = 16;
                            max = 4;
                            min = 1;
                        break;

                        case BIT_TYPE.BIT_6:
                            num = 32;
                            max = 5;
                        break;

                        case BIT_TYPE.BIT_8:
                            num = 128;
                            max = 8;
                            rand = 0;
                        break;
                    }

                    // Before stage 8, rand is 0, so bit 0 may be drawn and is never added
                    // afterwards; only the stage-9 boss fight uses the extra low-bit rule.
                    if(GL_StageNumber < 8)
                    {
                        rand = 0;
                    }

                    int loop = 0;

                    while(loop < min)
                    {
                        // A bit already set is drawn again without counting, so the loop ends
                        // after min new bits; for BIT_8 the preset bit 7 is among those skipped.
                        int bit_pos = UnityEngine.Random.Range(rand, max);

                        // 重複回避
                        if((num & (1 << bit_pos)) != 0)
                        {
                            continue;
                        }

                        // bitShift後に or で結合
                        num = num | (1 << bit_pos);
                        loop++;
                    }

                    // 最下位ビットを追加する場合がある
                    if(rand > 0)
                    {
                        // A roll above 50 out of 0 to 99 adds bit 0 when rand kept it out of the
                        // draw.
                        int rand_add = UnityEngine.Random.Range(0, 100);
                        if(rand_add > 50)   // 50%
                        {
                            num = num | (1 << 0);
                        }
                    }
                }
            }

            // 重複防止処理
            if(PV_BossNumList.Contains(num) == false)
            {
                // Up to 101 draws are tried; if every one repeats a number already in use, the
                // method returns without creating a boss.
                break;
            }

            rand_count++;
            if(rand_count > 100)
            {
                return; // 生成しない
            }
        }

        PV_BossNumList.Add(num);    // 重複防止リストに登録

        // 既存のボールに余力があれば利用する
        GameObject newball = null;
        bool existFlag = false;

        // 生成済みのボールを走査する
        for(int loop=0; loop<GL_Balls.Count; loop++)
        {
            // 非アクティブで同じBIT_TYPEなら再利用する
            if(GL_Balls[loop].gameObject.activeSelf==false && GL_Balls[loop].GL_BitType==type)
            {
                newball = GL_Balls[loop].gameObject;
                existFlag = true;
                break;
            }
        }

        ParticleSystem partDestroy = null, partDestroyBoss = null;
        if(newball == null)
        {
            // A new object is instantiated from the prefab for the type only when no inactive
            // pooled ball of that type exists.
            GameObject ball = null;
            switch(type)
            {
                case BIT_TYPE.BIT_4: ball = GI_BallPrefab4; break;
                case BIT_TYPE.BIT_5: ball = GI_BallPrefab5; break;
                case BIT_TYPE.BIT_6: ball = GI_BallPrefab6; break;
                case BIT_TYPE.BIT_8: ball = GI_BallPrefab8; break;
            }

            newball = Instantiate(ball); // 生成
            newball.transform.SetParent(GI_BitBallTop.transform, false);
        }

        // ビットボールの生成位置
        float posx = UnityEngine.Random.Range(0.5f, 2.2f);
        if(UnityEngine.Random.Range(0,100) > 50)
        {
            posx *= -1; // 左右逆にする
        }

        newball.transform.localPosition = new Vector3(posx, CommonConsts.GL_VisiblePosY+0.5f, 0);   // x, 高さ, z

        // 重さ
        BALL_GRAVITY ballGravity = BALL_GRAVITY.NORMAL;

        // モードに応じて異なります
        switch(GL_Prefs.GL_GameMode)
        {
            // Easy boss weight by lap: ULTRA_SLOW on lap 1, VERY_SLOW on laps 2 and 3, SLOW on
            // laps 4 and 5, NORMAL afterwards. The other modes use the chapter setting.
            case GAME_MODE.EASY:
                if(PV_MainStageNum < 2)
                {
                    ballGravity = BALL_GRAVITY.ULTRA_SLOW;
                }
                else if(PV_MainStageNum < 4)
                {
                    ballGravity = BALL_GRAVITY.VERY_SLOW;
                }
                else if(PV_MainStageNum < 6)
                {
                    ballGravity = BALL_GRAVITY.SLOW;
                }
                else
                {
                    ballGravity = BALL_GRAVITY.NORMAL;
                }
            break;

            case GAME_MODE.NORMAL:
                ballGravity = GL_ChapterParam.BallGravity;
                break;

            case GAME_MODE.HARD:
                ballGravity = GL_ChapterParam.BallGravity;
                break;
        }

        Rigidbody2D ball_rigid = newball.GetComponent<Rigidbody2D>();
        // Boss gravity scale is always looked up with GAME_MODE.NORMAL, whatever mode is being
        // played.
        ball_rigid.gravityScale = CommonConsts.GetBallGravity(ballGravity, GAME_MODE.NORMAL);

        BitBallController conBoss = newball.GetComponent<BitBallController>();
        conBoss.InitBitBall(this, GI_BitBallTop, this.GI_BitRobo.transform.position,
                 num, GL_ChapterParam, Vector2.zero, GI_BossCanvas, PV_StageHardCon);

        // エフェクトが無い場合にのみ作る
        if(conBoss.GL_DestroyEffect == null)
        {
            // Effects are created only when the ball has none, so a reused boss keeps its effects;
            // both start inactive until used.
            GameObject effect = Instantiate(GI_BallDestroyPrefab);
            effect.transform.SetParent(GI_StageTop.transform, false);
            partDestroy = effect.GetComponent<ParticleSystem>();
            effect.SetActive(false);
            conBoss.GL_DestroyEffect = partDestroy;
        }

        if(conBoss.GL_BossDestroyEffect == null)
        {
            GameObject effect = Instantiate(GI_BossDestroyPrefab);
            effect.transform.SetParent(GI_StageTop.transform, false);
            partDestroyBoss = effect.GetComponent<ParticleSystem>();
            effect.SetActive(false);
            conBoss.GL_BossDestroyEffect = partDestroyBoss;
        }

        // The boss flag is set after InitBitBall, since the pooled object may have been a normal
        // ball.
        conBoss.GL_BossMode = true;

        if(existFlag == false)
        {
            GL_Balls.Add(conBoss);
        }
        
        // PV_BossList now holds this live boss's type until DestroyBossBall or BombExplosion
        // removes it.
        PV_BossList.Add(type);    // 生成したボスの種別を保持
        PV_TotalBallCount++;
    }

    // BOSS_STAGEのWARNING
    IEnumerator WarnAndCreateBoss()
    {
        // Shows the boss-stage warning and waits 1 s. It then sets boss gravity to -26 - lap ×
        // 0.5, so lap 4 gives -28, and spawns the queued types.
        GI_BossStageWarning.gameObject.SetActive(true);
        GI_BossStageWarning.AnimationManager.PlayAnimation(0f, 0);
        
        yield return new WaitForSeconds(1.0f);

        // ボス戦の重力
        float boss_grav = -26.0f - (PV_MainStageNum * 0.5f);
        Physics2D.gravity = new Vector2(0, boss_grav);

        if(GL_IsGameMode == false)
        {
            yield break;  // 直ちにコルーチン終了
        }

        // ボスリストを複写
        PV_BossListCopy = new BIT_TYPE[PV_BossList.Count];
        // The queue moves to PV_BossListCopy and is cleared, because each CreateBossBitBall below
        // adds its type back to PV_BossList as a live boss.
        PV_BossList.CopyTo(PV_BossListCopy);
        PV_BossList.Clear();
        PV_BossNumList.Clear();

        // 必要なビット数の最大値
        int bitmax = 4;

        // The panel width is the largest cast value among the queued types, and never less than 4.
        for(int loop=0; loop<PV_BossListCopy.Length; loop++)
        {
            if(bitmax < (int)PV_BossListCopy[loop])
            {
                bitmax = (int)PV_BossListCopy[loop];
            }
        }

        GL_BitPanel.SetBitCount(bitmax, true);

        // 順番に生成(BIT_LIST)
        for(int loop=0; loop<PV_BossListCopy.Length; loop++)
        {
            CreateBossBitBall(PV_BossListCopy[loop]);

            // Easy and Normal spawn every boss at once. HARD spawns only the first and leaves
            // Length - 1 for StageLoop to release one by one.
            if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
            {
                // HARDは残りを順番に登場させる
                if(PV_BossListCopy.Length > 1)
                {
                    PV_NextBossCount = PV_BossListCopy.Length - 1;
                    break;
                }
            }
        }
    }

    // ボーナスステージ演出
    public IEnumerator StartBonusStage()
    {
        // Marks the bonus and holds spawning during the 1 s banner. It then resumes spawning
        // unless the game has left play mode meanwhile.
        PV_IsBonusStage = true;
        PV_ProduceBalls = false;

        GI_BonusWarning.gameObject.SetActive(true);
        GI_BonusWarning.AnimationManager.PlayAnimation(0f, 0);
        
        yield return new WaitForSeconds(1.0f);

        if(GL_IsGameMode == false)
        {
            yield break;  // 直ちにコルーチン終了
        }

        PV_ProduceBalls = true;
    }

    // ロックオン対象を探索しロックオンする
    void SearchLockOn()
    {
        // Picks the ball with the smallest GL_Distance among those that are active, below the
        // visibility line, visible, numbered like the panel's current sum and not locked. It adds
        // at most one lock per call and none once PV_LockCount reaches GL_LockOnMax.
        if(PV_LockCount >= GL_LockOnMax)
        {
            return;
        }

        BitBallController targetball = null; // ロックオンするターゲット情報
        float min_distance = 0.0f;    // 最も近い距離

        // ボール配列を1つずつ走査する
        for(int loop=0; loop < GL_Balls.Count; loop++)
        {
            if(GL_Balls[loop].gameObject.activeSelf == true)
            {
                // 可視位置以下かつ可視状態で、BITPANELの合計と一致し、ロックオンされていないか
                if((GL_Balls[loop].gameObject.transform.localPosition.y < CommonConsts.GL_VisiblePosY) &&
                    GL_Balls[loop].GL_Visible == true &&
                   (GL_Balls[loop].GL_BallNumber == GL_BitPanel.GL_Sum) &&
                   (GL_Balls[loop].GL_LockOn == false))
                {
                    // 距離が最小のものを選ぶ
                    if((min_distance > GL_Balls[loop].GL_Distance) || targetball == null)
                    {
                        targetball = GL_Balls[loop];
                        min_distance = GL_Balls[loop].GL_Distance;
                    }
                }
            }
        }

        // ターゲットが決まったらロックオン
        if(targetball != null)
        {
            LockOn(targetball);
            PV_LockCount++;
        }
    }

    // BITパネルが変更されたときにコールされる「TAG_LS_COUNT_COLLBACK」
    public override void ChangeBitPanel()
    {
        // When the panel changes, every enabled lock is released, since its target's number may no
        // longer match the sum; during play a new search follows at once.
        if(GL_Locks == null)
        {
            return;
        }

        // 走査線を初期化
        for(int loop=0; loop < GL_Locks.Count; loop++)
        {
            // 走査線が有効なら解除する
            if(GL_Locks[loop].Enabled == true)
            {
                LockOff(loop);
            }
        }

        // ゲーム中でなければ帰る
        if(GL_IsGameMode == false)
        {
            return;
        }

        // ロックオン条件を探索し生成する
        SearchLockOn();
    }

    // ロックオンラインを作る
    void LockOn(BitBallController bbcon)
    {
        // ゲーム中でなく, ゲームオーバーなら帰る
        if((GL_IsGameMode == false) || (PV_IsGameOver == true))
        {
            // Ignored outside play or after a game over, and once the lock count has reached
            // GL_LockOnMax.
            return;
        }

        if(PV_LockCount >= GL_LockOnMax)
        {
            return;
        }

        // 無効な走査線があれば再利用する
        for(int loop=0; loop < GL_Locks.Count; loop++)
        {
            // A disabled slot is reused first: its existing line and missile get the new target,
            // and the modified copy is written back into the list.
            if(GL_Locks[loop].Enabled == false)
            {
                SoundPlayer.PlayLockOnSound();
                PV_RoboCon.SetLockon();
                bbcon.GL_LockOn = true;

                // 構造変数のTRUEとボールインスタンスを代入
                stLockOn lockon = GL_Locks[loop];
                lockon.Enabled = true;
                lockon.TargetBall = bbcon;

                // 走査線へロックオンを命令
                lockon.LockLine.SetTargetAndStartLock(bbcon);

                // ミサイルへロックオンを命令
                lockon.MyMissile.SetTargetAndFire(bbcon.gameObject, GL_MissileSpeed);

                // 更新
                GL_Locks[loop] = lockon;

                return;
            }
        }

        // 最大値よりも多い場合は作らない
        if(GL_Locks.Count >= GL_LockOnMax)
        {
            // With no free slot, a new line and missile are built only while the list holds fewer
            // slots than GL_LockOnMax.
            return;
        }

        SoundPlayer.PlayLockOnSound();
        PV_RoboCon.SetLockon();
        bbcon.GL_LockOn = true;

        // 走査線を作る
        CreateLockLine(bbcon);
    }

    // ロックオンを解除する
    void LockOff(int index)
    {
        // Releases the slot at index: it stops the lock sound, clears the ball's lock flag,
        // disables the slot for reuse, unlocks its line and missile, and lowers PV_LockCount.
        // Callers check Enabled first, because TargetBall is null in a disabled slot.
        SoundPlayer.StopLockOnSound();
        PV_RoboCon.SetUnLock();

        // 構造変数の写し
        stLockOn lockon = GL_Locks[index];

        // ターゲットのロックオンをOFF
        lockon.TargetBall.GL_LockOn = false;
        
        lockon.Enabled = false;     // 走査線の再利用のために有効フラグを下げておく
        lockon.TargetBall = null;   // ビットボール解除

        lockon.LockLine.UnLockLine();
        lockon.MyMissile.UnLockMissile();

        // 構造変数の書き戻し
        GL_Locks[index] = lockon;
        PV_LockCount--;
    }

    // 走査線の作成
    void CreateLockLine(BitBallController bbcon)
    {
        // A new line and missile pair becomes a new slot; the line is set up against the robot and
        // the scope container, and the missile is parented under the stage.
        GameObject obj = Instantiate(GI_LockOnPrefab);
        LockOnController conCol = obj.GetComponent<LockOnController>();
        conCol.InitLockonLine(GI_BitRobo, GI_ScopeTop, this);
        conCol.SetTargetAndStartLock(bbcon);

        // ロックオン専用のミサイルを作成
        GameObject goMiss = Instantiate(GI_MissilePrefab);
        goMiss.transform.SetParent(GI_StageTop.transform, false);
        MissileController conMiss = goMiss.GetComponent<MissileController>();
        conMiss.InitLockonMissile(this, GI_BitRobo);
        conMiss.SetTargetAndFire(bbcon.gameObject, GL_MissileSpeed);

        // 構造変数を作成
        stLockOn lockon = new stLockOn();
        lockon.Enabled = true;
        lockon.LockLine = conCol;     // 専用の走査線情報
        lockon.TargetBall = bbcon;    // ターゲットの参照情報
        lockon.MyMissile = conMiss;

        GL_Locks.Add(lockon);         // 格納する
    }

    // ビットに当たった時のコール
    public void HitBitBall(GameObject target)
    {
        // ゲーム中でなければ無効
        if(GL_IsGameMode == false)
        {
            // Only a ball held by an enabled slot counts as hit. Its lock is released first, while
            // TargetBall still refers to it, and then the ball is destroyed as a boss or a normal
            // ball.
            return;
        }

        // 走査線とターゲットが合致したらビットをやっつける
        for(int loop=0; loop < GL_Locks.Count; loop++)
        {
            if(GL_Locks[loop].Enabled == true)
            {
                if(GL_Locks[loop].TargetBall.gameObject == target)
                {
                    // 先にロックオンを解除する
                    LockOff(loop);

                    BitBallController bbcon = target.GetComponent<BitBallController>();
                    if(bbcon.GL_BossMode)
                    {
                        DestroyBossBall(target, bbcon);
                    }
                    else
                    {
                        DestroyBitBall(target, bbcon, false);
                    }

                    if(PV_SoundInterval > 0.05f)
                    {
                        SoundPlayer.PlaySE(SOUND_TYPE.DestroyBall1);
                        PV_SoundInterval = 0.0f;
                    }

                    break;
                }
            }
        }
    }

    // ビット破壊点数更新
    void UpdateTotalScore(int point)
    {
        // Score changes go through here so GI_ScoreText always shows GL_TotalScore.
        GL_TotalScore += point;
        GI_ScoreText.text = GL_TotalScore.ToString();
    }

    // 得点スターの更新
    public void UpdateTotalStar(int point, bool isLoginBonus)
    {
        // ゲーム中なら、スターに加算
        if(GL_IsGameMode == true)
        {
            // During play, stars accrue only in memory and are saved on robot death. Outside play,
            // only login-bonus points count, and they are saved at once; any other call outside
            // play does nothing.
            GI_TotalStar += point;
            GI_StarText.text = GI_TotalStar.ToString();
        }
        else    // ログインボーナスなら加算して保存
        {
            if(isLoginBonus == true)
            {
                GI_TotalStar += point;
                GI_StarText.text = GI_TotalStar.ToString();

                GL_Prefs.SetTotalPoints(GI_TotalStar);
            }
        }
    }

    // ボンブを使ったときに実行する
    void BombExplosion()
    {
        // Destroys every active ball closer than 100 units to the robot, with full points. Bosses
        // destroyed this way are removed from PV_BossList, and any boss beyond the range keeps
        // boss mode on.
        float bomb_range = 100.0f; // ボンブの爆発領域
        bool boss_exist = false;

        SoundPlayer.PlaySE(SOUND_TYPE.BombExplosion);
        SoundPlayer.PlaySE(SOUND_TYPE.BombElectric);

        for(int loop=0; loop < GL_Balls.Count; loop++)
        {
            float dis = Vector2.Distance(GI_BitRobo.transform.position, GL_Balls[loop].gameObject.transform.position);

            if(GL_Balls[loop].gameObject.activeSelf == true)
            {
                if(dis < bomb_range)
                {
                    DestroyBitBall(GL_Balls[loop].gameObject, GL_Balls[loop], false);

                    // ボスの残数のためにListから削っておく
                    if(GL_Balls[loop].GL_BossMode == true)
                    {
                        PV_BossList.Remove(GL_Balls[loop].GL_BitType);
                    }
                }
                else
                {
                    // ボスが残っているかチェック
                    if(GL_Balls[loop].GL_BossMode == true)
                    {
                        boss_exist = true;
                    }
                }
            }
        }

        // 爆発範囲外にボスが残っていなければボスモードは終了
        if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
        {
            // HARD ends boss mode only when no boss is left and none is queued. Easy and Normal
            // also restart spawning and force the stage change with a kill count of 1000 if the
            // boss stage had stopped spawning.
            if(PV_IsBossMode == true && boss_exist == false && PV_NextBossCount <= 0)
            {
                PV_IsBossMode = false;

                GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);
            }
        }
        else if(PV_IsBossMode == true && boss_exist == false)
        {
            PV_IsBossMode = false;

            // ビット生成を再開し、次のステージへ移る
            if(PV_ProduceBalls == false)
            {
                PV_ProduceBalls = true;
                GL_BallDestroyCount = 1000;
            }

            GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);
        }
    }

    // ボスが破壊された時に使用する
    void DestroyBossBall(GameObject target, BitBallController bbc)
    {
        // Boss mode is cleared first and set again if another active boss remains. The loop also
        // destroys the hit boss itself, which is not counted as another boss and falls to the
        // distance test at distance 0, along with normal balls within DEF_BOSS_DISTANCE.
        SoundPlayer.PlaySE(SOUND_TYPE.DestroyBossBall);
        PV_IsBossMode = false;  // 他にボスが残っていたら、戻す

        // ボスの近くにあるビットも破壊する
        for(int loop=0; loop < GL_Balls.Count; loop++)
        {
            float dis = Vector2.Distance(target.transform.localPosition, GL_Balls[loop].gameObject.transform.localPosition);
            if(GL_Balls[loop].gameObject.activeSelf == true)
            {
                // 他のボスが残っているか
                if(target != GL_Balls[loop].gameObject && GL_Balls[loop].GL_BossMode == true)
                {
                    PV_IsBossMode = true;
                }
                else if(dis < CommonConsts.DEF_BOSS_DISTANCE)
                {
                    DestroyBitBall(GL_Balls[loop].gameObject, GL_Balls[loop], false);
                }
            }
        }

        if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
        {
            if(PV_IsBossMode == false && PV_NextBossCount <= 0)     // ボスを全撃破
            {
                PV_IsBossMode = false;

                // パネル切替え
                GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);
            }
        }
        else if(PV_IsBossMode == false)
        {
            // A stage-9 boss fight in Easy/Normal had stopped spawning, so a kill count of 1000
            // makes StageLoop change stage on its next check.
            if(PV_ProduceBalls == false)
            {
                GL_BallDestroyCount = 1000;
            }

            // パネル切替え
            GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);
        }
        
        // リストから除去
        PV_BossList.Remove(bbc.GL_BitType);
    }

    // ビットボールが破壊された時に使用する
    public void DestroyBitBall(GameObject target, BitBallController bbc, bool will_continue)
    {
        // The large effect plays only for a boss killed in play. With will_continue true, as in
        // ClearBalls, the ball is removed without points, stars or the large effect, but it still
        // counts toward GL_BallDestroyCount.
        bool des_effect = false;
        
        // ボスの破壊の時に大きな演出
        if(bbc.GL_BossMode == true && will_continue == false)
        {
            des_effect = true;
        }

        bbc.DestroyBall(false, true, des_effect);

        // コンテニュー時は加点しない
        if(will_continue == false)
        {
            // ボス以外の加点
            if(bbc.GL_BossMode == false)
            {
                // Normal ball points run from 1 for BIT_1 to 4 for BIT_4. A hexa ball numbered
                // above 9 doubles them, or triples them when also stealth, and stealth alone
                // doubles. A BIT_4 hexa stealth ball numbered 12 gives 4 × 3 = 12.
                int bit_score = 1;
                switch(bbc.GL_BitType)
                {
                    case BIT_TYPE.BIT_2: bit_score = 2; break;
                    case BIT_TYPE.BIT_3: bit_score = 3; break;
                    case BIT_TYPE.BIT_4: bit_score = 4; break;
                }

                if(bbc.GL_IsHexaMode == true && bbc.GL_BallNumber > 9)     // Hexa表記の数
                {
                    if(bbc.GL_isStealth == true)
                    {
                        bit_score = bit_score * 3;    // 3倍
                    }
                    else
                    {
                        bit_score = bit_score * 2;    // 2倍
                    }
                }
                else
                {
                    if(bbc.GL_isStealth == true)
                    {
                        bit_score = bit_score * 2;        // 2倍
                    }
                }

                UpdateTotalScore(bit_score);

                // The double-point ad applies after the score is added, so only the balloon and
                // PutStar get the doubled value: the 12-point example passes 24.
                if(GL_ViewedDoublePointAd == true)
                {
                    bit_score = bit_score * 2;        // ポイント2倍期間中
                }

                PV_OverRayMan.PutPointBaloon(target.transform.position, bit_score);
                PV_OverRayMan.PutStar(target.transform.position, bit_score);
            }
            else
            {
                // Boss points: 10 for BIT_4, 50 for BIT_5, 60 for BIT_6, and 100 for any other
                // type.
                int boss_score = 100;
                switch(bbc.GL_BitType)
                {
                    case BIT_TYPE.BIT_4: boss_score = 10; break;
                    case BIT_TYPE.BIT_5: boss_score = 50; break;
                    case BIT_TYPE.BIT_6: boss_score = 60; break;
                }

                UpdateTotalScore(boss_score);

                if(GL_ViewedDoublePointAd == true)
                {
                    boss_score = boss_score * 2;        // ポイント2倍期間中
                }

                PV_OverRayMan.PutPointBaloon(target.transform.position, boss_score);
                PV_OverRayMan.PutStar(target.transform.position, boss_score);
            }
        }

        // チュートリアルクリアを判定
        GL_BallDestroyCount++;

        // A tutorial ends at ClearCount kills, and at exactly half of it a praise text plays;
        // integer division makes half of 10 equal 5 and half of 7 equal 3.
        if(GL_ChapterParam.ClearCount > 0)
        {
            if(GL_BallDestroyCount >= GL_ChapterParam.ClearCount)
            {
                GL_BallDestroyCount = 0;

                // 指定数のビットボールを壊したらチュートリアルをクリアーしたと判断する
                ClearTutorial();

                // 褒められ
                GI_PraiseText05.gameObject.SetActive(true);
                GI_PraiseText05.AnimationManager.PlayAnimation(0f, 0);
            }
            else if(GL_BallDestroyCount == GL_ChapterParam.ClearCount / 2)
            {
                // 褒められ
                int rand = UnityEngine.Random.Range(0, GL_PraiseList.Length-1);
                GL_PraiseList[rand].gameObject.SetActive(true);
                GL_PraiseList[rand].AnimationManager.PlayAnimation(0f, 0);
            }
        }
    }

    // チュートリアルをクリアしたときに実行する
    public void ClearTutorial()
    {
        // Stops the music, releases the locks and destroys the remaining balls. It sets
        // PV_IsGameOver so StageLoop exits, then moves the saved chapter forward.
        GL_MusicMan.StopMusic(true, 0.3f);

        // 走査線を初期化
        for(int loop=0; loop < GL_Locks.Count; loop++)
        {
            // 走査線が有効なら解除する
            if(GL_Locks[loop].Enabled == true)
            {
                LockOff(loop);
            }
        }

        // 残っているビットボールを破壊する
        for(int loop = 0; loop < GL_Balls.Count; loop++)
        {
            if(GL_Balls[loop].gameObject.activeSelf == true)
            {
                GL_Balls[loop].DestroyBall(false, true, false);
            }
        }

        // クリア演出
        SoundPlayer.PlaySE(SOUND_TYPE.DestroyBall3);

        PV_IsGameOver = true;   // ステージループを止める

        // チュートリアルステップを更新
        switch(GL_Prefs.GL_CurrentChapter)
        {
            case CHAPTER_ID.TUTOR_HEXA:    // チュートリアル最後
                GL_Prefs.SetPrefsCurrentChapter(CHAPTER_ID.GAME); // ゲームに移行
                PV_PopupMan.OpenPanel(POPUP_TYPE.TUTOR_END); // TAG_TURORIAL_END
                break;

            default:
                // The next chapter id is saved only if it does not pass GAME. The BIT_3 and BIT_4
                // steps open their HowTo popups with a wider panel, and any other next id ends the
                // tutorials and saves GAME.
                int num = (int)GL_Prefs.GL_CurrentChapter;   // 現在のチュートリアル
                ++num;  // チュートリアルステップを1つ更新

                // Chapter IDs above GAME are not saved, and the default case below sends the game to
                // GAME mode.
                if(num <= (int)CHAPTER_ID.GAME)
                {
                    GL_Prefs.SetPrefsCurrentChapter((CHAPTER_ID)num);
                }

                switch(num)
                {
                    case (int)CHAPTER_ID.TUTOR_BIT_3:    // 3本目のビット投入
                        GL_DefaultBitNumber = 3;
                        GI_PopupHowTo.GL_Type = HOWTO_TYPE.BIT_3;
                        PV_PopupMan.OpenPanel(POPUP_TYPE.HOW_TO);
                    break;

                    case (int)CHAPTER_ID.TUTOR_BIT_4:    // 4本目のビット投入
                        GL_DefaultBitNumber = 4;
                        GI_PopupHowTo.GL_Type = HOWTO_TYPE.BIT_4;
                        PV_PopupMan.OpenPanel(POPUP_TYPE.HOW_TO);
                    break;

                    default:
                        GL_Prefs.SetPrefsCurrentChapter(CHAPTER_ID.GAME); // ゲームに移行
                        PV_PopupMan.OpenPanel(POPUP_TYPE.TUTOR_END);
                    break;
                }
                break;
        }
    }

    // ロボが破壊された時に使用する
    public void DestroyBitRobo()
    {
        // ゲーム中でなければ、無効とする
        if(GL_IsGameMode == false)
        {
            // Ignored outside play, and also when the debug no-damage toggle or the test parameter
            // makes the robot undead.
            return;
        }

        // テスト時には無効にする
        if(PV_TestNoDamage == true || (GI_TestMode == true && GI_TestParam.BitroboUndead == true))
        {
            return;
        }

        // Music, alert and time scale are reset before the locks are released. The death effect
        // plays at the robot, the stars on screen are removed and the robot is hidden.
        // PV_IsGameOver then stops StageLoop, the star total is saved and the GAME_OVER popup
        // opens.
        GL_MusicMan.StopMusic(true, 0.3f);
        GI_AlertCon.StopAlert();        // アラームを途中で破棄する場合
        Time.timeScale = 1.0f;          // 時間軸のコントロールを戻す

        // 走査線を初期化
        for(int loop=0; loop < GL_Locks.Count; loop++)
        {
            // 走査線が有効なら解除する
            if(GL_Locks[loop].Enabled == true)
            {
                LockOff(loop);
            }
        }

        // 破壊エフェクト
        PV_DeadEffect.gameObject.SetActive(true);
        PV_DeadEffect.gameObject.transform.position = GI_BitRobo.transform.position;
        PV_DeadEffect.Play(true);
        SoundPlayer.PlaySE(SOUND_TYPE.DestroyBitRobo);

        // スター削除
        PV_OverRayMan.DestroyStars();

        GI_BitRobo.SetActive(false);
        PV_IsGameOver = true;

        // スターの保存
        GL_Prefs.SetTotalPoints(GI_TotalStar);      // [SAVE_POINT]

        // ゲームオーバーパネルを表示する
        PV_PopupMan.OpenPanel(POPUP_TYPE.GAME_OVER);

        // やられたステージを送信
        CommonData.SendDeadStageTrackEvent(GL_StageNumber);
    }

    // ゲームオーバーパネルを閉じるときに呼ばれる
    public override void CloseGameOverPanel(bool is_continue, bool is_viewads)
    {
        // Remembers that a continue was paid for with an ad; the later game-over ad check requires
        // this flag to be false unless GL_MovieAdsView is false.
        if(is_viewads == true)
        {
            PV_IsContinueAds = true;
        }
        
        if(is_continue == true)
        {
            // Continue resumes the same stage: the screen is cleared without points and the kill
            // count starts over.
            PV_IsGameOver = false;
            GL_ContinueCount++;

            // ビットボールを初期化
            ClearBalls();
            GL_BallDestroyCount = 0;

            if(GL_Prefs.GL_GameMode == GAME_MODE.HARD)
            {
                // 次のボスが残っている場合
                if(PV_NextBossCount > 0)
                {
                    // HARD with bosses still queued: the next one is spawned at once. PV_BossList
                    // is cleared first because the bosses that ClearBalls removed are gone. The
                    // alert plays after DEF_OPEN_ANIME_DURATION.
                    PV_BossList.Clear();

                    switch(PV_NextBossStage)
                    {
                        case BOSS_STAGE.MIDDLE_BOSS:
                            CreateBossBitBall(PV_NextBossType);
                            GL_BitPanel.SetBitCount((int)PV_NextBossType, true);

                            PV_NextBossTime = 0;
                            PV_NextBossCount--;
                        break;

                        case BOSS_STAGE.LAST_BOSS:
                            int bossno = PV_BossListCopy.Length - PV_NextBossCount;
                            CreateBossBitBall(PV_BossListCopy[bossno]);

                            PV_NextBossTime = 0;
                            PV_NextBossCount--;
                        break;
                    }

                    // ボスモードはON
                    PV_IsBossMode = true;

                    // ワーニングして再開
                    Invoke("BossAlertWidhContinue", DEF_OPEN_ANIME_DURATION);
                }
                else
                {
                    PV_IsBossMode = false;
                
                    // パネル切替え
                    GL_BitPanel.SetBitCount(GL_DefaultBitNumber, true);
                }
            }
            else if(PV_IsBossMode == false)
            {
                // Easy/Normal mini-boss stage: the boss that was cleared is recreated from the
                // first type still listed in PV_BossList.
                if(PV_MainStageNum >= PV_StageMan.GL_BossStage &&
                    GL_StageNumber == (int)PV_StageMan.GL_BossPath)
                {
                    // 中ボスを再生成
                    if(PV_BossList.Count > 0)
                    {
                        BIT_TYPE type = PV_BossList[0];

                        PV_BossList.Clear();
                        CreateBossBitBall(type);

                        GL_BitPanel.SetBitCount((int)type, true);

                        PV_IsBossMode = true;
                        Invoke("BossAlertWidhContinue", DEF_OPEN_ANIME_DURATION);
                    }
                }
                else if(PV_ProduceBalls == false)   // ボス戦中
                {
                    // Stage-9 boss fight: ClearBalls does not remove types from PV_BossList, so
                    // WarnAndCreateBoss finds the same lineup there and spawns it again.
                    PV_IsBossMode = true;

                    StartCoroutine(WarnAndCreateBoss());
                }
                else if(PV_IsBonusStage == true)   // ボーナスタイム中
                {
                    // ボーナスを残り2秒にする
                    PV_BonusTime = CommonConsts.DEF_BONUS_TIME - 2;
                }
            }
            
            // ロボを戻す
            GI_BitRobo.SetActive(true);
            GI_BitRobo.transform.localScale = Vector3.zero;
            GI_BitRobo.transform.DOScale(0.5f, 0.3f);

            // モード毎のパラメータを再設定
            switch(GL_Prefs.GL_GameMode)
            {
                // Mode settings are applied again before StageLoop restarts; with GL_ContinueCount
                // above 0 the loop keeps the current stage's parameters.
                case GAME_MODE.EASY:
                    GL_DefaultBitNumber = 3;                // EASYならば3本からスタート
                    GL_LockOnMax        = 6;                // 固定値
                    GL_MissileSpeed     = CommonConsts.GetMissileSpeed(18);   // MSL_SPD_LEVEL_LIST
                break;

                case GAME_MODE.NORMAL:
                case GAME_MODE.HARD:
                    GL_DefaultBitNumber = 4;              // HARD/NORMALは4本から開始
                    GL_LockOnMax = CommonConsts.GetLockOnCount(GL_Prefs.GL_LockOnCount);    // TAG_MAX_LOCKON 
                    GL_MissileSpeed = CommonConsts.GetMissileSpeed(GL_Prefs.GL_MissileSpeed);// MSL_SPD_LEVEL_LIST
                break;
            }

            // 再度走らせる
            StartCoroutine(StageLoop());
        }
        else
        {
            // No continue: play time is reported. Unless ads were removed, the game-over video
            // plays when the ad countdown allows it, no ad-paid continue happened and play time
            // reached the remote threshold, or always when GL_MovieAdsView is false. Otherwise
            // CheckReview decides.
            CommonData.SendPlayTimeTrackEvent(PV_TotalGameDuration);
            
            // 広告が除去されていない場合は広告を表示
            if(GL_Prefs.GL_PurchaseRemoveAds == false)
            {
                bool is_ad_count = CommonData.AdsCountDown();
                if((is_ad_count == true && PV_IsContinueAds == false && PV_TotalGameDuration >= CommonData.GL_SettingAdsTime) ||
                    CommonData.GL_MovieAdsView == false)
                {
                    PlayGameOverAds();
                    PV_TotalGameDuration = 0.0f;
                }
                else
                {
                    CheckReview();
                }
            }
            else
            {
                CheckReview();
            }
        }
    }

    // ボス戦闘のワーニング(コンテニュー時)
    void BossAlertWidhContinue()
    {
        GI_AlertCon.StartAlert(AlertBoss);
    }

    // ロボ周辺のビットボールを破壊する
    void ClearBalls()
    {
        float reach = 100.0f;

        // ボール配列を1つずつ走査する
        for(int loop=0; loop < GL_Balls.Count; loop++)
        {
            float dis = Vector2.Distance(GI_BitRobo.transform.position, GL_Balls[loop].gameObject.transform.position);

            if(dis < reach)
            {
                if(GL_Balls[loop].gameObject.activeSelf == true)
                {
                    DestroyBitBall(GL_Balls[loop].gameObject, GL_Balls[loop], true);

                    // ボスを破壊したらフラグを下げる
                    if(GL_Balls[loop].GL_BossMode == true)
                    {
                        PV_IsBossMode = false;
                    }
                }
            }
        }
    }

    // レビュー依頼と広告表示の判定
    void CheckReview()
    {
        // Until the player has reviewed, a game over opens the review popup when enough game overs
        // have been counted and the score is high enough; otherwise it counts one more game over.
        // Every path ends on the title, after an interstitial unless ads were removed.
        if(GL_Prefs.GL_IsReview == false)
        {
            // レビューを1度もしていない場合のみ行う
            if(GL_Prefs.GL_ReviewCount >= CommonData.GL_SettingReviewCount)
            {
                if(GL_TotalScore >= CommonData.GL_ReviewScore)        // レビューポップアップを表示する場合
                {
                    InitAndAppearTitle(true);
                    OpenReviewPopup();
                }
                else    // レビューポップアップを表示しない場合
                {
                    GL_Prefs.SetReviewCount();

                    // 広告が無効でないなら広告表示
                    if(GL_Prefs.GL_PurchaseRemoveAds == false)
                    {
                        ShowInterstitialAds();
                    }
                    else
                    {
                        InitAndAppearTitle(true);
                    }
                }
            }
            else    // レビューポップアップを表示しない場合
            {
                GL_Prefs.SetReviewCount();

                // 広告が無効でないなら広告表示
                if(GL_Prefs.GL_PurchaseRemoveAds == false)
                {
                    ShowInterstitialAds();
                }
                else
                {
                    InitAndAppearTitle(true);
                }
            }
        }
        else
        {
            // 広告が無効でないなら広告表示
            if(GL_Prefs.GL_PurchaseRemoveAds == false)
            {
                ShowInterstitialAds();
            }
            else
            {
                InitAndAppearTitle(true);
            }
        }
    }

    void ShowInterstitialAds()
    {
        // Shows the interstitial only when it has finished loading, otherwise the rectangle banner
        // popup; the title is set up in both cases.
        if(PV_AdMobCon.GL_Stat == AdInterController.ADS_STAT.LOADED)
        {
            PV_AdMobCon.InterstitialAdsShow(0.0f);      // インタースティシャルを表示
        }
        else
        {
            // 読み込めていない場合はバナー広告のポップアップ
            PV_PopupMan.OpenPanel(POPUP_TYPE.ADMOB_RECT);
        }

        InitAndAppearTitle(true);
    }

    void PlayGameOverAds()
    {
        // Plays the "video" placement when ready and returns to the title from its result callback
        // whatever the result. Otherwise it falls back to the interstitial, or straight to the
        // title when ads were removed.
        if(Advertisement.IsReady("video"))
        {
            CommonData.SendTrackEvent(TRACK_TYPE.VIEW_ADS_GAMEOVER);

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleGameOverAdsResult;
            Advertisement.Show("video", options);
        }
        else if(GL_Prefs.GL_PurchaseRemoveAds == false)
        {
            ShowInterstitialAds();
        }
        else
        {
            InitAndAppearTitle(true);
        }
    }

    void HandleGameOverAdsResult(ShowResult result)
    {
        InitAndAppearTitle(true);
    }

    void OpenReviewPopup()
    {
        PV_PopupMan.OpenPanel(POPUP_TYPE.REVIEW);
    }

    // howtoパネルを閉じる
    public override void CloseHowToPanel()
    {
        // ゲームならタイトルへ戻る
        if(GL_Prefs.GL_CurrentChapter == CHAPTER_ID.GAME)
        {
            // In the GAME chapter the tutorials are over, so closing returns to the title. After
            // the BIT_4 HowTo a POWER_UP HowTo follows once. Otherwise the tutorial resumes with
            // fresh stage settings and upgrade levels and a new StageLoop.
            InitAndAppearTitle(true);
        }
        else
        {
            // ビット追加説明の後にパワーアップ説明を出す
            if(GL_Prefs.GL_CurrentChapter == CHAPTER_ID.TUTOR_BIT_4 &&
               GI_PopupHowTo.GL_Type != HOWTO_TYPE.POWER_UP)
            {
                GI_PopupHowTo.GL_Type = HOWTO_TYPE.POWER_UP;
                PV_PopupMan.OpenPanel(POPUP_TYPE.HOW_TO);
            }
            else
            {
            PV_IsGameOver = false;      // チュートリアルを再開

                SetStageStatus();

                GL_LockOnMax = CommonConsts.GetLockOnCount(GL_Prefs.GL_LockOnCount);         // TAG_MAX_LOCKON
                GL_MissileSpeed = CommonConsts.GetMissileSpeed(GL_Prefs.GL_MissileSpeed);    // MSL_SPD_LEVEL_LIST

                // ループ処理開始
                StartCoroutine(StageLoop());
            }
        }
    }

    // パワーアップ吹き出し
    void ShowPowerUpBaloon()
    {
        // Title balloons pop from scale 0 to 1 over 0.3 s; the hide methods shrink them when a
        // game starts and deactivate them when the tween completes.
        GI_PowerUpBaloon.gameObject.SetActive(true);
        GI_PowerUpBaloon.rectTransform.localScale = Vector3.zero;
        GI_PowerUpBaloon.rectTransform.DOScale(1.0f, 0.3f);
    }

    // パワーアップ吹き出し
    void HidePowerUpBaloon()
    {
        GI_PowerUpBaloon.rectTransform.DOScale(0, 0.3f).
                OnComplete(() => {
                            GI_PowerUpBaloon.gameObject.SetActive(false);
                });
    }

    // 広告除去吹き出し
    void ShowRemoveAdsBaloon()
    {
        GI_RemoveAdsBaloon.gameObject.SetActive(true);
        GI_RemoveAdsBaloon.rectTransform.localScale = Vector3.zero;
        GI_RemoveAdsBaloon.rectTransform.DOScale(1.0f, 0.3f);
    }

    // 広告除去吹き出し
    void HideRemoveAdsBaloon()
    {
        GI_RemoveAdsBaloon.rectTransform.DOScale(0, 0.3f).
                OnComplete(() => {
                            GI_RemoveAdsBaloon.gameObject.SetActive(false);
                });
    }

    // パワーアップボタンがタップされた時に呼ばれます
    void TapPowerUpButton()
    {
        PV_PowerMan.OpenPanel(POPUP_TYPE.POWER_UP);
    }

    // インフォメーションを開く
    public override void OpenInfoPanel()
    {
        // The info panel always opens on the license page.
        PV_InfoMan.GL_LegalType = LEGAL_TYPE.LICENSE;
        PV_InfoMan.OpenPanel(POPUP_TYPE.INFO);
    }

    // インフォメーションを閉じる
    public override void CloseInfoPanel()
    {
    }

    // コンフィグ画面を開く
    public override void OpenConfigPanel()
    {
        PV_PopupMan.OpenPanel(POPUP_TYPE.CONFIG);
    }

    // 広告除去購入パネルを開く
    public void OpenRemoveAdsPanel()
    {
        CommonData.SendTrackEvent(TRACK_TYPE.OPEN_PURCHASE);

        PV_PopupMan.OpenPanel(POPUP_TYPE.REMOVE_ADS);
    }

    // 広告除去購入完了
    public override void RemoveAdsComplete()
    {
    }

    // ロボ強化購入最大値達成
    public override void PurchaseMaximumComplete()
    {
        // Refreshes the title bomb labels, which read ∞ once the maximum purchase flag is set.
        SetBombButtonStatus(true, true);
    }

    // 広告除去パネルを閉じる
    public override void CloseRemoveAdsPanel()
    {
    }

    // チャプターセレクト画面を開く
    public override void OpenChapterSelectPanel()
    {
        PV_OverRayMan.OpenChapterPanel();
    }

    // 選択したCHAPTERでゲームを開始する
    public override void StartChapter()
    {
        // The two tutorial chapters that begin a tutorial run show the training text before
        // StartGame.
        if((GL_Prefs.GL_CurrentChapter == CHAPTER_ID.TUTOR_BIT_2) ||
           (GL_Prefs.GL_CurrentChapter == CHAPTER_ID.TUTOR_HEXA))
        {
            GI_TrainingText.gameObject.SetActive(true);
            GI_TrainingText.AnimationManager.PlayAnimation(0f, 0);
        }

        StartGame();
    }

    // イントロをプレイする
    public override void ReplayIntroduction()
    {
        PV_OverRayMan.DeactivateBombGuide();

        PV_IntroMan.StartIntroTutorial(
            TUTOR_TYPE.INTRODUCTION,
            GI_OverRayCanvas, this, GL_MusicMan);
    }

    // チュートリアル終了演出をプレイする
    public override void ReplayTutorFinish()
    {
        PV_IntroMan.StartIntroTutorial(
            TUTOR_TYPE.TUTOR_FINISH,
            GI_OverRayCanvas, this, GL_MusicMan);
    }

    // チャプターセレクト画面を閉じる
    public override void CloseChapterSelectPanel()
    {
    }

    // admobバナーポップアップを閉じる
    public override void CloseAdmobRectPanel(bool is_view)
    {
        // Closing the banner popup always returns to the title, whatever is_view says.
        InitAndAppearTitle(true);
    }

    // EASY難易度チュートリアルを閉じる
    public override void CloseEasyTutorPanel()
    {
        // ステージ開始時の演出
        GI_StageDialog.SetText("STAGE "+PV_MainStageNum+"-"+GL_StageNumber);   // ステージXを描く
        // Starts the first EASY stage that StartGame held back while the tutorial popup was open.
        GI_StageDialog.gameObject.SetActive(true);
        GI_StageDialog.AnimationManager.PlayAnimation(0f, 0);

        StartCoroutine(StageLoop());
    }

    // 左ボンブボタンを押した
    void TapBombLeft()
    {
        // エフェクト演出
        if(GL_IsGameMode == true)
        {
            // The burst effect plays only during play; TapBombButton handles both play and title
            // taps.
            StartBombEffect(GI_BombLeftButton, PV_EffectBombLeft);
        }

        TapBombButton();
    }

    // 右ボンブボタンを押した
    void TapBombRight()
    {
        // エフェクト演出
        if(GL_IsGameMode == true)
        {
            StartBombEffect(GI_BombRightButton, PV_EffectBombRight);
        }

        TapBombButton();
    }

    // ボンブボタンを押した
    public void TapBombButton()
    {
        // ゲーム外ならボンブ設定を開く
        if(GL_IsGameMode == false)
        {
            // Outside play, a bomb tap opens the bomb settings and turns the guide off for good.
            // In play it spends one bomb from both the session and saved counts and disables both
            // buttons for 1 s; EnableBombButton restores them through Invoke. Then it detonates.
            GL_Prefs.SetPrefsBombGuide(false);
            PV_OverRayMan.DeactivateBombGuide();

            PV_PopupMan.OpenPanel(POPUP_TYPE.BOMB_SETTINGS);
        }
        else
        {
            if(GL_LastBomb > 0)
            {
                GL_LastBomb--;

                // 保存BOMB数を減らす
                GL_Prefs.GL_BombCount--;
                GL_Prefs.SetPrefsBombCount(GL_Prefs.GL_BombCount);

                // ボンブボタンを一時無効にし、Invokeで戻す
                SetBombButtonStatus(false, false);
                Invoke("EnableBombButton", 1.0f);

                BombExplosion();
            }
        }
    }

    // ボンブボタンを押した後、暫くしてから有効にする
    void EnableBombButton()
    {
        // Buttons come back only if bombs remain, since SetBombButtonStatus turns them off when
        // GL_LastBomb is 0.
        SetBombButtonStatus(false, true);
    }

    public void StartBombEffect(Button target, Sequence effectseq)
    {
        // The button needs children named Effect, Effect2 and Effect3. Each is reset to scale 0.7
        // and full alpha, then grows to 2.4 while fading out over 0.6 s.
        Transform tran01 = target.transform.Find("Effect");
        Transform tran02 = target.transform.Find("Effect2");
        Transform tran03 = target.transform.Find("Effect3");
        tran01.gameObject.SetActive(true);
        tran02.gameObject.SetActive(true);
        tran03.gameObject.SetActive(true);

        Image img01 = tran01.gameObject.GetComponent<Image>();
        Image img02 = tran02.gameObject.GetComponent<Image>();
        Image img03 = tran03.gameObject.GetComponent<Image>();
        img01.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        img02.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        img03.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        Color color01 = img01.color;
        Color color02 = img02.color;
        Color color03 = img03.color;
        color01.a = 1.0f;
        color02.a = 1.0f;
        color03.a = 1.0f;
        img01.color = color01;
        img02.color = color02;
        img03.color = color03;

        if(effectseq == null)
        {
            effectseq = DOTween.Sequence();
            effectseq.Append(img01.rectTransform.DOScale(2.4f, 0.6f));
            effectseq.Join(img01.DOFade( 0, 0.6f)).SetEase(Ease.OutQuad);
            effectseq.Join(img02.rectTransform.DOScale(2.4f, 0.6f));
            effectseq.Join(img02.DOFade( 0, 0.6f)).SetEase(Ease.OutQuad);
            effectseq.Join(img03.rectTransform.DOScale(2.4f, 0.6f));
            effectseq.Join(img03.DOFade( 0, 0.6f)).SetEase(Ease.OutQuad);
        }

        // A burst still running restarts from its start; otherwise it plays and hides the three
        // images when it completes.
        if(effectseq.IsPlaying() == true)
        {
            effectseq.Restart();
        }
        else
        {
            effectseq.Play().OnComplete(() => {
                tran01.gameObject.SetActive(false);
                tran02.gameObject.SetActive(false);
                tran03.gameObject.SetActive(false);
            } );
        }
    }

    // BGM音量を設定する
    public override void SetMusicVolume()
    {
        // Called from Start and from the config popup path, so saved BGM and SE volumes apply both
        // at launch and after a change.
        GL_MusicMan.SetVolume(GL_Prefs.GL_AudioBgmVolume);
    }

    // SE音量を設定する
    public override void SetSoundVolume()
    {
        SoundPlayer.SetSEVolume(GL_Prefs.GL_AudioSeVolume);
    }

    // アプリを終了する
    public override void ExitApplication()
    {
        // AppTerminate is invoked by its name as a string, so the two names must stay identical.
        Invoke("AppTerminate", 0.21f);    // ポップアップ非表示を待つ
    }

    // アプリの終了
    void AppTerminate()
    {
        Application.Quit();
    }
}
