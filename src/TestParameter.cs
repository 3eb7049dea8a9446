using System;

/// <summary>
/// Test settings read by GameManager when GI_TestMode is on.
/// </summary>
[Serializable]
public class TestParameter
{
	public PATH_INDEX	StageNumber;		// 開始ステージ (STAGE_01 = stage index 0)
	public int			LockOnMax;			// 最大ロックオン数
	public float		MissileSpeed;		// ミサイルスピード
	public bool			BitroboUndead;		// TRUEならロボは壊れない
}
