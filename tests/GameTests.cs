// The game itself: balls fall, the switches lock on, missiles destroy; stages, the boss stage, HARD's shields, EASY's start.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Title writes a save past training in the chosen mode, and Started taps play and checks the first
/// stage. NextBall waits for a target, and Shoot sets the switches and waits for its missile.
/// </summary>
public class GameTests
{
    // A player past the training, on the title in the given mode.
    static Play Title(GAME_MODE mode, Action<PlayerPrefsManager> more = null) => Play.OnTitle(save =>
    {
        save.SetPrefsTutorialFlag(true);
        // The chapter set to GAME, together with the mode, decides what PlayButton starts.
        save.SetPrefsCurrentChapter(CHAPTER_ID.GAME);
        save.SetPrefsGameMode(mode);
        more?.Invoke(save);
    });

    static Play Started(GAME_MODE mode, Action<PlayerPrefsManager> more = null)
    {
        Play p = Title(mode, more);
        p.Tap("PlayButton");
        p.Wait(1);
        // The "show" command lists visible texts as name "text", so finding STAGE 1-1 proves the
        // game opened on its first stage.
        Assert.Contains("StageDialog \"STAGE 1-1\"", p.Run("show"));
        return p;
    }

    // Waits until a ball has fallen below the scan line.
    static BitBallController NextBall(Play p, Func<BitBallController, bool> which = null)
    {
        // Polls every 0.1 s, up to 200 times (20 s of game time), before failing. The loop step
        // both counts and advances the game.
        for (int i = 0; i < 200; i++, p.Wait(0.1f))
        {
            // A ball already locked on has a missile on its way, so it is skipped. The optional
            // filter narrows the choice further.
            BitBallController b = p.Balls.FirstOrDefault(x => x.transform.localPosition.y < CommonConsts.GL_VisiblePosY && !x.GL_LockOn && (which == null || which(x)));
            if (b != null) return b;
        }
        throw new Xunit.Sdk.XunitException("no ball came below the scan line");
    }

    // Sets the switches to the ball's number and waits for the missile.
    static void Shoot(Play p, BitBallController ball)
    {
        // SetBits taps only the switches that differ. The lock must be immediate, since the check
        // follows with no wait.
        p.SetBits(ball.GL_BallNumber);
        Assert.True(ball.GL_LockOn);
        // Steps one frame at a time, up to 300 frames (5 s at 60 fps), until the missile
        // deactivates the ball.
        for (int f = 0; f < 300 && ball.gameObject.activeSelf; f++) p.Wait(1 / 60f);
        Assert.False(ball.gameObject.activeSelf);
    }

    /// <summary>
    /// Each mode plays its own music clip on AudioManager's source, so the clip name shows which
    /// mode started.
    /// </summary>
    static string Music(Play p) => p.Scene.Find("AudioManager").GetComponent<AudioSource>().clip.name;

    [Fact]
    public void Normal_MatchingTheSwitchesLocksOnAndTheMissileDestroysTheBall()
    {
        using (Play p = Started(GAME_MODE.NORMAL))
        {
            Assert.Equal("GAME_NORMAL", Music(p));
            BitBallController ball = NextBall(p);
            // The number sprite is "num_" plus two digits, e.g. ball 5 shows num_05.
            Assert.Equal("num_" + ball.GL_BallNumber.ToString("00"), ball.GI_Number.sprite.name);
            Assert.True(ball.GI_Shadow.activeInHierarchy);
            int stars = p.Game.GI_TotalStar;

            p.SetBits(ball.GL_BallNumber);
            // The line runs from the robot to the ball and the crosshair sits over it on screen.
            GameManager.stLockOn lockOn = p.Game.GL_Locks.Single();
            Assert.True(ball.GL_LockOn && lockOn.Enabled && lockOn.LockLine.gameObject.activeSelf);
            // One frame lets the line renderer follow the ball before its end point is compared.
            p.Wait(1 / 60f);
            Assert.Equal(ball.transform.position, lockOn.LockLine.GetComponent<LineRenderer>().GetPosition(1));
            Vector2 onScreen = RectTransformUtility.WorldToScreenPoint(Camera.main, ball.transform.position);
            Assert.True(lockOn.LockLine.GL_CrossHair.gameObject.activeInHierarchy);
            // The crosshair sits in screen space, so the ball's world position goes through the
            // main camera and must match within one pixel.
            Assert.True(Vector2.Distance(onScreen, lockOn.LockLine.GL_CrossHair.transform.position) < 1);

            // The missile flies until its trigger meets the ball, short of the ball's centre.
            Transform mover = lockOn.MyMissile.GI_Mover.transform, robo = p.Game.GI_BitRobo.transform;
            for (int f = 0; f < 300 && ball.gameObject.activeSelf; f++) p.Wait(1 / 60f);
            Assert.False(ball.gameObject.activeSelf);
            Assert.True(Vector2.Distance(robo.position, mover.position) < ball.GL_Distance);
            Assert.False(lockOn.LockLine.gameObject.activeSelf || lockOn.MyMissile.gameObject.activeSelf);

            // A destroyed ball scores its GL_BitType cast to int, and this is the game's first
            // destroy, so the total equals it.
            int score = (int)ball.GL_BitType;
            Assert.Equal(score, p.Game.GL_TotalScore);
            string shown = p.Run("show");
            Assert.Contains("ScoreText \"" + score + "\"", shown);
            Assert.Contains("PointText \"" + score + "\"", shown);
            // The star flies to the counter, which then counts it.
            Assert.Equal(stars, p.Game.GI_TotalStar);
            p.Wait(1);
            Assert.Equal(stars + score, p.Game.GI_TotalStar);
            Assert.Equal((stars + score).ToString(), p.Game.GI_StarText.text);
        }
    }

