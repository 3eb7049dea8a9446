using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game constants and tuning tables: power-up levels, ball numbers and weights, boosts, boss lists,
/// login bonus, chapter list; also the scan-line height shared by the balls.
/// </summary>
public static class CommonConsts
{
	//================================================
	//定数宣言部
	//================================================
	// AdMob ID (placeholders; the real ones are set when publishing)
	public const string	DEF_ADMOB_RECT_APP_TEST		= "YOUR_ADMOB_RECT_APP_TEST_ID";
	public const string	DEF_ADMOB_RECT_UNIT_TEST	= "YOUR_ADMOB_RECT_UNIT_TEST_ID";
	public const string	DEF_ADMOB_INTER_APP_TEST	= "YOUR_ADMOB_INTER_APP_TEST_ID";
	public const string	DEF_ADMOB_INTER_UNIT_TEST	= "YOUR_ADMOB_INTER_UNIT_TEST_ID";
	public const string	DEF_ADMOB_RECT_APP_ID		= "YOUR_ADMOB_RECT_APP_ID";
	public const string	DEF_ADMOB_RECT_UNIT_ID		= "YOUR_ADMOB_RECT_UNIT_ID";
	public const string	DEF_ADMOB_INTER_APP_ID		= "YOUR_ADMOB_INTER_APP_ID";
	public const string	DEF_ADMOB_INTER_UNIT_ID		= "YOUR_ADMOB_INTER_UNIT_ID";

	public const float	DEF_BONUS_TIME				= 10.0f;	// ボーナスステージの時間(秒): long enough for a burst of easy balls
	public const float	DEF_BOSS_DISTANCE			= 2.0f;		// ボス撃破時に巻き込む距離: about two ball sizes around the boss

	private const int	DEF_LOCKON_LEVEL_MAX		= 8;		// ロックオン数の最大レベル
	private const int	DEF_MISSILE_LEVEL_MAX		= 28;		// ミサイルスピードの最大レベル

	// 重さ毎の重力スケール (BALL_GRAVITY order); EASY x0.8, HARD x1.2
	private static readonly float[] DEF_GRAVITY_SCALE = { 0.02f, 0.03f, 0.04f, 0.05f, 0.07f, 0.09f, 0.12f };

	//================================================
	//静的変数宣言部
	//================================================
	public static float	GL_VisiblePosY;						// 走査線の高さ(BitBallTopのローカル座標)

	private static BIT_TYPE[][]		PV_BossEasy, PV_BossNormal, PV_BossHard;		// メインステージ毎のボス
	private static BIT_TYPE[]		PV_MiniEasy, PV_MiniNormal, PV_MiniHard;		// メインステージ毎の中ボス
	private static Dictionary<CHAPTER_ID, CHAPTER_STATUS> PV_ChapterStatus = new Dictionary<CHAPTER_ID, CHAPTER_STATUS>();

	//============================================================
	//BOSSの種別表
	//EASY/NORMAL: main stage 1..10, HARD: 1..5. NORMAL and HARD keep HEXA mode once it has begun,
	//and a BIT_4 boss has no HEXA number, so their tables use BIT_5 and up only.
	//============================================================
	public static void InitBossParam()
	{
		BIT_TYPE b4 = BIT_TYPE.BIT_4, b5 = BIT_TYPE.BIT_5, b6 = BIT_TYPE.BIT_6, b8 = BIT_TYPE.BIT_8;

		PV_BossEasy = new BIT_TYPE[][] {
			new[]{b4}, new[]{b4,b4}, new[]{b5}, new[]{b4,b5}, new[]{b5,b5},
			new[]{b6}, new[]{b5,b6}, new[]{b6,b6}, new[]{b8}, new[]{b6,b8} };
		PV_BossNormal = new BIT_TYPE[][] {
			new[]{b5}, new[]{b5,b5}, new[]{b6}, new[]{b5,b6}, new[]{b6,b6},
			new[]{b8}, new[]{b5,b8}, new[]{b6,b8}, new[]{b5,b6,b8}, new[]{b6,b8,b8} };
		PV_BossHard = new BIT_TYPE[][] {
			new[]{b5,b6}, new[]{b6,b6}, new[]{b5,b6,b8}, new[]{b6,b8,b8}, new[]{b8,b8,b8} };

		PV_MiniEasy   = new[]{ b4, b4, b4, b4, b5, b5, b5, b5, b6, b6 };
		PV_MiniNormal = new[]{ b5, b5, b5, b5, b5, b6, b6, b6, b6, b6 };
		PV_MiniHard   = new[]{ b5, b5, b6, b6, b6 };
	}

	//ボスの種別リスト
	public static BIT_TYPE[] GetBossTypes(int mainStage, GAME_MODE mode)
	{
		switch (mode)
		{
		case GAME_MODE.EASY:	return PV_BossEasy[mainStage - 1];
		case GAME_MODE.HARD:	return PV_BossHard[mainStage - 1];
		default:				return PV_BossNormal[mainStage - 1];
		}
	}

