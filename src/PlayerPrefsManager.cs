/*
 * Keeps the game's saved settings, progress, scores, counters and purchase flags in public GL_
 * fields, and mirrors each change into storage through the ObscuredPrefs alias. Init must run
 * first. It returns early after its first call. It resets storage with ClearPlayerPrefs when the
 * first-run marker is 0, and migrates older data with UpdatePrefsV110 when only the version marker
 * is 0. It then loads every field back from storage. Each setter updates its field and writes the
 * matching key in one step, while SavePlayerPrefs flushes the store and the purchase handlers also
 * notify the prefab-assigned popup and IAP controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ObscuredPrefs = PlayerPrefsElite;

/// ------------------------------------------------------
/// PlayerPrefs入出力用処理まとめ
/// [はじめてログインしたか][現在のチャプター][チャプター状態]
/// [チュートリアルフラグ][BGM音量][SE音量][ミサイルスピード][ロックオン数][ハイスコア][ランキング]
/// [プレイ回数][プレイ時間][レビュー依頼回数][レビュー依頼経過日付]
/// ------------------------------------------------------
public class PlayerPrefsManager : MonoBehaviour{

   //-----------------------------
   // プレハブ設定項目
   //-----------------------------
   public PopupManager GI_PopupMan;
   /// <summary>
   /// These prefab-assigned references are used only by the purchase success and failure handlers,
   /// which dereference them directly, so both must be set before any purchase callback arrives.
   /// </summary>
   public PopupIAPController GI_IAPCon;

   //-----------------------------
   // 各PlayerPrefsキー定義
   //-----------------------------
   /// <summary>初回起動かどうか</summary>
   public const string PREF_FIRST_EXEC		= "FIRST_EXEC";
   /// <summary>現在のチャプター</summary>
   public const string PREF_CURRENT_CHAPTER = "CURRENT_CHAPTER";
   /// <summary>チャプター状態</summary>
   public const string PREF_CHAPTER_STATUS 	= "CHAPTER_";
   /// <summary>チュートリアルフラグ</summary>
   public const string PREF_TUTORIAL_FLAG	= "TUTOR_FLAG";
   /// <summary>BGMのON/OFFフラグ</summary>
   public const string PREF_AUDIO_BGM_SWITCH	= "AUDIO_BGM_SWITCH";
   /// <summary>SEのON/OFFフラグ</summary>
   public const string PREF_AUDIO_SE_SWITCH	= "AUDIO_SE_SWITCH";
   /// <summary>音量（BGM）</summary>
   public const string PREF_AUDIO_BGM_VOLUME = "AUDIO_BGM_VOLUME";
   /// <summary>音量（SE）</summary>
   public const string PREF_AUDIO_SE_VOLUME	= "AUDIO_SE_VOLUME";
   /// <summary>パワーアップ（ミサイルスピード）</summary>
   public const string PREF_POW_MISSILE_SPEED = "POW_MISSILE_SPEED";
   /// <summary>パワーアップ（ロックオン数）</summary>
   public const string PREF_POW_LOCKON_COUNT 	= "POW_LOCKON_COUNT"; 
   /// <summary>ハイスコア（ノーマルモード版）</summary>
   public const string PREF_HIGH_SCORE			= "HIGH_SCORE";
   /// <summary>ハイスコア順位（同上）</summary>
   public const string PREF_RANKING				= "RANKING";
   /// <summary>総合プレイ回数</summary>
   public const string PREF_TOTAL_PLAYS		= "TOTAL_PLAYS";
   /// <summary>総合プレイ時間</summary>
   public const string PREF_TOTAL_TIME			= "TOTAL_TIME";
   /// <summary>レビュー依頼回数</summary>
   public const string PREF_REVIEW_COUNT		= "REVIEW_COUNT";
   /// <summary>レビュー依頼経過日付</summary>
   public const string PREF_REVIEW_DAYTIME		= "REVIEW_DAYTIME";
   /// <summary>
   /// Holds the CommonData.GL_ReviewVersion that was current when the review date was recorded;
   /// ClearCheckReviewDayTime compares the current version against it.
   /// </summary>
   public const string PREF_REVIEW_VERSION		= "REVIEW_VERSION";
   /// <summary>広告削除の購入状態</summary>
   public const string PREF_PURCHASE_REMOVEADS = "REMOVE_ADS";
   /// <summary>広告削除のキーワード</summary>
   public const string PURCHASE_KEYWORD_NONE   = "MADADESUYO";
   /// <summary>
   /// Purchase keys store one of these fixed strings rather than a bool. Init treats a purchase as
   /// owned only when the stored string equals the matching keyword exactly, so the NONE keyword,
   /// an empty string or any other value means not owned.
   /// </summary>
   public const string PURCHASE_KEYWORD_RMVADS = "KAIMASHITA_YO_RMVADS";
   /// <summary>ゲームオーバー時の広告表示回数</summary>
   public const string PREF_GAMEOVER_ADS_COUNT = "ADS_COUNT";
   /// <summary>ログインボーナスの取得日付</summary>
   public const string PREF_LOGINBONUS_DATE    = "LOGIN_BONUS_DATE";
   /// <summary>端末内トータルポイント獲得数</summary>
   public const string PREF_TOTAL_POINTS       = "TOTAL_POINTS";
   /// <summary>言語切り替えフラグ</summary>
   public const string PREF_LOCALIZE_INDEX     = "LOCALIZE";
   /// <summary>Stealthモード時の操作説明フラグ</summary>
   public const string PREF_POPUP_STEALTH       = "POPUP_STEALTH";
   /// <summary>Hexaモード時の操作説明フラグ</summary>
   public const string PREF_POPUP_HEXA          = "POPUP_HEXA";
   /// <summary>初回バージョンVer.1.10フラグ</summary>
   public const string PREF_VERSION_110          = "VERSION_110";
   /// <summary>ゲームモード（Ver.1.10より追加）</summary>
   public const string PREF_GAME_MODE            = "GAME_MODE";
   /// <summary>ハイスコア（イージーモード版）</summary>
   public const string PREF_EASY_HIGHSCORE    			= "EASY_HIGHSCORE";
   /// <summary>ハイスコア順位（イージーモード版）</summary>
   public const string PREF_EASY_RANKING              	= "EASY_RANKING";
   /// <summary>ハイスコア（ハードモード版）</summary>
   public const string PREF_HARD_HIGHSCORE    			= "HARD_HIGHSCORE";
   /// <summary>ハイスコア順位（ハードモード版）</summary>
   public const string PREF_HARD_RANKING              	= "HARD_RANKING";

   /// <summary>課金アイテム/レベル最強化（フラグ）</summary>
   public const string PREF_PURCHASE_LEVELMAX   	  = "WEAPON_LEVEL_MAX"; 
   /// <summary>課金アイテム/レベル最強化のキーワード</summary>
   public const string PURCHASE_KEYWORD_LEVMAX 		  = "YATTAAA_LEVMAX_DAYO"; 
   /// <summary>課金アイテム/コレクションパック（フラグ）</summary>
   public const string PREF_PURCHASE_COMPLETE   	  = "COMPLETE_PACK"; 
   /// <summary>課金アイテム/コレクションパックのキーワード</summary>
   public const string PURCHASE_KEYWORD_COMP 		  = "COMP_SICHATTA_YO"; 

   /// <summary>爆弾所持数</summary>
   public const string PREF_BOMB_COUNT				  = "BOMB_COUNT"; 
   /// <summary>爆弾ボタンの位置</summary>
   public const string PREF_BOMB_POSITION			  = "BOMB_POSITION"; 
   /// <summary>ボム解説の表示フラグ</summary>
   public const string PREF_BOMB_GUIDE				  = "BOMB_GUIDE"; 
   /// <summary>コンティニュー数</summary>
   public const string PREF_CONTINUE_COUNT			  = "CONTINUE_COUNT"; 
   /// <summary>ポイント2倍応援数</summary>
   public const string PREF_DBL_POINT_COUNT			  = "DBLPOINT_COUNT";
   /// <summary>Easyチュートリアルの操作説明フラグ</summary>
   public const string PREF_POPUP_EASYTUTOR       = "POPUP_EASY_TUTOR";
   /// <summary>Hexaチュートリアルの操作説明フラグ</summary>
   public const string PREF_POPUP_HEXATUTOR          = "POPUP_HEXA_TUTOR";

   // V110までの旧データ退避用
   private const int DEF_ELITE_KEY_NORMAL	  = 0;
   /// <summary>
   /// Besides serving as marker values for the first-run and version keys (0 unset, 1 set), these
   /// constants are passed as the trailing argument of many store calls below.
   /// </summary>
   private const int DEF_ELITE_KEY_PURCHASE	  = 1;
   /// <summary>
   /// Passed as the trailing store argument for progress, score, counter and review keys.
   /// </summary>
   private const int DEF_ELITE_KEY_ACHIVE	  = 2;

   //-----------------------------
   // 使用グローバル変数宣言
   //-----------------------------
   /// <summary>初回起動かどうか</summary>
   public bool GL_IsFirst = false;
   /// <summary>現在のチャプター</summary>
   public CHAPTER_ID GL_CurrentChapter;
   /// <summary>チュートリアルフラグ</summary>
   public bool GL_TutorFlag;
   /// <summary>BGMのON/OFFフラグ</summary>
   public bool GL_AudioBgmSwitch;
   /// <summary>SEのON/OFFフラグ</summary>
   public bool GL_AudioSeSwitch;
   /// <summary>音量BGM</summary>
   public float GL_AudioBgmVolume;
   /// <summary>音量SE</summary>
   public float GL_AudioSeVolume;
   /// <summary>ミサイルスピード</summary>
   public int GL_MissileSpeed;
   /// <summary>ロック数</summary>
   public int GL_LockOnCount;
   /// <summary>ゲームモード（Ver.1.10より追加）</summary>
   public GAME_MODE GL_GameMode;
   /// <summary>ハイスコア</summary>
   public int GL_HighScore;
   /// <summary>ハイスコア（イージーモード版）</summary>
   public int GL_EasyHighScore;
   /// <summary>ハイスコア（ハードモード版）</summary>
   public int GL_HardHighScore;
   /// <summary>総合プレイ回数</summary>
   public int GL_TotalPlays;
   /// <summary>総合プレイ時間</summary>
   public float GL_TotalTime;
   /// <summary>レビュー回数</summary>
   public int GL_ReviewCount;
   /// <summary>レビュー済みかどうか</summary>
   public bool GL_IsReview;
   /// <summary>ゲームオーバー時のAds表示回数</summary>
   public int GL_AdsCount;
   /// <summary>広告関係の購入フラグ</summary>
   public bool GL_PurchaseRemoveAds;

   /// <summary>パワーアップ関係の購入フラグ（レベル最強化）</summary>
   public bool GL_PurchaseLevelMax;
   /// <summary>全部入りの購入フラグ（コンプリートパック）</summary>
   public bool GL_PurchaseComplete;
   /// <summary>所持爆弾数</summary>
   public int GL_BombCount;
   /// <summary>爆弾ボタン位置</summary>
   public BOMB_POS GL_BombPosition = BOMB_POS.RIGHT;
   /// <summary>ボム解説の表示フラグ</summary>
   public bool GL_BombGuide;
   /// <summary>コンティニュー数</summary>
   public int GL_ContinueCount;
   /// <summary>ポイント2倍の応援数</summary>
   public int GL_DblPointCount;
   /// <summary>ログインボーナス取得日付</summary>
   public string GL_LoginBonusDate = string.Empty;
   /// <summary>累計ポイント獲得数</summary>
   public int GL_TotalPoints;
   /// <summary>言語リソースを切り替えるインデックス</summary>
   public int GL_LocalizeIndex;
   /// <summary>Stealthモード時の操作説明フラグ</summary>
   public POPUP_DISP GL_PopupDispStealth;
   /// <summary>Hexaモード時の操作説明フラグ</summary>
   public POPUP_DISP GL_PopupDispHexa;
   /// <summary>Easyチュートリアルの操作説明フラグ</summary>
   public POPUP_DISP GL_PopupEasyTutor;
   /// <summary>Hexaチュートリアルの操作説明フラグ</summary>
   public POPUP_DISP GL_PopupHexaTutor;   
   /// <summary>ハイスコア順位</summary>
   public int GL_Ranking = -1;
   /// <summary>ハイスコア順位（イージーモード版）</summary>
   public int GL_EasyRanking = -1;
   /// <summary>ハイスコア順位（ハードモード版）</summary>
   public int GL_HardRanking = -1;

   /// <summary>初期化完了したかどうか</summary>
   private bool PV_IsInit = false;

   //-----------------------------
   // 初期化
   //-----------------------------
   public void Init(){
	  // Repeated calls return here, so in-memory fields keep their current values and the
	  // first-run reset or migration never runs twice per instance.
	  if (PV_IsInit) {
		 return;
	  }
	  PV_IsInit = true;
	  // -------------------
	  // 初期起動判定
	  //--------------------
	  GL_IsFirst = false;
	  // 初起動検知
	  int wk_exec = ObscuredPrefs.GetInt (PREF_FIRST_EXEC);
	  // Version Check
	  int wk_ver  = ObscuredPrefs.GetInt(PREF_VERSION_110);
	  // A first-run marker of 0 means SetPrefsFirstLogin has never stored its marker, so storage
	  // is reset to defaults. The version branch is checked only when this test fails, so a fresh
	  // install is never migrated.
	  if (wk_exec == DEF_ELITE_KEY_NORMAL) {
		 // インストール初期起動は初期化処理
		 CommonData.GL_IsFirstContact = true;
		 // Writes defaults to storage before the load section below, so the reads that follow
		 // return these defaults. GL_IsFirst becomes true here and stays true until
		 // SetPrefsFirstLogin runs.
		 ClearPlayerPrefs ();
	  } else if (wk_ver == DEF_ELITE_KEY_NORMAL) {
		 // Version Upだった場合、初期化処理（削除は行わないので不要なkeyは残ったまま）
		 Debug.Log("★V110 FIRST!! Update PlayerPrefs ★");
		 // This branch handles an existing install whose version marker is still 0. It rewrites
		 // the newer keys and converts missile speed, then sets the marker so the migration runs
		 // only once.
		 UpdatePrefsV110();
		 ObscuredPrefs.SetInt(PREF_VERSION_110, DEF_ELITE_KEY_PURCHASE);
	  }

	  //-------------------
	  // 保存情報取得
	  //--------------------
	  GL_GameMode      = (GAME_MODE)ObscuredPrefs.GetInt (PREF_GAME_MODE);
	  // Enum values are stored as ints and cast straight back, so the stored int must match a
	  // member of the enum for the field to hold a named value.
	  GL_CurrentChapter = (CHAPTER_ID)ObscuredPrefs.GetInt(PREF_CURRENT_CHAPTER);
	  GL_TutorFlag      = ObscuredPrefs.GetBoolean(PREF_TUTORIAL_FLAG);
	  GL_MissileSpeed   = ObscuredPrefs.GetInt (PREF_POW_MISSILE_SPEED);
	  GL_LockOnCount    = ObscuredPrefs.GetInt (PREF_POW_LOCKON_COUNT);
	  GL_HighScore      = ObscuredPrefs.GetInt (PREF_HIGH_SCORE);
	  GL_Ranking        = ObscuredPrefs.GetInt (PREF_RANKING);
	  GL_EasyHighScore      = ObscuredPrefs.GetInt (PREF_EASY_HIGHSCORE);
	  GL_EasyRanking        = ObscuredPrefs.GetInt (PREF_EASY_RANKING);
	  GL_HardHighScore      = ObscuredPrefs.GetInt (PREF_HARD_HIGHSCORE);
	  GL_HardRanking        = ObscuredPrefs.GetInt (PREF_HARD_RANKING);
	  GL_TotalPlays     = ObscuredPrefs.GetInt (PREF_TOTAL_PLAYS);
	  GL_TotalTime      = ObscuredPrefs.GetFloat (PREF_TOTAL_TIME);
	  GL_TotalPoints    = ObscuredPrefs.GetInt (PREF_TOTAL_POINTS);

	  GL_BombCount      = ObscuredPrefs.GetInt (PREF_BOMB_COUNT);
	  // Bomb position is restored the same way, as a cast of the int written by
	  // SetPrefsBombPosition.
	  GL_BombPosition   = (BOMB_POS)ObscuredPrefs.GetInt (PREF_BOMB_POSITION);
	  // SetPrefsBombGuide stores the bomb guide as 1 or 0, and here any nonzero value reads as
	  // true.
	  int wkBombGuide   = ObscuredPrefs.GetInt (PREF_BOMB_GUIDE);
	  if ( wkBombGuide == 0 ) {
		 GL_BombGuide = false;
	  } else {
		 GL_BombGuide = true;
	  }
	  GL_ContinueCount  = ObscuredPrefs.GetInt (PREF_CONTINUE_COUNT);
	  GL_DblPointCount  = ObscuredPrefs.GetInt (PREF_DBL_POINT_COUNT);

	  // 各Chapter状態
	  InitAllChapterStatus ();
	  // 各BGMフラグ取得
	  int wkBgmSwitch = ObscuredPrefs.GetInt(PREF_AUDIO_BGM_SWITCH);
	  // A nonzero stored switch turns the flag on; a zero leaves whatever value the field already
	  // holds, which after ClearPlayerPrefs is true.
	  if (wkBgmSwitch != DEF_ELITE_KEY_NORMAL) {
		 GL_AudioBgmSwitch = true;
	  }
	  // 各SEフラグ取得
	  int wkSeSwitch = ObscuredPrefs.GetInt(PREF_AUDIO_SE_SWITCH);
	  // The SE switch follows the same rule as the BGM switch above.
	  if (wkSeSwitch != DEF_ELITE_KEY_NORMAL) {
		 GL_AudioSeSwitch = true;
	  }
	  GL_AudioBgmVolume = ObscuredPrefs.GetFloat (PREF_AUDIO_BGM_VOLUME);
	  GL_AudioSeVolume  = ObscuredPrefs.GetFloat (PREF_AUDIO_SE_VOLUME);
	  // 広告削除購入チェック
	  GL_PurchaseRemoveAds = false;
	  string wkRemoveAds = ObscuredPrefs.GetString (PREF_PURCHASE_REMOVEADS);
	  // Equals is called on the constant, so a null result from the store cannot throw and simply
	  // counts as not purchased.
	  if (PURCHASE_KEYWORD_RMVADS.Equals (wkRemoveAds)) {
		 GL_PurchaseRemoveAds = true;
	  }
	  // レベル最強化
	  GL_PurchaseLevelMax = false;
	  string wkLevelMax = ObscuredPrefs.GetString (PREF_PURCHASE_LEVELMAX);
	  if (PURCHASE_KEYWORD_LEVMAX.Equals (wkLevelMax)) {
		 GL_PurchaseLevelMax = true;
	  }
	  // コンプリートパック
	  GL_PurchaseComplete = false;
	  string wkComplete = ObscuredPrefs.GetString (PREF_PURCHASE_COMPLETE);
	  // Owning the complete pack implies the other two purchases, so both flags are forced on in
	  // memory regardless of their own stored keywords.
	  if (PURCHASE_KEYWORD_COMP.Equals (wkComplete)) {
		 GL_PurchaseComplete = true;
		 GL_PurchaseRemoveAds = true;
		 GL_PurchaseLevelMax = true;
	  }
	  GL_AdsCount = ObscuredPrefs.GetInt (PREF_GAMEOVER_ADS_COUNT);
	  GL_LoginBonusDate  = ObscuredPrefs.GetString (PREF_LOGINBONUS_DATE);

	  GL_ReviewCount	 = ObscuredPrefs.GetInt(PREF_REVIEW_COUNT);
	  string wkIsReview  = ObscuredPrefs.GetString(PREF_REVIEW_DAYTIME);
	  // Any non-empty stored date, as written by SetPrefsReviewDayTime, marks the review as done;
	  // ClearCheckReviewDayTime writes an empty string to undo it.
	  if ( ! string.Empty.Equals( wkIsReview ) ) {
		 GL_IsReview = true;
	  }
	  GL_LocalizeIndex  = ObscuredPrefs.GetInt (PREF_LOCALIZE_INDEX);
	  // The four popup display settings are stored as ints by their setters at the end of the
	  // class and cast back to POPUP_DISP here.
	  GL_PopupDispStealth = (POPUP_DISP)ObscuredPrefs.GetInt (PREF_POPUP_STEALTH);
	  GL_PopupDispHexa    = (POPUP_DISP)ObscuredPrefs.GetInt (PREF_POPUP_HEXA);
	  GL_PopupEasyTutor    = (POPUP_DISP)ObscuredPrefs.GetInt (PREF_POPUP_EASYTUTOR);
	  GL_PopupHexaTutor    = (POPUP_DISP)ObscuredPrefs.GetInt (PREF_POPUP_HEXATUTOR);
   }
   //-----------------------------
   // PlayerPrefs初期化
   //-----------------------------
   public void ClearPlayerPrefs(){
	  // Defaults for a fresh install are 10 bombs, 5 continues, a lock-on count of 1, a missile
	  // speed of 0, and a ranking of -1 for each of the three modes.
	  GL_IsFirst		= true;
	  GL_CurrentChapter = CHAPTER_ID.TUTOR_BIT_1;
	  GL_TutorFlag		= false;
	  GL_AudioBgmSwitch	= true;
	  GL_AudioSeSwitch	= true;
	  GL_AudioBgmVolume	= 0.8f;
	  GL_AudioSeVolume	= 1f;
	  GL_MissileSpeed	= 0;
	  GL_LockOnCount	= 1;
	  GL_GameMode		= GAME_MODE.NORMAL;
	  GL_HighScore      	= 0;
	  GL_Ranking       		= -1;
	  GL_EasyHighScore      = 0;
	  GL_EasyRanking       	= -1;
	  GL_HardHighScore      = 0;
	  GL_HardRanking       	= -1;
	  GL_TotalPlays			= 0;
	  GL_TotalTime			= 0f;
	  GL_ReviewCount		= 0;
	  GL_AdsCount			= 0;
	  GL_TotalPoints		= 0;
	  GL_BombCount      	= 10;
	  GL_BombPosition  	  	= BOMB_POS.RIGHT;
	  GL_BombGuide			= true;
	  GL_ContinueCount  	= 5;
	  GL_DblPointCount		= 0;

	  // 一応中身クリア
	  SetPrefsGameMode( GL_GameMode );
	  // Only the keys passed to these calls are rewritten. Fields such as the high scores, total
	  // plays, total time and total points are reset in memory only.
	  SetPrefsCurrentChapter (GL_CurrentChapter);
	  SetPrefsTutorialFlag (GL_TutorFlag);
	  SetPrefsMissileSpeed(GL_MissileSpeed);
	  SetPrefsLockonCount(GL_LockOnCount);
	  // The ranking for each mode is written separately through the per-mode dispatch in
	  // SetPrefsRank.
	  SetPrefsRank (GL_Ranking, GAME_MODE.NORMAL );
	  SetPrefsRank (GL_EasyRanking, GAME_MODE.EASY );
	  SetPrefsRank (GL_HardRanking, GAME_MODE.HARD );
	  // Passing the volume also derives and stores the on/off switch; 0.8 and 1 are both nonzero,
	  // so both switches are saved as on.
	  SetPrefsBgmSetting (GL_AudioBgmVolume);
	  SetPrefsSeSetting (GL_AudioSeVolume);
	  // Writes the not-owned keyword to all three purchase keys, so Init reads every purchase flag
	  // as false after a reset.
	  ObscuredPrefs.SetString(PREF_PURCHASE_REMOVEADS, PURCHASE_KEYWORD_NONE, 1);
	  ObscuredPrefs.SetString(PREF_PURCHASE_LEVELMAX, PURCHASE_KEYWORD_NONE, 1);
	  ObscuredPrefs.SetString(PREF_PURCHASE_COMPLETE, PURCHASE_KEYWORD_NONE, 1);
	  // Sets the review request count to 0 in both memory and storage.
	  ClearReviewCount();
	  SetGameOverAdsCount(GL_AdsCount);
	  SetPrefsBombCount( GL_BombCount );
	  SetPrefsBombPosition( GL_BombPosition );
	  SetPrefsBombGuide( GL_BombGuide );
	  SetPrefsContinueCount( GL_ContinueCount );
	  SetPrefsDoublePointCount( GL_DblPointCount );
	  SetPrefsContinueCount(5);
   }
	//-----------------------------
	// V110データ初期化＆移行処理
	//-----------------------------
	public void UpdatePrefsV110(){
		// Seeds the keys added by the newer data layout with the same defaults that
		// ClearPlayerPrefs uses.
		SetPrefsGameMode( GAME_MODE.NORMAL );
		SetPrefsBombCount( 10 );
		SetPrefsBombPosition( BOMB_POS.RIGHT );
		SetPrefsBombGuide( true );
		SetPrefsContinueCount( 5 );

		// Rescales the stored missile speed to the newer level table. Levels 0–5 are doubled (3
		// becomes 6), and levels 6–11 gain 5 (8 becomes 13). Levels 12, 13 and 14 map to 18, 21
		// and 25, and any other value, negatives included, becomes 28.
		int wkMissile = ObscuredPrefs.GetInt(PREF_POW_MISSILE_SPEED);
		// テーブル設定時の2倍したり
		switch (wkMissile) {
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			wkMissile = wkMissile * 2;
			break;
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
			wkMissile = wkMissile + 5;
			break;
		case 12:
			wkMissile = 18;
			break;
		case 13:
			wkMissile = 21;
			break;
		case 14:
			wkMissile = 25;
			break;
		// The default branch catches every value outside 0–14, so the result is always one of the
		// values produced by the cases above.
		default:
			wkMissile = 28;
			break;
		}
		// This uses the same setter as gameplay, so GL_MissileSpeed changes too; Init reloads it
		// from storage right after this migration anyway.
		SetPrefsMissileSpeed( wkMissile );
	}

   //-----------------------------
   // PlayerPrefs（デバッグ用削除）
   //-----------------------------
   public void DebugPrefsDelete( int mode ){
	  // ログインボーナス関連だけ消す
	  if ( mode == 2) {
		 // Mode 2 only clears the login bonus date, so CheckLoginBonusDate returns true again;
		 // nothing else changes.
		 GL_LoginBonusDate = string.Empty;
		 ObscuredPrefs.SetString(PREF_LOGINBONUS_DATE, GL_LoginBonusDate);
		 return;
	  }
	  GL_CurrentChapter = CHAPTER_ID.TUTOR_BIT_1;
	  GL_TutorFlag		= false;
	  GL_AudioBgmSwitch	= true;
	  GL_AudioSeSwitch	= true;
	  GL_AudioBgmVolume	= 0.8f;
	  GL_AudioSeVolume	= 1f;

	  // Mode 0 calls PlayerPrefs.DeleteAll before the writes below. Mode 1 moves progress to the
	  // TUTOR_HEXA chapter with the tutorial flag set. Any other mode just applies the reset
	  // values assigned above.
	  switch( mode ){
	  case 0:
		 PlayerPrefs.DeleteAll ();
		 break;
	  case 1:
		 GL_IsFirst			= false;
		 GL_CurrentChapter	= CHAPTER_ID.TUTOR_HEXA;
		 GL_TutorFlag		= true;
		 break;
	  default:
		 break;
	  }

	  // Every mode except 2 stores these four settings, including mode 0 right after its
	  // DeleteAll.
	  SetPrefsCurrentChapter (GL_CurrentChapter);
	  SetPrefsTutorialFlag (GL_TutorFlag);
	  SetPrefsBgmSetting (GL_AudioBgmVolume);
	  SetPrefsSeSetting (GL_AudioSeVolume);
   }

	//-----------------------------
	//     初回ユーザ用PlayerPrefs
	//-----------------------------
	public void SetPrefsFirstLogin()
	{
		// Stores 1 in both the first-run and the version keys, so later Init calls skip both the
		// reset and the V110 migration. None of the methods here write either key back to 0.
		GL_IsFirst = false;
		//★★★ElitePrefs（２度と消せない）★★★
		ObscuredPrefs.SetInt (PREF_FIRST_EXEC, DEF_ELITE_KEY_PURCHASE);
		ObscuredPrefs.SetInt (PREF_VERSION_110, DEF_ELITE_KEY_PURCHASE);
	}

	//-----------------------------
	//       ゲームモード設定
	//-----------------------------
	public void SetPrefsGameMode( GAME_MODE mode )
	{
		GL_GameMode = mode;
		ObscuredPrefs.SetInt( PREF_GAME_MODE, (int)GL_GameMode );
	}

	//-----------------------------
	//       現チャプター設定
	//-----------------------------
	public void SetPrefsCurrentChapter( CHAPTER_ID chapter )
	{
		GL_CurrentChapter = chapter;
		ObscuredPrefs.SetInt( PREF_CURRENT_CHAPTER, (int)GL_CurrentChapter );
	}

   //-----------------------------
   //       チュートリアルフラグ設定
   //-----------------------------
   public void SetPrefsTutorialFlag( bool status )
   {
	  GL_TutorFlag = status;
	  // The tutorial flag is stored as a boolean, unlike the bomb guide, which is stored as an int
	  // of 0 or 1.
	  ObscuredPrefs.SetBoolean( PREF_TUTORIAL_FLAG, GL_TutorFlag, DEF_ELITE_KEY_NORMAL );
   }

   //-----------------------------
   // チャプターステータス初期化
   //-----------------------------
   private void InitAllChapterStatus( )
   {
	  // Loads each chapter's saved status into CommonConsts rather than into a field of this
	  // class; no method here writes these keys.
	  List<stChapter> wkList = CommonConsts.GetChapterList ();
	  for (int i = 0; i < wkList.Count; i++) {
		 // The key is PREF_CHAPTER_STATUS followed by the chapter's ChapterStr; for example, a
		 // ChapterStr of X is read from CHAPTER_X.
		 string wkPrefsKey = PREF_CHAPTER_STATUS + wkList [i].ChapterStr;
		 int wkStatus = ObscuredPrefs.GetInt (wkPrefsKey);
		 CommonConsts.SetChapterStatus (wkList [i].ChapterID, (CHAPTER_STATUS)wkStatus);
	  }
   }

   //-----------------------------
   // ミサイルスピード設定
   //-----------------------------
   public void SetPrefsMissileSpeed( int level )
   {
	  GL_MissileSpeed = level;
	  ObscuredPrefs.SetInt( PREF_POW_MISSILE_SPEED, level, DEF_ELITE_KEY_ACHIVE );
   }
   //-----------------------------
   // ロックオン数
   //-----------------------------
   public void SetPrefsLockonCount( int level )
   {
	  GL_LockOnCount = level;
	  ObscuredPrefs.SetInt( PREF_POW_LOCKON_COUNT, level, DEF_ELITE_KEY_ACHIVE );
   }

   //-----------------------------
   //     爆弾所持数
   //-----------------------------
   public void SetPrefsBombCount( int count )
   {
	  GL_BombCount = count;
	  ObscuredPrefs.SetInt( PREF_BOMB_COUNT, count, DEF_ELITE_KEY_ACHIVE );
   }

   //-----------------------------
   //     爆弾ボタン位置
   //-----------------------------
   public void SetPrefsBombPosition( BOMB_POS pos )
   {
	  GL_BombPosition = pos;
	  ObscuredPrefs.SetInt( PREF_BOMB_POSITION, (int)pos, DEF_ELITE_KEY_ACHIVE );
   }

   //-----------------------------
   //    爆弾ボタン解説表示フラグ
   //-----------------------------
   public void SetPrefsBombGuide( bool status )
   {
	  GL_BombGuide = status;
	  // Stores 1 for shown and 0 for hidden, which matches the nonzero test that Init uses when
	  // reading the value back.
	  int wk = 0;
	  if ( GL_BombGuide ){ wk = 1; }
	  ObscuredPrefs.SetInt( PREF_BOMB_GUIDE, wk, DEF_ELITE_KEY_ACHIVE );
   }

   //-----------------------------
   //    コンティニュー数設定
   //-----------------------------
   public void SetPrefsContinueCount( int count )
   {
	  GL_ContinueCount = count;
	  ObscuredPrefs.SetInt( PREF_CONTINUE_COUNT, count, DEF_ELITE_KEY_ACHIVE );
   }

   //-----------------------------
   //    ポイント2倍応援数設定
   //-----------------------------
   public void SetPrefsDoublePointCount( int count )
   {
	  GL_DblPointCount = count;
	  ObscuredPrefs.SetInt( PREF_DBL_POINT_COUNT, count, DEF_ELITE_KEY_ACHIVE );
   }

   //-----------------------------
   // BGM設定
   //-----------------------------
   public void SetPrefsBgmSetting( float vol )
   {
	  int wk = 0;
	  // This is an exact float comparison. Only a volume of exactly 0 stores the switch as off,
	  // and any other value, including tiny or negative ones, stores it as on.
	  if (vol == 0) {
		 GL_AudioBgmSwitch = false;
	  } else {
		 GL_AudioBgmSwitch = true;
		 wk = 1;
	  }
	  GL_AudioBgmVolume = vol;
	  // The switch and the volume are written together so that Init can restore both.
	  ObscuredPrefs.SetInt( PREF_AUDIO_BGM_SWITCH, wk );
	  ObscuredPrefs.SetFloat( PREF_AUDIO_BGM_VOLUME, GL_AudioBgmVolume );
   }

   //-----------------------------
   // SE設定
   //-----------------------------
   public void SetPrefsSeSetting( float vol )
   {
	  // The SE setting follows the same switch rule as SetPrefsBgmSetting: only a volume of
	  // exactly 0 stores the switch as off.
	  int wk = 0;
	  if (vol == 0) {
		 GL_AudioSeSwitch = false;
	  } else {
		 GL_AudioSeSwitch = true;
		 wk = 1;
	  }
	  GL_AudioSeVolume = vol;
	  ObscuredPrefs.SetInt( PREF_AUDIO_SE_SWITCH, wk );
	  ObscuredPrefs.SetFloat( PREF_AUDIO_SE_VOLUME, GL_AudioSeVolume );
   }

   //-----------------------------
   //         プレイ回数
   //-----------------------------
   public void SetTotalPlays( )
   {
	  // Adds one to the loaded count and stores the new total; for example, a loaded 41 is stored
	  // as 42.
	  GL_TotalPlays++;
	  ObscuredPrefs.SetInt( PREF_TOTAL_PLAYS, GL_TotalPlays, DEF_ELITE_KEY_ACHIVE );
   }
   //-----------------------------
   //         プレイ時間
   //-----------------------------
   public void SetTotalTime( float time )
   {
	  // Accumulates elapsed time onto the running total; a loaded 120.5 plus a call with 30 stores
	  // 150.5.
	  GL_TotalTime += time;
	  ObscuredPrefs.SetFloat( PREF_TOTAL_TIME, GL_TotalTime, DEF_ELITE_KEY_ACHIVE );
   }
   //-----------------------------
   //    プレイ回数ノープラス
   //-----------------------------
   public void SetTotalPlaysNoPlus( )
   {
	  // Writes the current in-memory count back without incrementing it.
	  ObscuredPrefs.SetInt( PREF_TOTAL_PLAYS, GL_TotalPlays, DEF_ELITE_KEY_ACHIVE );
   }
   //-----------------------------
   //    プレイ時間ノープラス
   //-----------------------------
   public void SetTotalTimeNoPlus( float time )
   {
	  ObscuredPrefs.SetFloat( PREF_TOTAL_TIME, GL_TotalTime, DEF_ELITE_KEY_ACHIVE );
   }

   //-----------------------------
   // レビュー依頼回数
   //-----------------------------
   public void SetReviewCount( )
   {
	  // Counts review prompts; ClearReviewCount resets the count to 0.
	  GL_ReviewCount++;
	  ObscuredPrefs.SetInt( PREF_REVIEW_COUNT, GL_ReviewCount, DEF_ELITE_KEY_ACHIVE );
   }
   //-----------------------------
   // レビュー依頼回数クリア
   //-----------------------------
   public void ClearReviewCount( )
   {
	  GL_ReviewCount = 0;
	  ObscuredPrefs.SetInt( PREF_REVIEW_COUNT, GL_ReviewCount, DEF_ELITE_KEY_ACHIVE );
   }
   //-----------------------------
   //　レビュー依頼経過日付
   //-----------------------------
   public void SetPrefsReviewDayTime( )
   {
	  GL_IsReview = true;
	  // Stores today's local date as yyyyMMdd together with the current review version, so
	  // ClearCheckReviewDayTime can later tell whether the request was made under an older
	  // version.
	  ObscuredPrefs.SetString( PREF_REVIEW_DAYTIME, DateTime.Now.ToString("yyyyMMdd"), DEF_ELITE_KEY_ACHIVE );
	  ObscuredPrefs.SetFloat( PREF_REVIEW_VERSION, CommonData.GL_ReviewVersion, DEF_ELITE_KEY_ACHIVE );
   }
   //-----------------------------
   //　レビュー日付リセットチェック
   //-----------------------------
   public void ClearCheckReviewDayTime( )
   {
	  // If the version saved with the review date is lower than the current one, the review state
	  // is cleared so the prompt can be shown again. After an earlier reset the stored version is
	  // 0, so the same branch runs again and rewrites the empty values.
	  float wkVer = ObscuredPrefs.GetFloat( PREF_REVIEW_VERSION );
	  // バージョンアップ！！
	  if ( wkVer < CommonData.GL_ReviewVersion ) {
		 GL_IsReview = false;
		 ObscuredPrefs.SetString( PREF_REVIEW_DAYTIME, string.Empty , DEF_ELITE_KEY_ACHIVE );
		 ObscuredPrefs.SetFloat( PREF_REVIEW_VERSION, 0f , DEF_ELITE_KEY_ACHIVE );
	  }
   }

   //-----------------------------
   //       広告削除
   //-----------------------------
   public void SetPrefsPurchaseRemoveAds(){
	  Debug.Log( "SetPrefsPurchaseRemoveAds : 広告削除処理が呼び出されました" );
	  // The early return stops a repeated purchase callback from writing or notifying a second
	  // time.
	  if ( GL_PurchaseRemoveAds ) { return; }

	  Debug.Log( "広告削除の購入が正常に完了しました" );

	  GL_PurchaseRemoveAds = true;
	  // Stores the owned keyword that Init compares against on the next load.
	  ObscuredPrefs.SetString( PREF_PURCHASE_REMOVEADS, PURCHASE_KEYWORD_RMVADS, 1 );
	  // Flushes right after the keyword is stored, so the purchase reaches disk without waiting
	  // for another save.
	  SavePlayerPrefs ();

	  // The IAP controller hears of completion only while the popup is open with the REMOVE_ADS
	  // type and the controller object is active; otherwise the purchase is recorded without
	  // notifying it.
	  if ( GI_PopupMan.gameObject.activeSelf && GI_PopupMan.GL_PopupType == POPUP_TYPE.REMOVE_ADS ) {
		 if ( GI_IAPCon.gameObject.activeSelf ) {
			GI_IAPCon.PurchaseComplete ();
		 }
	  }
   }
   //-----------------------------
   //       広告削除（失敗の場合
   //-----------------------------
   public void FailedRemoveAds(){
	  Debug.Log( "広告削除の購入が失敗しました" );
	  // A failed purchase changes no stored state; the failure is only forwarded to the IAP
	  // controller.
	  GI_IAPCon.PurchaseFailed ();
   }


   //-----------------------------
   //　レベル最強化
   //-----------------------------
   public void SetPrefsPurchaseLevelMax(){
	  Debug.Log( "SetPrefsPurchaseLevelMax : レベル最強化の購入処理が呼び出されました" );
	  // This also returns when Init or SetPrefsPurchaseComplete has already set the flag, so
	  // owning the complete pack blocks a second level-max purchase.
	  if ( GL_PurchaseLevelMax ) { return; }

	  Debug.Log( "レベル最強化の購入処理が正常に完了しました" );

	  GL_PurchaseLevelMax = true;
	  ObscuredPrefs.SetString( PREF_PURCHASE_LEVELMAX, PURCHASE_KEYWORD_LEVMAX, 1 );

	  // 即ミサイルスピードとロックオン数最強化
	  int wkLockOn = CommonConsts.GetLockOnLevelMax ();
	  int wkMissile = CommonConsts.GetMissileSpeedLevelMax ();
	  // Raises both power-ups to the maxima from CommonConsts at once, and writes them before the
	  // save below so they are flushed together with the keyword.
	  SetPrefsLockonCount (wkLockOn);
	  SetPrefsMissileSpeed (wkMissile);
	  SavePlayerPrefs ();

	  // Uses the same REMOVE_ADS popup check as the ad-removal handler.
	  if ( GI_PopupMan.gameObject.activeSelf && GI_PopupMan.GL_PopupType == POPUP_TYPE.REMOVE_ADS ) {
		 if ( GI_IAPCon.gameObject.activeSelf ) {
			GI_IAPCon.PurchaseComplete ();
		 }
	  }
   }
   //-----------------------------
   //　レベル最強化（失敗の場合
   //-----------------------------
   public void FailedLevelMax(){
	  Debug.Log( "レベル最強化の購入が失敗しました" );
	  GI_IAPCon.PurchaseFailed ();
   }


   //-----------------------------
   //　全部入り（コンプリートパック）
   //-----------------------------
   public void SetPrefsPurchaseComplete(){
	  Debug.Log( "SetPrefsPurchaseComplete : コンプリートの購入処理が呼び出されました" );
	  // Once the pack is owned, the method returns at once, so the level maxing below happens only
	  // on the first successful call.
	  if ( GL_PurchaseComplete ) { return; }

	  Debug.Log( "コンプリートの購入処理が正常に完了しました" );

	  GL_PurchaseComplete = true;
	  ObscuredPrefs.SetString( PREF_PURCHASE_COMPLETE, PURCHASE_KEYWORD_COMP, 1 );

	  // コンプリート：即ミサイルスピードとロックオン数最強化
	  int wkLockOn = CommonConsts.GetLockOnLevelMax ();
	  int wkMissile = CommonConsts.GetMissileSpeedLevelMax ();
	  SetPrefsLockonCount (wkLockOn);
	  SetPrefsMissileSpeed (wkMissile);
	  SavePlayerPrefs ();

	  // コンプリートで他も有効にする
	  GL_PurchaseLevelMax  = true;
	  GL_PurchaseRemoveAds = true;

	  // 閉じる処理
	  if ( GI_PopupMan.gameObject.activeSelf && GI_PopupMan.GL_PopupType == POPUP_TYPE.REMOVE_ADS ) {
		 if ( GI_IAPCon.gameObject.activeSelf ) {
			GI_IAPCon.PurchaseComplete ();
		 }
	  }
   }
   //-----------------------------
   //　全部入り（失敗の場合
   //-----------------------------
   public void FailedComplete(){
	  Debug.Log( "コンプリートの購入が失敗しました" );
	  // A failed complete-pack purchase, like the other failures, only forwards to the IAP
	  // controller.
	  GI_IAPCon.PurchaseFailed ();
   }


   //-----------------------------
   // Ads表示回数
   //-----------------------------
   public void SetGameOverAdsCount( int count ){
	  GL_AdsCount = count;
	  // Overwrites the stored count rather than incrementing it, so the caller passes the new
	  // value.
	  ObscuredPrefs.SetInt( PREF_GAMEOVER_ADS_COUNT, GL_AdsCount, DEF_ELITE_KEY_NORMAL );
   }

   //-----------------------------
   // ログインボーナス取得者処理
   //-----------------------------
   public void SetLoginBonusDate()
   {
	  // Stores today's local date as an eight-digit year-month-day string, the same format that
	  // CheckLoginBonusDate builds.
	  GL_LoginBonusDate = DateTime.Now.ToString("yyyyMMdd");
	  ObscuredPrefs.SetString( PREF_LOGINBONUS_DATE, GL_LoginBonusDate );
   }

   //-----------------------------
   // ログインボーナスチェック
   //-----------------------------
   public bool CheckLoginBonusDate()
   {
	  string wkCurrent = DateTime.Now.ToString("yyyyMMdd");
	  // Returns true whenever the stored date differs from today's string, so an empty date, as
	  // set by DebugPrefsDelete mode 2, always grants the bonus. It compares local calendar days,
	  // so passing local midnight makes it true again.
	  if ( ! wkCurrent.Equals( GL_LoginBonusDate ) ) {
		 return true;
	  }
	  return false;
   }

   //-----------------------------
   // PlayerPrefs SAVE
   //-----------------------------
   public void SavePlayerPrefs()
   {
	  // Among the methods in this class, only the purchase handlers call this flush.
	  PlayerPrefs.Save ();
   }

   //-----------------------------
   //     累計ポイント取得
   //-----------------------------
   public void SetTotalPoints(int points)
   {
	  // Replaces the total rather than adding to it, so the caller passes the accumulated value.
	  GL_TotalPoints = points;
	  ObscuredPrefs.SetInt (PREF_TOTAL_POINTS, GL_TotalPoints, DEF_ELITE_KEY_ACHIVE);
   }

   //-----------------------------
   //      ハイスコアチェック
   //-----------------------------
   public bool CheckHighScore( int score, GAME_MODE mode)
   {
	  // Selects the stored best score for the mode; a mode outside these three leaves 0, so any
	  // positive score counts as new.
	  int chkPoints = 0;
	  switch (mode) {
	  case GAME_MODE.EASY:
		 chkPoints = GL_EasyHighScore;
		 break;
	  case GAME_MODE.NORMAL:
		 chkPoints = GL_HighScore;
		 break;
	  case GAME_MODE.HARD:
		 chkPoints = GL_HardHighScore;
		 break;
	  }
	  // The test is strictly greater, so tying the best returns false; with a best of 500, a score
	  // of 500 gives false and 501 gives true.
	  if ( chkPoints < score ) {
		 return true;		 
	  }
	  return false;
   }

   //-----------------------------
   //       ハイスコア設定
   //-----------------------------
   public void SetHighScore( int highScore, GAME_MODE mode )
   {
	  // No comparison happens here, so whatever score is passed replaces the stored best, and
	  // CheckHighScore is where the comparison lives; a mode outside these three writes nothing.
	  switch (mode) {
	  case GAME_MODE.EASY:
		 GL_EasyHighScore = highScore;
		 ObscuredPrefs.SetInt (PREF_EASY_HIGHSCORE, GL_EasyHighScore, DEF_ELITE_KEY_ACHIVE);
		 break;
	  case GAME_MODE.NORMAL:
		 GL_HighScore = highScore;
		 ObscuredPrefs.SetInt( PREF_HIGH_SCORE, GL_HighScore, DEF_ELITE_KEY_ACHIVE );
		 break;
	  case GAME_MODE.HARD:
		 GL_HardHighScore = highScore;
		 ObscuredPrefs.SetInt (PREF_HARD_HIGHSCORE, GL_HardHighScore, DEF_ELITE_KEY_ACHIVE);
		 break;
	  }
   }
   //-----------------------------
   //        順位設定
   //-----------------------------
   public void SetPrefsRank( int rank, GAME_MODE mode )
   {
	  // Uses the same per-mode dispatch as SetHighScore; ClearPlayerPrefs calls it to store -1 for
	  // every mode.
	  switch (mode) {
	  case GAME_MODE.EASY:
		 GL_EasyRanking = rank;
		 ObscuredPrefs.SetInt (PREF_EASY_RANKING, GL_EasyRanking, DEF_ELITE_KEY_ACHIVE);
		 break;
	  case GAME_MODE.NORMAL:
		 GL_Ranking = rank;
		 ObscuredPrefs.SetInt( PREF_RANKING, GL_Ranking, DEF_ELITE_KEY_ACHIVE );
		 break;
	  case GAME_MODE.HARD:
		 GL_HardRanking = rank;
		 ObscuredPrefs.SetInt (PREF_HARD_RANKING, GL_HardRanking, DEF_ELITE_KEY_ACHIVE);
		 break;
	  }
   }

   //-----------------------------
   //       言語インデックス
   //-----------------------------
   public void SetPrefsLocalizeIndex( int index )
   {
	  GL_LocalizeIndex = index;
	  // Stored without a trailing argument, like the audio, login date and popup settings.
	  ObscuredPrefs.SetInt( PREF_LOCALIZE_INDEX, GL_LocalizeIndex );
   }

   //-----------------------------
   //     Stealth：操作説明の表示設定
   //-----------------------------
   public void SetPrefsPopupStealth( POPUP_DISP mode )
   {
	  GL_PopupDispStealth = mode;
	  // Each popup setting is stored as the enum's int value and cast back to POPUP_DISP by Init.
	  ObscuredPrefs.SetInt( PREF_POPUP_STEALTH, (int)GL_PopupDispStealth);
   }
   //-----------------------------
   //     Hexa：操作説明の表示設定
   //-----------------------------
   public void SetPrefsPopupHexa( POPUP_DISP mode )
   {
	  GL_PopupDispHexa = mode;
	  ObscuredPrefs.SetInt( PREF_POPUP_HEXA, (int)GL_PopupDispHexa);
   }

   //-----------------------------
   //     EasyTutor：操作説明の表示設定
   //-----------------------------
   public void SetPrefsPopupEasyTutor( POPUP_DISP mode )
   {
	  GL_PopupEasyTutor = mode;
	  ObscuredPrefs.SetInt( PREF_POPUP_EASYTUTOR, (int)GL_PopupEasyTutor);
   }
   //-----------------------------
   //     HexaTutor：操作説明の表示設定
   //-----------------------------
   public void SetPrefsPopupHexaTutor( POPUP_DISP mode )
   {
	  GL_PopupHexaTutor = mode;
	  ObscuredPrefs.SetInt( PREF_POPUP_HEXATUTOR, (int)GL_PopupHexaTutor);
   }
}