    [Fact]
    public void StagePiece_APlacementWithoutAnimationStopsAMoveStillTweening()
    {
        using (Play p = Title(GAME_MODE.NORMAL))
        {
            StagePathController wall = p.Scene.Find("WallPiece").GetComponent<StagePathController>();
            Vector3 title = wall.GI_Target.transform.localPosition;
            // A one-second animated move to STAGE_05 is left running for 0.2 s, then an instant
            // move to TITLE is made. After a second the piece must sit at the title position, so
            // the old tween must not carry it on.
            wall.MoveStageTransform(PATH_INDEX.STAGE_05, true, 1.0f, GAME_MODE.NORMAL);
            p.Wait(0.2f);
            wall.MoveStageTransform(PATH_INDEX.TITLE, false, 0.0f, GAME_MODE.NORMAL);
            p.Wait(1);
            Assert.Equal(title, wall.GI_Target.transform.localPosition);
            // The mirror piece holds the negative x of the target piece.
            Assert.Equal(-title.x, wall.GI_Mirror.transform.localPosition.x);
        }
    }

    [Fact]
    public void Normal_EnoughDestroysMoveToTheNextStage()
    {
        // Lock-on 8 and speed 28 are the values the level-max purchase saves, so each ball is shot
        // down soon enough for the loop.
        using (Play p = Started(GAME_MODE.NORMAL, s => { s.SetPrefsLockonCount(8); s.SetPrefsMissileSpeed(28); }))
        {
            // At most 100 shots, stopping as soon as the stage number changes.
            for (int i = 0; i < 100 && p.Game.GL_StageNumber == 1; i++)
            {
                Assert.True(p.Game.GL_BallDestroyCount <= 10);     // the stage ends on the 11th
                Shoot(p, NextBall(p));
            }
            Assert.Equal(2, p.Game.GL_StageNumber);
            Assert.Contains("StageDialog \"STAGE 1-2\"", p.Run("show"));
            // Stage 2 brings 3-bit numbers.
            int top = 0;
            // At most 20 balls, stopping once a number of 4 or more, which needs a third switch,
            // appears.
            for (int i = 0; i < 20 && top < 4; i++)
            {
                BitBallController ball = NextBall(p);
                top = Math.Max(top, ball.GL_BallNumber);
                Shoot(p, ball);
            }
            Assert.True(top > 3);
        }
    }

    [Fact]
    public void Normal_AfterStage8TheBossMustBeMatchedAndTheNextMainStageOpensWithABonus()
    {
        using (Play p = Started(GAME_MODE.NORMAL))
        {
            p.Wait(1);
            // Stage 8 with a destroy count far over any limit lets the next update change the
            // stage as the game's own code does.
            p.Game.GL_StageNumber = 8;
            p.Game.GL_BallDestroyCount = 1000;      // as the game forces a stage change
            p.Wait(0.1f);
            Assert.Equal(9, p.Game.GL_StageNumber);
            Assert.Contains("BossStageWarning \"BOSS STAGE\"", p.Run("show"));
            // The boss stage starts empty while its warning shows, and the boss appears after 1.5
            // s.
            Assert.Empty(p.Balls);

            p.Wait(1.5f);
            BitBallController boss = p.Balls.Single();
            Assert.True(boss.GL_BossMode);
            Assert.Equal(BIT_TYPE.BIT_5, boss.GL_BitType);
            Assert.Contains("BossText(Clone) \"" + boss.GL_BallNumber + "\"", p.Run("show"));
            // Switches Bit0 to Bit4 are open for the boss, so five switches can be set and Bit5
            // cannot.
            Assert.True(p.CanTap("Bit4") && !p.CanTap("Bit5"));

            Shoot(p, NextBall(p));
            Assert.Equal(50, p.Game.GL_TotalScore);
            p.Wait(0.1f);
            // After the boss the stage number starts again at 1 in chapter 2, shown as 2-1. The
            // bonus stage closes Bit4 again.
            Assert.Equal(1, p.Game.GL_StageNumber);
            string shown = p.Run("show");
            Assert.Contains("StageDialog \"STAGE 2-1\"", shown);
            Assert.Contains("BonusWarning \"BONUS STAGE\"", shown);
            Assert.False(p.CanTap("Bit4"));
            // Bonus balls need one switch.
            p.Wait(2);
            Assert.NotEmpty(p.Balls);
            // Numbers that need one switch are the powers of two within Bit0 to Bit3.
            Assert.All(p.Balls, b => Assert.Contains(b.GL_BallNumber, new[] { 1, 2, 4, 8 }));
        }
    }