	//中ボスの種別
	public static BIT_TYPE GetMinibossType(int mainStage, GAME_MODE mode)
	{
		switch (mode)
		{
		case GAME_MODE.EASY:	return PV_MiniEasy[mainStage - 1];
		case GAME_MODE.HARD:	return PV_MiniHard[mainStage - 1];
		default:				return PV_MiniNormal[mainStage - 1];
		}
	}

	//============================================================
	//パワーアップ
	//============================================================
	public static int GetLockOnLevelMax()
	{
		return DEF_LOCKON_LEVEL_MAX;
	}

	public static int GetMissileSpeedLevelMax()
	{
		return DEF_MISSILE_LEVEL_MAX;
	}

	//レベル = 同時ロックオン数
	public static int GetLockOnCount(int level)
	{
		if (level < 1)
			return 1;
		return level;
	}

	//ミサイルスピード(ワールド単位/秒): 8 at level 0, +0.5 per level
	public static float GetMissileSpeed(int level)
	{
		return 8.0f + 0.5f * level;
	}

	//ログインボーナスのスター数: grows with the robot's power-up levels
	public static int GetLoginBonus(int lockOnLevel, int missileSpeedLevel)
	{
		return 100 + (lockOnLevel + missileSpeedLevel) * 10;
	}

	//============================================================
	//走査線の高さ
	//============================================================
	public static void SetBallVisiblePosY(float y)
	{
		GL_VisiblePosY = y;
	}

	//============================================================
	//ビットボールの番号 (1..15)
	//Only numbers the switches can make: the chapter's bits, at most 3 in EASY and 4 otherwise
	//(a HEXA chapter always has 4; HARD's game always uses its 4). 0 is never used: an all-off panel would match it.
	//============================================================
	public static int GetBallNumber(ChapterParameter param, GAME_MODE mode, int mainStage, int stage, bool isBonus)
	{
		int bits = (mode == GAME_MODE.HARD && param.Type == CHAPTER_TYPE.GAME) ? 4 : (int)param.BitType;
		int max = (mode == GAME_MODE.EASY && param.HexaMode == false) ? 3 : 4;
		if (bits > max)
			bits = max;

		//ボーナスはスイッチ1本で作れる番号
		if (isBonus)
			return 1 << Random.Range(0, bits);

		//HEXAは10..15を多めに
		if (param.HexaMode && bits == 4 && Random.Range(0, 100) < 70)
			return Random.Range(10, 16);

		return Random.Range(1, 1 << bits);
	}

	//重力スケール
	public static float GetBallGravity(BALL_GRAVITY gravity, GAME_MODE mode)
	{
		float scale = DEF_GRAVITY_SCALE[(int)gravity];
		switch (mode)
		{
		case GAME_MODE.EASY:	return scale * 0.8f;
		case GAME_MODE.HARD:	return scale * 1.2f;
		default:				return scale;
		}
	}

	//跳ね返り係数
	public static float GetBallBounce(BALL_BOUNCE bounce)
	{
		switch (bounce)
		{
		case BALL_BOUNCE.LITTLE_BOUND:	return 0.1f;
		case BALL_BOUNCE.NORMAL_BOUND:	return 0.3f;
		default:						return 0.6f;
		}
	}

	//ビットボール生成数
	public static int GetBallCreateCount(BALL_CREATE create)
	{
		switch (create)
		{
		case BALL_CREATE.CREATE_1to2:	return Random.Range(1, 3);
		case BALL_CREATE.CREATE_1to3:	return Random.Range(1, 4);
		default:						return 1;
		}
	}

	//ブースト生成数 (0 = 発生しない); force skips the roll
	public static int GetBoostIsFire(BOOST_RATE rate, BOOST_CREATE count, bool force)
	{
		int per = 50;
		switch (rate)
		{
		case BOOST_RATE.BOOST_PER_10:	per = 10; break;
		case BOOST_RATE.BOOST_PER_30:	per = 30; break;
		}
		if (force == false && Random.Range(0, 100) >= per)
			return 0;

		if (count == BOOST_CREATE.CREATE_2to4)
			return Random.Range(2, 5);
		return Random.Range(2, 7);
	}

	//============================================================
	//チャプター (the tutorial chapters)
	//============================================================
	public static List<stChapter> GetChapterList()
	{
		List<stChapter> list = new List<stChapter>();
		for (CHAPTER_ID id = CHAPTER_ID.TUTOR_BIT_1; id <= CHAPTER_ID.TUTOR_HEXA; ++id)
		{
			stChapter chapter;
			chapter.ChapterStr = id.ToString();
			chapter.ChapterID = id;
			list.Add(chapter);
		}
		return list;
	}

	public static void SetChapterStatus(CHAPTER_ID id, CHAPTER_STATUS status)
	{
		PV_ChapterStatus[id] = status;
	}
}
