/*
 * Serializable parameter sets, so Unity can edit them and store them with its data.
 * ChapterParameter holds every field of StageParameter plus the chapter id, type, stage and ball
 * scales, and clear count.
 */
using System;
using UnityEngine;

[Serializable]
public class ChapterParameter
{
    public CHAPTER_ID ChapterID;
    public CHAPTER_TYPE Type;
    public BIT_TYPE BitType;
    public bool HexaMode;
    public bool BitVisible;
    public PATH_INDEX PathIndex;
    /// <summary>
    /// Multiplies the lock-on crosshair size in LockOnController.
    /// </summary>
    public float StageScale;
    public float BallScale;
    public int ClearCount;
    public bool BossBattle;
    public BALL_GRAVITY BallGravity;
    public BALL_BOUNCE BallBounce;
    public float CreateInterval;
    public int CreateLimit;
    public BALL_CREATE CreateCount;
    public bool BoostFlag;
    public int BoostInterval;
    public float BoostIntervalLimit;
    public BOOST_RATE BoostRate;
    public BOOST_CREATE BoostCount;

}

/// <summary>
/// The same per-stage settings as ChapterParameter, without the chapter-level fields.
/// </summary>
[Serializable]
public class StageParameter
{
    public BIT_TYPE BitType;
    public PATH_INDEX PathIndex;
    public bool HexaMode;
    public bool BitVisible;
    public bool BossBattle;
    public BALL_GRAVITY BallGravity;
    public BALL_BOUNCE BallBounce;
    public float CreateInterval;
    public int CreateLimit;
    public BALL_CREATE CreateCount;
    public bool BoostFlag;
    public int BoostInterval;
    public float BoostIntervalLimit;
    public BOOST_RATE BoostRate;
    public BOOST_CREATE BoostCount;
}