    // Counts the balls that strike a shield pin, and when the third struck.
    sealed class HitCounter : MonoBehaviour
    {
        /// <summary>
        /// Counts every collision with a ball; later hits keep counting after the third.
        /// </summary>
        public int Hits;
        /// <summary>
        /// Time.time when the count reached exactly 3; later hits leave it unchanged.
        /// </summary>
        public float Third;
        void OnCollisionEnter2D(Collision2D c) { if (c.gameObject.GetComponent<BitBallController>() != null && ++Hits == 3) Third = Time.time; }
    }

    [Fact]
    public void Hard_ShieldPinsBreakOnTheirThirdHit()
    {
        using (Play p = Title(GAME_MODE.HARD))
        {
            p.Tap("DebugButton4");          // the development build's undying robot, so balls may fall freely
            p.Tap("PlayButton");
            p.Wait(1);
            Assert.True(p.Game.GI_BackHard01.gameObject.activeSelf);
            p.Game.GL_StageNumber = 7;      // the 10 s of stage 1 then open stage 8, the shield
            // Passing true includes inactive children, so all pins tagged HARD-BROKEN get a
            // counter before stage 8 opens.
            var pins = p.Scene.FindAll("ShieldTop").Single().GetComponentsInChildren<Transform>(true)
                .Where(t => t.CompareTag("HARD-BROKEN")).Select(t => t.gameObject.AddComponent<HitCounter>()).ToArray();
            int top = 0;                    // HARD's balls use all 4 switches of its panel
            // Keeps the largest ball number seen, and Append(top) keeps Max defined when no ball
            // is live. 44 × 0.25 s = 11 s, just past stage 1's 10 s.
            for (int i = 0; i < 44; i++, p.Wait(0.25f)) top = p.Balls.Select(b => b.GL_BallNumber).Append(top).Max();
            Assert.True(top > 3);
            Assert.Equal(8, p.Game.GL_StageNumber);
            Assert.Contains(pins, c => c.gameObject.activeSelf);

            // A pin stands through two hits and breaks on the third (fading out in 0.3 s).
            bool stood = false, broke = false;
            // 24 × 0.25 s = 6 s. A pin with three hits is checked only 0.5 s after its third hit,
            // past the 0.3 s fade, so its active state has settled.
            for (int i = 0; i < 24; i++, p.Wait(0.25f))
                foreach (HitCounter c in pins.Where(c => c.Hits > 0 && (c.Hits < 3 || c.Third < Time.time - 0.5f)))
                {
                    // Fewer than three hits means the pin must still be active; three or more
                    // means it must be gone.
                    Assert.Equal(c.Hits < 3, c.gameObject.activeSelf);
                    stood |= c.Hits < 3;
                    broke |= c.Hits >= 3;
                }
            // Both a standing pin and a broken pin must have been seen at least once.
            Assert.True(stood && broke);
        }
    }

    [Fact]
    public void Easy_StartsWithThreeBitsAndFixedLockOnAndSpeed()
    {
        // The EASY tutor popup is turned off so it does not block play. Lock-on 2 and speed 3 are
        // set low so the asserts show EASY replacing them with 6 and the speed of level 18.
        using (Play p = Started(GAME_MODE.EASY, s => { s.SetPrefsPopupEasyTutor(POPUP_DISP.DONT_SEE); s.SetPrefsLockonCount(2); s.SetPrefsMissileSpeed(3); }))
        {
            Assert.Equal("GAME_EASY", Music(p));
            Assert.True(p.Game.GI_BackTutor.gameObject.activeSelf);
            Assert.True(p.CanTap("Bit2") && !p.CanTap("Bit3"));
            Assert.Equal(6, p.Game.GL_LockOnMax);
            Assert.Equal(CommonConsts.GetMissileSpeed(18), p.Game.GL_MissileSpeed);
            // With three switches the largest number is 7, so every ball is below 8.
            Assert.True(NextBall(p).GL_BallNumber < 8);
        }
    }
}
