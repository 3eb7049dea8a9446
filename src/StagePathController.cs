/*
 * Moves one stage segment, GI_Target, and an optional mirrored twin between anchor objects placed
 * in the inspector. InitStagePath runs only once. It moves the mirror and each anchor under
 * GI_Target's parent, records each anchor's local pose into an 11-slot table indexed by
 * PATH_INDEX, and hides the anchors. MoveStageTransform then snaps or tweens the target to a
 * recorded pose, falling back to the nearest enabled lower slot. It gives the mirror the same pose
 * with x position and z rotation negated. MoveStageTransform reads the table, so InitStagePath
 * must run first.
 */
using UnityEngine;
using DG.Tweening;

public class StagePathController : MonoBehaviour
{
	//================================================
	//グローバル変数宣言部
	//================================================
	public	bool				GI_HardOnly				= false;		// HARD専用ステージフラグ
	/// <summary>
	/// StageManager.SetLayoutPathWithDuration skips paths with this flag when force_hide is true.
	/// </summary>
	public	bool				GI_HardHide				= false;		// HARD専用非表示ステージフラグ

	// ステージセグメント移動先情報.Public.InspectorよりAssign
	public	GameObject			GI_Target				= null;
	/// <summary>
	/// When set, this object is the mirrored twin that follows GI_Target on the opposite side.
	/// </summary>
	public	GameObject			GI_Mirror				= null;
	public	GameObject			GI_Title				= null;
	public	GameObject			GI_Tutorial				= null;
	public	GameObject			GI_Stage01				= null;
	public	GameObject			GI_Stage02				= null;
	public	GameObject			GI_Stage03				= null;
	public	GameObject			GI_Stage04				= null;
	public	GameObject			GI_Stage05				= null;
	public	GameObject			GI_Stage06				= null;
	public	GameObject			GI_Stage07				= null;
	public	GameObject			GI_Stage08				= null;
	public	GameObject			GI_Stage09				= null;

	//================================================
	//ローカル変数宣言部
	//================================================
	private bool				PV_IsInit				= false;	// 初期化済みかフラグ

	/// <summary>
	/// Null when there is no mirror. Every mirror step then returns early.
	/// </summary>
	private	GameObject			PV_MirrorTarget			= null;		// 左右対称移動先情報
	private	stPath[]			PV_ArrPath;							// 配置先情報セット配列

	/// <summary>
	/// Both sequences are kept so that a new move can kill a running one before starting its own.
	/// </summary>
	private	Sequence			PV_MainSeq				= null;		// DOTween.Seq.メインステージ用
	private	Sequence			PV_SubSeq				= null;		// DOTween.Seq.逆サイドステージ用

