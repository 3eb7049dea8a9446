using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Shared run-time data: remote settings (gravity, special stages, ads and review), the network
/// state, the game-over ad countdown and the analytics events.
/// </summary>
public static class CommonData
{
	//================================================
	//定数宣言部
	//================================================
	private const int	DEF_ADS_INTERVAL		= 3;		// ゲームオーバー何回毎に動画広告を出すか

	//================================================
	//静的変数宣言部
	//================================================
	public static bool	GL_IsFirstContact;					// インストール後の初回起動
	public static float	GL_GravityStart;					// 開始時の重力
	public static float	GL_GravityMinus;					// メインステージ毎に強める重力
	public static float	GL_GravityMinimum;					// 重力の上限(最小値)
	public static int	GL_StageHexa;						// HEXAのメインステージ
	public static int	GL_StageStealth;					// ステルスのメインステージ
	public static float	GL_SettingAdsTime;					// 動画広告までのプレイ時間(秒)
	public static bool	GL_MovieAdsView = true;				// FALSEなら毎回動画広告
	public static int	GL_SettingReviewCount;				// レビュー依頼までのゲームオーバー数
	public static int	GL_ReviewScore;						// レビュー依頼する最低スコア
	public static float	GL_ReviewVersion;					// レビュー依頼のバージョン
	public static bool	GL_IsNetwork;						// 通信可能か

	private static PlayerPrefsManager	PV_Prefs;

	//============================================================
	//リモートセッティング情報の初期化 (the values passed in are the defaults)
	//============================================================
	public static void InitRemoteSetting(PlayerPrefsManager prefs, float defaultGravity, float gravityPlus, float gravityMax, int hexaStage, int stealthStage)
	{
		PV_Prefs				= prefs;

		GL_GravityStart			= RemoteSettings.GetFloat("GRAVITY_START", defaultGravity);
		GL_GravityMinus			= RemoteSettings.GetFloat("GRAVITY_MINUS", gravityPlus);
		GL_GravityMinimum		= RemoteSettings.GetFloat("GRAVITY_MINIMUM", gravityMax);
		GL_StageHexa			= RemoteSettings.GetInt("STAGE_HEXA", hexaStage);
		GL_StageStealth			= RemoteSettings.GetInt("STAGE_STEALTH", stealthStage);
		// a video after a minute of play, a review request after 3 game overs with 100 points
		GL_SettingAdsTime		= RemoteSettings.GetFloat("ADS_TIME", 60.0f);
		GL_MovieAdsView			= RemoteSettings.GetBool("MOVIE_ADS_VIEW", true);
		GL_SettingReviewCount	= RemoteSettings.GetInt("REVIEW_COUNT", 3);
		GL_ReviewScore			= RemoteSettings.GetInt("REVIEW_SCORE", 100);
		GL_ReviewVersion		= RemoteSettings.GetFloat("REVIEW_VERSION", 1.10f);

		GL_IsNetwork			= Application.internetReachability != NetworkReachability.NotReachable;

		//新しいバージョンならレビュー依頼をやり直す
		PV_Prefs.ClearCheckReviewDayTime();
	}

	//============================================================
	//ゲームオーバー毎に数えて、動画広告の番ならTRUE
	//============================================================
	public static bool AdsCountDown()
	{
		int count = PV_Prefs.GL_AdsCount + 1;
		if (count >= DEF_ADS_INTERVAL)
		{
			PV_Prefs.SetGameOverAdsCount(0);
			return true;
		}
		PV_Prefs.SetGameOverAdsCount(count);
		return false;
	}

	//============================================================
	//トラッキング
	//============================================================
	public static void SendTrackEvent(TRACK_TYPE type)
	{
		Analytics.CustomEvent(type.ToString(), new Dictionary<string, object>());
	}

	//やられたステージ
	public static void SendDeadStageTrackEvent(int stage)
	{
		Analytics.CustomEvent("DEAD_STAGE", new Dictionary<string, object> { { "stage", stage } });
	}

	//プレイ時間 (also counts the play and its time in the prefs)
	public static void SendPlayTimeTrackEvent(float seconds)
	{
		PV_Prefs.SetTotalPlays();
		PV_Prefs.SetTotalTime(seconds);
		Analytics.CustomEvent("PLAY_TIME", new Dictionary<string, object> { { "seconds", seconds }, { "plays", PV_Prefs.GL_TotalPlays } });
	}

	//スコア
	public static void SendScoreTrackEvent(int score)
	{
		Analytics.CustomEvent("SCORE", new Dictionary<string, object> { { "score", score } });
	}
}
