// Game over: the robot destroyed, the game-over popup, continue and the video, close through the ads
// to the title with the new high score and its rank, the review request.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class GameOverTests
{
    [Fact]
    public void BallReachingTheRobotEndsTheGame_VideoAddsThreeContinues_ContinueResumesTheStage()
    {
        using (Play p = StartGame(save => save.SetPrefsContinueCount(0)))
        {
            int stars = p.Prefs.GL_TotalPoints;
            Shoot(p);
            int score = p.Game.GL_TotalScore;
            Die(p);
            // The robot goes with its effect and sound; the stars are saved.
            Assert.True(p.Scene.Find("GameTop/RoboDestroy(Clone)").GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal("DestroyBitRobo", p.Scene.Find("SoundPlayer").GetComponent<AudioSource>().LastOneShot.name);
            Assert.True(p.Game.GI_TotalStar > stars);
            Assert.Equal(p.Game.GI_TotalStar, p.Prefs.GL_TotalPoints);

            // The popup opens after its delay with the stage, the score and the rank; no continue is left.
            p.Wait(0.5f);
            Assert.False(p.CanTap("GameOverPanel/CloseButton"));
            p.Wait(1);
            Assert.Equal("STAGE 1-1", Text(p, "GameOverPanel/StageText"));
            Assert.Equal(score.ToString(), Text(p, "GameOverPanel/PointText"));
            Assert.Equal("1", Text(p, "GameOverPanel/RankText"));
            Assert.False(p.CanTap("ContinueButton"));

            // The video (the ad finishes) adds 3 continues; a continue spends one.
            p.Tap("GameOverPanel/MovieButton");
            p.Wait(0.5f);
            Assert.Equal("3", Text(p, "ContinueCount"));
            p.Tap("ContinueButton");
            Assert.Equal(2, p.Prefs.GL_ContinueCount);
            p.Wait(1);
            Assert.Equal(POPUP_TYPE.NONE, p.Scene.Popups.GL_PopupType);
            Assert.True(p.Game.GI_BitRobo.activeSelf);
            Assert.Equal(0.5f, p.Game.GI_BitRobo.transform.localScale.x, 3);
            Assert.Equal(1, p.Game.GL_StageNumber);
            Assert.Equal(score, p.Game.GL_TotalScore);
            p.Wait(3);
            Assert.NotEmpty(p.Balls);
            Shoot(p);
        }
    }

    [Fact]
    public void ContinueOnTheBossStage_BringsTheBossBack()
    {
        using (Play p = StartGame(seed: 2))
        {
            // The stages before the boss are passed the way the game's own code forces a stage change.
            for (int stage = 1; stage < 9; stage++)
            {
                p.Game.GL_BallDestroyCount = 1000;
                p.Wait(0.1f);
            }
            Assert.Equal(9, p.Game.GL_StageNumber);
            Die(p);
            p.Wait(1.5f);
            Assert.Equal("STAGE 1-8", Text(p, "GameOverPanel/StageText"));
            p.Tap("ContinueButton");
            p.Wait(1.5f);
            Assert.Contains(p.Balls, b => b.GL_BossMode);
        }
    }

    [Fact]
    public void GameOverClose_NewHighScoreIsSavedAndShownOnTheTitleWithItsRank()
    {
        using (Play p = StartGame())
        {
            Shoot(p);
            int score = p.Game.GL_TotalScore;
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.True(OnTitle(p));
            Assert.Equal(score.ToString(), Text(p, "ScorePanel/ScoreText"));
            Assert.Equal("1", Text(p, "ScorePanel/RankText"));

            // Saved: a new start shows them; a lower score leaves them.
            p.Run("quit");
            p.Start();
            Assert.Equal(score.ToString(), Text(p, "ScorePanel/ScoreText"));
            Assert.Equal("1", Text(p, "ScorePanel/RankText"));
            p.Tap("PlayButton");
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.True(OnTitle(p));
            Assert.Equal(score.ToString(), Text(p, "ScorePanel/ScoreText"));
        }
    }

    [Fact]
    public void Close_GoesThroughTheAdTheCodeChooses_OrStraightToTheTitleWithAdsRemoved()
    {
        using (Play p = StartGame())
        {
            CommonData.GL_SettingAdsTime = 0;       // the video needs only the game-over count
            // 1st: the interstitial.
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.Equal(1, Sent("VIEW_ADS_FULLSCR"));
            Assert.True(OnTitle(p));

            // 2nd: the interstitial rests, so the rectangle popup; its close returns to the title.
            p.Tap("PlayButton");
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.Equal(POPUP_TYPE.ADMOB_RECT, p.Scene.Popups.GL_PopupType);
            Assert.Equal(1, Sent("VIEW_ADS_RECT"));
            p.Tap("AdMobPanel/CloseButton");
            p.Wait(1);
            Assert.True(OnTitle(p));

            // 3rd: every third game over the video; the title once it has finished.
            p.Tap("PlayButton");
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.Equal(1, Sent("VIEW_ADS_GAMEOVER"));
            Assert.True(OnTitle(p));

            // With ads removed (bought in the shop): no ad, straight to the title.
            BuyRemoveAds(p);
            p.Tap("PlayButton");
            Die(p);
            p.Wait(1.5f);
            Assert.Equal("∞", Text(p, "ContinueCount"));
            int ads = Analytics.SentEvents.Count(e => e.Key.StartsWith("VIEW_ADS"));
            Close(p);
            Assert.True(OnTitle(p));
            Assert.Equal(ads, Analytics.SentEvents.Count(e => e.Key.StartsWith("VIEW_ADS")));
        }
    }

    [Fact]
    public void ReviewPopup_AfterTheSetGameOversWithEnoughScore_LaterAsksAgain_ReviewNowIsSaved()
    {
        using (Play p = Play.OnTitle(save => save.SetPrefsTutorialFlag(true)))
        {
            CommonData.GL_SettingReviewCount = 1;
            CommonData.GL_ReviewScore = 1;
            BuyRemoveAds(p);        // no ads between the game overs
            p.Tap("PlayButton");
            // Not yet: the first game over only counts, the second has too low a score.
            Shoot(p);
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.NotEqual(POPUP_TYPE.REVIEW, p.Scene.Popups.GL_PopupType);
            p.Tap("PlayButton");
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.NotEqual(POPUP_TYPE.REVIEW, p.Scene.Popups.GL_PopupType);
            Assert.Equal(2, p.Prefs.GL_ReviewCount);

            p.Tap("PlayButton");
            Shoot(p);
            Die(p);
            p.Wait(1.5f);
            Close(p);
            Assert.Equal(POPUP_TYPE.REVIEW, p.Scene.Popups.GL_PopupType);
            p.Tap("LaterButton");
            p.Wait(1);
            Assert.True(OnTitle(p));
            Assert.False(p.Prefs.GL_IsReview);
            Assert.DoesNotContain("OpenURL", p.Output.ToString());

            p.Tap("PlayButton");
            Shoot(p);
            Die(p);
            p.Wait(1.5f);
            Close(p);
            p.Tap("ReviewButton");
            Assert.Contains("log: OpenURL: market://details?id=" + Application.identifier, p.Output.ToString());   // the store page
            p.Wait(1);
            Assert.True(OnTitle(p));
            Assert.True(p.Prefs.GL_IsReview);
        }
    }

    //==================================================================== helpers

    // A player past the tutorial starts a NORMAL game.
    static Play StartGame(Action<PlayerPrefsManager> save = null, int seed = 1)
    {
        Play p = Play.OnTitle(s => { s.SetPrefsTutorialFlag(true); save?.Invoke(s); }, seed);
        p.Tap("PlayButton");
        p.Wait(1.5f);
        return p;
    }

    // Sets the bits to a ball past the scan line until one is shot down.
    static void Shoot(Play p)
    {
        int score = p.Game.GL_TotalScore;
        for (int i = 0; i < 60 && p.Game.GL_TotalScore == score; i++)
        {
            BitBallController ball = p.Balls.FirstOrDefault(b => b.transform.position.y < 2.5f && b.transform.position.y > -5);
            if (ball != null && !ball.GL_LockOn) p.SetBits(ball.GL_BallNumber);
            p.Wait(0.25f);
        }
        Assert.True(p.Game.GL_TotalScore > score);
        p.SetBits(0);
    }

    // Frames until a ball reaches the robot.
    static void Die(Play p)
    {
        for (int f = 0; f < 3600 && p.Game.GI_BitRobo.activeSelf; f++) EngineHost.Step();
        Assert.False(p.Game.GI_BitRobo.activeSelf);
    }

    static void Close(Play p)
    {
        p.Tap("GameOverPanel/CloseButton");
        p.Wait(1);
    }

    static void BuyRemoveAds(Play p)
    {
        UnityEngine.Purchasing.StandInStore.MarkPaid("remove_ads");
        p.Tap("RemoveAdsButton");
        p.Wait(0.5f);
        p.Tap("PurchaseButtonAds");
        p.Wait(0.5f);
        p.Tap("RemoveAdsPanel/CloseButton");
        p.Wait(0.5f);
        Assert.True(p.Prefs.GL_PurchaseRemoveAds);
    }

    static int Sent(string e) => Analytics.SentEvents.Count(s => s.Key == e);
    static string Text(Play p, string path) => p.Scene.Find(path).GetComponent<Text>().text;
    static bool OnTitle(Play p) => p.Scene.Popups.GL_PopupType == POPUP_TYPE.NONE && p.CanTap("PlayButton");
}