	//================================================
	//共通初期化
	//================================================
	void Start ()
	{

	}
	//================================================
	//グローバル変数初期化
	//================================================
	public void InitStagePath()
	{
		if (PV_IsInit == true)
			return;

		// The flag is set first, so any later call returns at once.
		PV_IsInit					= true;

		//------------------------------------------------
		//対になるオブジェクト登録
		//------------------------------------------------

		if(GI_Mirror != null)
		{
			PV_MirrorTarget			= GI_Mirror;
			PV_MirrorTarget.SetActive(true);
			// worldPositionStays is true here, but MoveMirrorTarget overwrites the local pose at
			// once anyway.
			PV_MirrorTarget.transform.SetParent(GI_Target.transform.parent,true);
			MoveMirrorTarget();
		}
		else
		{
			PV_MirrorTarget			= null;
		}


		//------------------------------------------------
		//移動配置位置情報をセットする
		//------------------------------------------------
		PV_ArrPath				= new stPath[11];

		//タイトル画面用ステージ移動先ポジション
		SetAnchorPath(PATH_INDEX.TITLE,		GI_Title	);
		//チュートリアル用ステージ移動先ポジション
		SetAnchorPath(PATH_INDEX.TUTORIAL,	GI_Tutorial	);
		//ゲーム用ステージ移動先ポジション
		SetAnchorPath(PATH_INDEX.STAGE_01,	GI_Stage01	);
		// The table has 11 slots for these eleven calls. Each PATH_INDEX cast to int must be below
		// 11 to fit the array.
		SetAnchorPath(PATH_INDEX.STAGE_02,	GI_Stage02	);
		SetAnchorPath(PATH_INDEX.STAGE_03,	GI_Stage03	);
		SetAnchorPath(PATH_INDEX.STAGE_04,	GI_Stage04	);
		SetAnchorPath(PATH_INDEX.STAGE_05,	GI_Stage05	);
		SetAnchorPath(PATH_INDEX.STAGE_06,	GI_Stage06	);
		SetAnchorPath(PATH_INDEX.STAGE_07,	GI_Stage07	);
		SetAnchorPath(PATH_INDEX.STAGE_08,	GI_Stage08	);
		SetAnchorPath(PATH_INDEX.STAGE_09,	GI_Stage09	);
	}
	//============================================================
	//ステージ配置先情報登録
	//============================================================
	private void SetAnchorPath(PATH_INDEX idx,GameObject anchor)
	{
		// A slot with a null anchor stays disabled, with a zero position and rotation.
		stPath			path	= new stPath(){Enable = false,Target = null};

		if(anchor != null)
		{
			//配置先と同じ親オブジェクト
			anchor.transform.SetParent(GI_Target.transform.parent,true);

			//配置先設定が有効
			path.Enable		= true;
			path.Target		= anchor;
			path.Position	= anchor.transform.localPosition;
			path.Rotation	= anchor.transform.localEulerAngles;

			//配置先アンカーは見えなくて良い
			anchor.SetActive(false);
		}

		// A second call with the same idx would overwrite this slot.
		PV_ArrPath[(int)idx]	= path;
	}

