//============================================================
// ゲーム共通の列挙型
// Values marked "saved" are kept as int in PlayerPrefs or in the scene data: do not renumber them.
//============================================================

/// <summary>難易度 (saved: GAME_MODE)</summary>
public enum GAME_MODE { NORMAL = 0, EASY, HARD }

/// <summary>チャプター (saved: CURRENT_CHAPTER). ClearTutorial steps through TUTOR_BIT_2..TUTOR_BIT_4 by +1.</summary>
public enum CHAPTER_ID { TITLE = 0, TUTOR_BIT_1, TUTOR_BIT_2, TUTOR_BIT_3, TUTOR_BIT_4, TUTOR_HEXA, GAME }

/// <summary>チャプターの種類</summary>
public enum CHAPTER_TYPE { TITLE = 0, TUTORIAL, GAME }

/// <summary>チャプターの状態 (saved: CHAPTER_xxx; an unset key is NONE)</summary>
public enum CHAPTER_STATUS { NONE = 0, OPEN, CLEAR }

/// <summary>ステージ配置パス (index into the StagePathController poses; TITLE is the fallback)</summary>
public enum PATH_INDEX { TITLE = 0, TUTORIAL, STAGE_01, STAGE_02, STAGE_03, STAGE_04, STAGE_05, STAGE_06, STAGE_07, STAGE_08, STAGE_09 }

/// <summary>ビット数 (the value is the number of bit switches)</summary>
public enum BIT_TYPE { BIT_1 = 1, BIT_2 = 2, BIT_3 = 3, BIT_4 = 4, BIT_5 = 5, BIT_6 = 6, BIT_8 = 8 }

/// <summary>ビットボールの重さ (light to heavy, contiguous)</summary>
public enum BALL_GRAVITY { ULTRA_SLOW = 0, VERY_SLOW, SLOW, NORMAL, FAST, VERY_FAST, ULTRA_FAST }

/// <summary>跳ね返り係数</summary>
public enum BALL_BOUNCE { LITTLE_BOUND = 0, NORMAL_BOUND, HARD_BOUND }

/// <summary>一度に生成するビットボール数</summary>
public enum BALL_CREATE { CREATE_1 = 0, CREATE_1to2, CREATE_1to3 }

/// <summary>ブースト発生確率</summary>
public enum BOOST_RATE { BOOST_PER_10 = 0, BOOST_PER_30, BOOST_PER_50 }

/// <summary>ブースト時の生成数</summary>
public enum BOOST_CREATE { CREATE_2to4 = 0, CREATE_2to6 }

/// <summary>ポップアップの種類</summary>
public enum POPUP_TYPE
{
	NONE = 0, CONFIG, REMOVE_ADS, EXIT, GAME_OVER, HOW_TO, TUTOR_END, REVIEW, BOMB_SETTINGS, PAUSE,
	BONUS, WARN_STEALTH, WARN_HEXA, EASY_TUTOR, HEXA_INFO, ADMOB_RECT, POWER_UP, INFO
}

/// <summary>説明ポップアップの表示設定 (saved; DEFAULT is a new install)</summary>
public enum POPUP_DISP { DEFAULT = 0, OK, DONT_SEE }

/// <summary>遊び方のページ</summary>
public enum HOWTO_TYPE { BIT_2 = 0, BIT_3, BIT_4, HEXA, POWER_UP }

/// <summary>インフォメーションの表示内容</summary>
public enum LEGAL_TYPE { LICENSE = 0, PRIVACY, COPYRIGHT, TRANSACT }

/// <summary>課金アイテム</summary>
public enum PURCHASE_TYPE { NONE = 0, REMOVEADS, MAXIMUM, COMPLETE }

/// <summary>爆弾ボタンの位置 (saved: BOMB_POSITION)</summary>
public enum BOMB_POS { NONE = 0, LEFT, RIGHT, BOTH }

/// <summary>説明の種類</summary>
public enum TUTOR_TYPE { NONE = 0, INTRODUCTION, TUTOR_FINISH }

/// <summary>HARDモードのピン配置</summary>
public enum PINS_TYPE { NONE = 0, MOVE_HORIZ, MOVE_VERT, BROKEN_SHIELD_01, BROKEN_SHIELD_02, BROKEN_SHIELD_03, BROKEN_SHIELD_04 }

/// <summary>BGM (clip Resources/Music/&lt;name&gt;)</summary>
public enum MUSIC_TYPE { INTRO = 0, GAME_EASY, GAME_NORMAL, GAME_HARD }

/// <summary>SE (clip Resources/Sound/&lt;name&gt;)</summary>
public enum SOUND_TYPE
{
	Alert = 0, AppearShield, BombElectric, BombExplosion, BonusPoint, DestroyBall1, DestroyBall3,
	DestroyBitRobo, DestroyBossBall, DestroyShield, MoveStage, PopupOpen
}

/// <summary>トラッキングイベント (the name is the event name)</summary>
public enum TRACK_TYPE
{
	SESSION_START = 0, GAME_PLAY_COUNT, GAME_PLAY_COUNT_EASY, GAME_PLAY_COUNT_HARD, TUTOR_PLAY_COUNT,
	CONTINUE_COUNT, OPEN_PURCHASE, PURCHASE_COMPLETE, PURCHASE_LEVEL_MAX, PURCHASE_REMOVEADS,
	TAP_ADS_FULLSCR, VIEW_ADS_FULLSCR, VIEW_ADS_GAMEOVER, VIEW_ADS_BONUS, VIEW_ADS_CONTINUE,
	VIEW_ADS_POINT, VIEW_ADS_RECT, VIEW_ADS_RELOAD_BOMB
}

/// <summary>ビットロボのAnimatorトリガー名</summary>
public enum BitRoboAnimTrigger { ArmShakeHigh = 0, ArmShakeLow, Blink, RightArmShake, RightArmUp }
