/*
 * Keeps the chapter and stage parameter tables set in the inspector. It exposes them through one
 * shared ChapterParameter, PV_CurrentParam. GetChapterParameter fills it from a chapter entry and
 * UpdateStageParameter then overwrites its stage-level fields. InitStageParameter must run first:
 * it builds both lists and collects each StagePathController among GI_StageTop's direct children,
 * snapping each to the TITLE layout. The layout methods later drive all collected paths to a
 * PATH_INDEX and treat HARD-only pieces separately. SetStageScale and SetBackColor tween the stage
 * scale and the background colour, and SetStageScale keeps GameManager's visible anchor in step.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class StageManager : MonoBehaviour
{
	//================================================
	//定数宣言部
	//================================================
	private const float							DEF_STAGE_MOVE_DURATION			= 1.0f;		// ステージ移動時間

	//================================================
	//グローバル変数宣言部
	//================================================
	public	GameObject							GI_StageTop;						// ステージ配置の親オブジェクト.Public.InspectorよりAssign
	public	SpriteRenderer						GI_Background;							// 背景カラー.Public.InspectorよりAssign

	public	float								GL_DefaultGravity;		// デフォルトの重力
	public	float								GL_GravityPlus;		// 重力増加加算値
	public	float								GL_GravityMax;	// 重力上限

	public	int 								GL_HexaStage;	//特殊ステージ（ヘキサのステージIndex）
	public	PATH_INDEX							GL_HexaPath;
	public	int 								GL_StealthStage;	//特殊ステージ（ステルスのステージIndex）
	public	PATH_INDEX							GL_StealthPath;
	public	int 								GL_BossStage;	//特殊ステージ（ボスのステージIndex）
	public	PATH_INDEX							GL_BossPath;

	//ステージ設定値テーブル（Chapter0=Title,Chapter1=Tutorial,Chapter2=StageTutorial,Chapter3=GameStage）
	public	ChapterParameter					Title;
	public	ChapterParameter					Tutorial_01;
	public	ChapterParameter					Tutorial_02;
	public	ChapterParameter					Tutorial_03;
	public	ChapterParameter					Tutorial_04;
	public	ChapterParameter					Tutorial_05;

	public	ChapterParameter					GameStage;
	public	StageParameter						Stage01,Stage02,Stage03,Stage04,Stage05,Stage06,Stage07,Stage08,Stage09;

	//================================================
	//静的変数宣言部（outer参照）
	//================================================
	[HideInInspector]
	public	GameManager							GL_GameMan;							// ゲームマネージャ
	[HideInInspector]
	public	PlayerPrefsManager					GL_Prefs;							// 永続データ読み書き係
	[HideInInspector]
	public	List<StagePathController>			GL_StagePath;						// ステージ配置情報情報リスト
	//================================================
	//プライベート変数宣言部
	//================================================
	private List<ChapterParameter>				PV_ChapterParam;						// チャプター単位での設定値配列
	/// <summary>
	/// Filled in order Stage01 to Stage09, so UpdateStageParameter's stage index 0 means Stage01
	/// and 8 means Stage09.
	/// </summary>
	private List<StageParameter>				PV_StageParam;							// ステージ単位での設定値配列
	/// <summary>
	/// One instance is reused. Both GetChapterParameter and UpdateStageParameter write into it, so
	/// its contents reflect the last call of either.
	/// </summary>
	private ChapterParameter					PV_CurrentParam;						// 現在チャプター単位での設定値
    //================================================
    //共通初期化
    //================================================
    void Start ()
	{

	}
	//============================================================
	//ステージ設定情報初期化
	//============================================================
	public void InitStageParameter(GameManager gman, PlayerPrefsManager prefs)
	{
		// Only the first call does any work. Later calls return at once and keep the managers and
		// lists from that first call.
		if (PV_ChapterParam != null)
			return;

		//------------------------------------------------------
		//参照情報初期化
		//------------------------------------------------------
		GL_GameMan			= gman;					// GameManagerステータス参照.プランナーグローバル変数
		GL_Prefs			= prefs;				// GameManager一時プレイ情報参照

		//------------------------------------------------------
		//チャプター単位でのステージ設定値テーブルをリストに登録
		//------------------------------------------------------
		PV_ChapterParam		= new List<ChapterParameter>();
		// The list order sets each chapter's index. Index 0 is Title, which is also the fallback
		// in GetChapterParameter.
		PV_ChapterParam.Add(Title);
		PV_ChapterParam.Add(Tutorial_01);
		PV_ChapterParam.Add(Tutorial_02);
		PV_ChapterParam.Add(Tutorial_03);
		PV_ChapterParam.Add(Tutorial_04);
		PV_ChapterParam.Add(Tutorial_05);
		PV_ChapterParam.Add(GameStage);

		//-------------------------------------------------------
		//ステージ単位分のデータを作成
		//-------------------------------------------------------
		PV_StageParam		= new List<StageParameter>();
		PV_StageParam.Add(Stage01);
		PV_StageParam.Add(Stage02);
		PV_StageParam.Add(Stage03);
		PV_StageParam.Add(Stage04);
		PV_StageParam.Add(Stage05);
		PV_StageParam.Add(Stage06);
		PV_StageParam.Add(Stage07);
		PV_StageParam.Add(Stage08);
		PV_StageParam.Add(Stage09);

		//------------------------------------------------------
		//子アタッチのステージ情報類を走査して配列初期化する
		//------------------------------------------------------
		GL_StagePath		= new List<StagePathController>();
		// Only direct children are scanned. Children without a StagePathController are skipped.
		for(int i = 0; i < GI_StageTop.transform.childCount; ++i)
		{
			StagePathController	sc = GI_StageTop.transform.GetChild(i).GetComponent<StagePathController>();
			if(sc != null)
			{
				sc.InitStagePath();
				// Each path is snapped with no tween and a duration of 0 to its TITLE pose, so the
				// stage starts in the title layout.
				sc.MoveStageTransform(PATH_INDEX.TITLE,false,0.0f,GAME_MODE.NORMAL);
				GL_StagePath.Add(sc);
			}
		}

		//------------------------------------------------------
		//現在設定値参照ステータス宣言
		//------------------------------------------------------
		PV_CurrentParam	= new ChapterParameter();
	}
	//============================================================
	//チャプターIDからチャプター単位の設定値を取得する
	//============================================================
	public ChapterParameter GetChapterParameter(CHAPTER_ID chapter)
	{
		// Linear search. If two entries share a ChapterID, the first one wins.
		for(int i = 0;i < PV_ChapterParam.Count;++i)
		{
			if(PV_ChapterParam[i].ChapterID == chapter)
			{
				SetCurrentParam(i);
				return PV_CurrentParam;
			}
		}
		// error check.
		Debug.LogError("★★★チャプターIDが不正[" + chapter + "]★★★");
		SetCurrentParam(0);
		return PV_CurrentParam;
	}
	//============================================================
	//指定ステージ番号のステージ設定情報を現在の設定情報に反映させる
	//============================================================
	public void UpdateStageParameter(int stage)
	{
		// Only stage-level fields are copied. ChapterID, Type, StageScale, BallScale and
		// ClearCount keep the values from the last GetChapterParameter call. stage must be 0 to 8,
		// or the List indexer throws ArgumentOutOfRangeException.
		PV_CurrentParam.BitType			= PV_StageParam[stage].BitType;
		PV_CurrentParam.PathIndex		= PV_StageParam[stage].PathIndex;
		PV_CurrentParam.BossBattle		= PV_StageParam[stage].BossBattle;
		PV_CurrentParam.BallGravity		= PV_StageParam[stage].BallGravity;
		PV_CurrentParam.HexaMode		= PV_StageParam[stage].HexaMode;
		PV_CurrentParam.BitVisible		= PV_StageParam[stage].BitVisible;
		PV_CurrentParam.BallBounce		= PV_StageParam[stage].BallBounce;
		PV_CurrentParam.CreateInterval	= PV_StageParam[stage].CreateInterval;
		PV_CurrentParam.CreateLimit		= PV_StageParam[stage].CreateLimit;
		PV_CurrentParam.CreateCount		= PV_StageParam[stage].CreateCount;
		PV_CurrentParam.BoostFlag		= PV_StageParam[stage].BoostFlag;
		PV_CurrentParam.BoostInterval	= PV_StageParam[stage].BoostInterval;
		PV_CurrentParam.BoostIntervalLimit = PV_StageParam[stage].BoostIntervalLimit;
		PV_CurrentParam.BoostRate		= PV_StageParam[stage].BoostRate;
		PV_CurrentParam.BoostCount		= PV_StageParam[stage].BoostCount;
	}
	//============================================================
	//指定ステージ単位の設定内容を現在設定値情報に反映させる
	//============================================================
	private void SetCurrentParam(int idx)
	{
		PV_CurrentParam.ChapterID		= PV_ChapterParam[idx].ChapterID;
		PV_CurrentParam.Type			= PV_ChapterParam[idx].Type;
		PV_CurrentParam.BitType			= PV_ChapterParam[idx].BitType;
		PV_CurrentParam.HexaMode		= PV_ChapterParam[idx].HexaMode;
		PV_CurrentParam.BitVisible		= PV_ChapterParam[idx].BitVisible;
		PV_CurrentParam.PathIndex		= PV_ChapterParam[idx].PathIndex;
		PV_CurrentParam.StageScale		= PV_ChapterParam[idx].StageScale;
		PV_CurrentParam.BallScale		= PV_ChapterParam[idx].BallScale;
		PV_CurrentParam.ClearCount		= PV_ChapterParam[idx].ClearCount;
		PV_CurrentParam.BossBattle		= PV_ChapterParam[idx].BossBattle;
		PV_CurrentParam.BallGravity		= PV_ChapterParam[idx].BallGravity;
		PV_CurrentParam.BallBounce		= PV_ChapterParam[idx].BallBounce;
		PV_CurrentParam.CreateInterval	= PV_ChapterParam[idx].CreateInterval;
		PV_CurrentParam.CreateLimit		= PV_ChapterParam[idx].CreateLimit;
		PV_CurrentParam.CreateCount		= PV_ChapterParam[idx].CreateCount;
		PV_CurrentParam.BoostFlag		= PV_ChapterParam[idx].BoostFlag;
		PV_CurrentParam.BoostInterval	= PV_ChapterParam[idx].BoostInterval;
		PV_CurrentParam.BoostIntervalLimit = PV_ChapterParam[idx].BoostIntervalLimit;
		PV_CurrentParam.BoostRate		= PV_ChapterParam[idx].BoostRate;
		PV_CurrentParam.BoostCount		= PV_ChapterParam[idx].BoostCount;
	}
	//============================================================
	//全ステージ数取得
	//============================================================
	public int GetStageCount()
	{
		// This counts the entries in PV_StageParam, which InitStageParameter fills from the nine
		// Stage fields.
		return PV_StageParam.Count;
	}
	//============================================================
	//ステージのスケーリング変更
	//引数：scale=変更倍率1.0=等倍　anime=トゥイーンアニメするか
	//============================================================
	public void SetStageScale(float scale,bool anime)
	{
		//アンカースケール値を現在値に合わせる
		GL_GameMan.UpdateVisibleAnchor();

		// Only the x scale is compared, since every scale set here is uniform. The anchor update
		// above runs even when this returns early.
		if (scale == gameObject.transform.localScale.x)
			return;

		if (anime == false)
		{
			//スケール変更
			gameObject.transform.localScale = new Vector3(scale,scale,scale);
			//アンカースケール値を合わせる
			GL_GameMan.UpdateVisibleAnchor();
		}
		else
		{
			//スケール変更（アニメあり）
			gameObject.transform.DOScale(scale,DEF_STAGE_MOVE_DURATION)
			.SetEase(Ease.OutSine)
			.OnComplete(() =>
			{
				//アニメ終了後にアンカースケール値を合わせる
				GL_GameMan.UpdateVisibleAnchor();
			});
		}
	}
	//============================================================
	//全ステージに設定してある配置情報のトランスフォームアニメを反映させる
	//引数：index=配置パスのIndex 配置パスの変更より先に呼ばないと
	//       1フレームだけ変な位置からアニメすることになります
	//============================================================
	public void SetLayoutPath(PATH_INDEX index, bool anime)
	{
		// TITLE以外への移動の場合はステージ移動のSEを再生
		if (index != PATH_INDEX.TITLE)
		{
			// The stage-move sound plays once per call, not once per path.
			SoundPlayer.PlaySE(SOUND_TYPE.MoveStage);
		}

		//Stage移動
		for(int i = 0; i < GL_StagePath.Count;++i)
		{
			// For TITLE, every path moves, HARD-only ones included. Any other index skips the
			// paths marked GI_HardOnly.
			if (index == PATH_INDEX.TITLE)
			{
				//TITLEの場合は全て施行
				GL_StagePath[i].MoveStageTransform(index,anime,DEF_STAGE_MOVE_DURATION,GL_Prefs.GL_GameMode);
				continue;
			}

			//TITLE以外で HARD_ONLYなら処理スルー
			if (GL_StagePath[i].GI_HardOnly == true)
				continue;

			//移動実行
			GL_StagePath[i].MoveStageTransform(index,anime,DEF_STAGE_MOVE_DURATION,GL_Prefs.GL_GameMode);
		}
	}
	//============================================================
	//演出として時間を指定して移動する
	//============================================================
	public void SetLayoutPathWithDuration(
		PATH_INDEX		index,
		float			duration,
		bool			force_hide,
		int				hard_arrow)
	{
		//Stage移動
		for(int i = 0; i < GL_StagePath.Count;++i)
		{
			//強制非表示指定の場合はHIDE対象のステージを移動しない
			if(force_hide == true)
			{
				// With force_hide, paths marked GI_HardHide are left where they are. This check
				// runs before the HARD-only branch.
				if(GL_StagePath[i].GI_HardHide == true)
					continue;
			}

			if(GL_StagePath[i].GI_HardOnly == true)
			{
				//HARD専用のやつはIndex無視して強制発射左右指定
				PATH_INDEX		arrow	= PATH_INDEX.TITLE;
				// hard_arrow 1 picks STAGE_08, 2 picks STAGE_09, anything else TITLE; HARD-only
				// pieces always tween over DEF_STAGE_MOVE_DURATION, not the given duration.
				switch(hard_arrow)
				{
				case 1:
					arrow			= PATH_INDEX.STAGE_08;
					break;
				case 2:
					arrow			= PATH_INDEX.STAGE_09;
					break;
				}
				GL_StagePath[i].MoveStageTransform(arrow,true,DEF_STAGE_MOVE_DURATION,GL_Prefs.GL_GameMode);

			}
			else if(index == PATH_INDEX.STAGE_01)
			{
				//STAGE_01への移動はDurationの半分の時間でやる
				GL_StagePath[i].MoveStageTransform(index,true,(duration * 0.5f),GL_Prefs.GL_GameMode);

			}
			else
			{
				//それ以外は指定値
				GL_StagePath[i].MoveStageTransform(index,true,duration,GL_Prefs.GL_GameMode);
			}

		}
	}

	//============================================================
	//背景の色変更
	//引数：mainstage=現在ステージ番号 anime=アニメするか？
	//============================================================
	public void SetBackColor(int mainstage,bool anime)
	{
		// This white default is always replaced, because every switch branch assigns a colour.
		Color		color	= new Color(1,1,1,1);
		int			_id		= mainstage;

		// Stages 12 and up wrap by twelves, e.g. 23 becomes 11, so the colours repeat in turn.
		if(_id >= 12)
		{
			_id				= mainstage % 12;
		}

		switch(_id)
		{
		// Ids pair up to share a colour, except 0 to 3, which share the first. The wrap above
		// keeps ids at 11 or below, so the default branch is only reached for negative input.
		case 0:
		case 1:
		case 2:
		case 3:
			color			= new Color(0.14901961f,0.89411765f,1.0f,1.0f);
			break;
		case 4:
		case 5:
			color			= new Color(0.0f,0.8f,0.47058824f,1.0f);
			break;
		case 6:
		case 7:
			color			= new Color(0.9137255f,0.78039217f,0.039215688f,1.0f);
			break;
		case 8:
		case 9:
			color			= new Color(1.0f,0.4745098f,0.1882353f,1.0f);
			break;
		case 10:
		case 11:
			color			= new Color(1.0f,0.34509805f,0.52156866f,1.0f);
			break;
		default:
			color			= new Color(0.30980393f,0.9137255f,1.0f,1.0f);
			break;
		}


		//今動いてるBG色変更はやめる
		GI_Background.DOKill(false);

		// The DOKill above stops any earlier colour tween and looping fade, so repeated calls do
		// not stack tweens.
		if (anime == true)
		{
			//色が変更後のフェードを繰り返す
			GI_Background.DOColor(color,1.0f).SetEase(Ease.Linear).OnComplete(() =>
			{
				// After the 1 s colour change, alpha swings between the colour's alpha and 0.87, 1
				// s each way. It loops forever until the next DOKill.
				GI_Background.DOFade(0.87f,1.0f).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);
				return;
			});
		}
		else
		{
			//アニメ無し
			GI_Background.color		= color;
				//色が変更後のフェードを繰り返す
				GI_Background.DOFade(0.87f,1.0f).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);
		}
	}
}