	//============================================================
	//逆ステージ用の配置パス移動
	//============================================================
	private void MoveMirrorTarget()
	{
		if(PV_MirrorTarget == null)
			return;

		//逆ステージ用
		Vector3		mir_pos	= GI_Target.transform.localPosition;
		// This mirrors across the parent's local y axis. A position of (3, 2, 0) with z rotation
		// 15 becomes (-3, 2, 0) with z rotation -15.
		mir_pos.x			= mir_pos.x * -1.0f;
		PV_MirrorTarget.transform.localPosition		= mir_pos;

		Vector3		mir_rot	= GI_Target.transform.localEulerAngles;
		mir_rot.z			= mir_rot.z * -1.0f;
		PV_MirrorTarget.transform.localEulerAngles	= mir_rot;
	}
	//============================================================
	//配置情報セット
	//============================================================
	public void	MoveStageTransform(
		PATH_INDEX		index,			// ステージ配置情報Index
		bool			anime,			// 移動時にトゥイーンアニメを入れますか？
		float			duration,		// アニメの移動時間(秒)
		GAME_MODE		mode)			// ゲームモード
	{
		//------------------------------------------------------
		//移動先指定が範囲外ならリターン
		//------------------------------------------------------
		int			idx		= (int)index;

		// Indices past the table are ignored. Negative values are not checked.
		if(idx >= PV_ArrPath.Length)
			return;

		//------------------------------------------------------
		//指定ステージが無効だった場合は有効なステージを探す
		//リストを上に向かって順に走査していく
		//------------------------------------------------------
		for(int i = idx; i >= 0; --i)
		{
			// The search walks down to the nearest enabled slot. If STAGE_05 has no anchor but
			// STAGE_04 does, STAGE_04's pose is used. If no slot is enabled, idx stays as
			// requested and the check below returns.
			if(PV_ArrPath[i].Enable == true)
			{
				idx		= i;
				break;
			}
		}

		//STAGE_01へ大きく下がる時は瞬間移動
		if(index == PATH_INDEX.STAGE_01)
		{
			// This check applies only when STAGE_01 is requested. If the chosen pose's y is more
			// than 10 local units below the target's current y, the move snaps instead of
			// tweening.
			if((GI_Target.transform.localPosition.y - 10.0f) > PV_ArrPath[idx].Position.y)
			{
				anime		= false;
			}
		}

		//------------------------------------------------------
		//指定ステージが無効だった場合はリターン
		//------------------------------------------------------
		if(PV_ArrPath[idx].Enable == false)
			return;


		//------------------------------------------------------
		//逆ステージ用
		//------------------------------------------------------
		Vector3		mir_pos		= PV_ArrPath[idx].Position;
		mir_pos.x				= mir_pos.x * -1.0f;
		Vector3		mir_rot		= PV_ArrPath[idx].Rotation;
		mir_rot.z				= mir_rot.z * -1.0f;

		//------------------------------------------------------
		//アニメ無しの場合は即時配置
		//------------------------------------------------------
		if(anime == false)
		{
			// A move still tweening would overwrite the pose set here.
			if (PV_MainSeq != null)
				PV_MainSeq.Kill(false);
			if (PV_SubSeq != null)
				PV_SubSeq.Kill(false);

			// The snap also serves InitStagePath's callers, which pass a duration of 0.
			GI_Target.transform.localPosition		= PV_ArrPath[idx].Position;
			GI_Target.transform.localEulerAngles	= PV_ArrPath[idx].Rotation;

			if(PV_MirrorTarget == null)
				return;

			//逆ステージ用
			PV_MirrorTarget.transform.localPosition			= mir_pos;
			PV_MirrorTarget.transform.localEulerAngles		= mir_rot;
			return;
		}

		if (PV_MainSeq != null)
		{
			// Only a sequence that is still playing is killed. A finished one is simply replaced.
			if (PV_MainSeq.IsPlaying() == true)
				PV_MainSeq.Kill(false);
		}

		PV_MainSeq				= DOTween.Sequence();

		PV_MainSeq.Append(
			GI_Target.transform.DOLocalMove(PV_ArrPath[idx].Position,duration,false)
			.SetEase(Ease.OutSine)
		);

		// Join makes the rotation run alongside the move over the same duration. RotateMode.Fast
		// takes the shortest angle.
		PV_MainSeq.Join(
			GI_Target.transform.DOLocalRotate(PV_ArrPath[idx].Rotation,duration,RotateMode.Fast)
			.SetEase(Ease.OutSine)
		);

		PV_MainSeq.Play();

		//------------------------------------------------------
		//逆ステージ用
		//------------------------------------------------------
		if(PV_MirrorTarget == null)
			return;

		// The mirror's tween is handled apart from the main one, but it has the same duration and
		// ease so the two stay in step.
		if (PV_SubSeq != null)
		{
			if (PV_SubSeq.IsPlaying() == true)
				PV_SubSeq.Kill(false);
		}

		PV_SubSeq				= DOTween.Sequence();
		PV_SubSeq.Append(
			PV_MirrorTarget.transform.DOLocalMove(mir_pos,duration,false)
			.SetEase(Ease.OutSine)
		);

		PV_SubSeq.Join(
			PV_MirrorTarget.transform.DOLocalRotate(mir_rot,duration,RotateMode.Fast)
			.SetEase(Ease.OutSine)
		);

		PV_SubSeq.Play();
	}

	//================================================
	//ステージ配置位置情報構造体
	//================================================
	private struct stPath
	{
		/// <summary>
		/// When Enable is false, MoveStageTransform treats the slot as missing and searches lower
		/// slots.
		/// </summary>
		public bool			Enable;			// 有効かどうかのフラグ
		public GameObject	Target;			// ステージセグメントの配置情報ゲームオブジェクト.アタッチ状態のまま参照できればなくてもいい
		public Vector3		Position;		// 配置先のPosition
		public Vector3		Rotation;		// 配置先のRotation
	}
}
