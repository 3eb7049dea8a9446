// Bombs: one in play clears the screen; on the title the bomb popup buys bombs, grants them for a video
// and moves the bomb buttons; all of it is saved.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from a save past the tutorial, changes the bomb state through taps, then quits
/// and starts again so the last asserts read only what was saved.
/// </summary>
public class BombTests
{
    /// <summary>
    /// In play the right bomb button counts the game's own bombs (3) apart from the saved stock
    /// (10), and each tap takes one from both.
    /// </summary>
    [Fact]
    public void ABombInPlayDestroysAndScoresEveryBall_ThreeAGame_ItsButtonRestsASecond()
    {
        using (Play p = Play.OnTitle(save => save.SetPrefsTutorialFlag(true)))
        {
            Assert.Equal(10, p.Prefs.GL_BombCount);
            p.Tap("PlayButton");
            // Eight seconds of play lets several balls fall, so the bomb has more than one ball to
            // clear while the score is still 0.
            p.Wait(8);
            Assert.True(p.Balls.Length > 1);
            Assert.Equal(0, p.Game.GL_TotalScore);
            Assert.Equal("3", Text(p, "BombRightText"));

            p.Tap("BombRightButton");
            Assert.Empty(p.Balls);
            Assert.True(p.Game.GL_TotalScore > 0);
            Assert.Equal(9, p.Prefs.GL_BombCount);
            Assert.Equal("2", Text(p, "BombRightText"));
            // Right after a use the button cannot be tapped, so each later tap waits a second
            // first.
            Assert.False(p.CanTap("BombRightButton"));
            p.Wait(1);
            p.Tap("BombRightButton");
            p.Wait(1);
            p.Tap("BombRightButton");
            p.Wait(2);
            Assert.Equal("0", Text(p, "BombRightText"));
            Assert.False(p.CanTap("BombRightButton"));

            p.Run("quit");
            p.Start();
            // The new start reads the save, so the three bombs used give 10 - 3 = 7, and the title
            // button shows the stock rather than the game's 3.
            Assert.Equal(7, p.Prefs.GL_BombCount);
            Assert.Equal("7", Text(p, "BombRightText"));
        }
    }

    [Fact]
    public void TheBombPopupBuysBombsForStarsAndAVideo_MovesTheButtons_LevelMaxShowsInfinite()
    {
        // 5200 stars pay for one purchase and leave 200, too few for a second.
        using (Play p = Play.OnTitle(save => { save.SetPrefsTutorialFlag(true); save.SetTotalPoints(5200); }))
        {
            p.Tap("BombRightButton");
            p.Wait(1);
            Assert.Equal(POPUP_TYPE.BOMB_SETTINGS, p.Scene.Popups.GL_PopupType);
            Assert.Equal("x 10", Text(p, "BombPanel/NumberText"));

            // One pay tap traces as x 10 → x 11 bombs and 5200 → 200 stars.
            p.Tap("PayButton");
            Assert.Equal("x 11", Text(p, "BombPanel/NumberText"));
            Assert.Equal(200, p.Prefs.GL_TotalPoints);
            Assert.Equal("200", Text(p, "ScorePanel/StarText"));
            // With fewer than 5000 stars: the alert, nothing bought.
            p.Tap("PayButton");
            Assert.Equal("Alert", SoundPlayerClip(p));
            Assert.Equal(11, p.Prefs.GL_BombCount);
            Assert.Equal(200, p.Prefs.GL_TotalPoints);

            // The video adds seven bombs (11 → 18). PayButton stays tappable even with too few
            // stars; the refusal is the alert sound.
            p.Tap("MovieButton");
            p.Wait(0.5f);
            Assert.Equal("x 18", Text(p, "BombPanel/NumberText"));
            Assert.True(p.CanTap("PayButton"));

            // RIGHT -> BOTH -> LEFT.
            p.Tap("PositButton");
            // Sides reads left then right, and each PositButton tap moves the buttons on one
            // position.
            Assert.Equal(new[] { true, true }, Sides(p));
            p.Tap("PositButton");
            Assert.Equal(new[] { true, false }, Sides(p));
            p.Tap("BombPanel/CloseButton");

            // The next start shows the left bomb on the title.
            p.Run("quit");
            p.Start();
            Assert.Equal(BOMB_POS.LEFT, p.Prefs.GL_BombPosition);
            Assert.True(p.CanTap("BombLeftButton"));
            Assert.False(p.CanTap("BombRightButton"));
            Assert.Equal("18", Text(p, "BombLeftText"));
            // GI_TotalStar is read from the save on this start, so 200 shows that the purchase was
            // stored.
            Assert.Equal(200, p.Game.GI_TotalStar);

            UnityEngine.Purchasing.StandInStore.MarkPaid("level_max");
            p.Tap("RemoveAdsButton");
            p.Wait(1);
            p.Tap("PurchaseButtonMax");
            p.Wait(1);
            p.Tap("RemoveAdsPanel/CloseButton");
            p.Wait(1);
            // With level max bought, both the title button and the popup show ∞, and neither way
            // of getting bombs can be tapped.
            Assert.Equal("∞", Text(p, "BombLeftText"));
            p.Tap("BombLeftButton");
            p.Wait(1);
            Assert.Equal("∞", Text(p, "BombPanel/NumberText"));
            Assert.False(p.CanTap("PayButton"));
            Assert.False(p.CanTap("MovieButton"));
        }
    }

    static string Text(Play p, string path) => p.Scene.Find(path).GetComponent<Text>().text;

    // The title's bomb buttons on screen (under the popup): left, right.
    static bool[] Sides(Play p) => new[] { p.Game.GI_BombLeftButton, p.Game.GI_BombRightButton }
        .Select(b => b.gameObject.activeInHierarchy && b.transform.localScale.x > 0).ToArray();

    /// <summary>
    /// The clip name is cut after its last '/', so a clip named with a folder path still compares
    /// equal to "Alert".
    /// </summary>
    static string SoundPlayerClip(Play p) =>
        p.Scene.Find("SoundPlayer").GetComponent<AudioSource>().LastOneShot.name.Split('/').Last();
}
