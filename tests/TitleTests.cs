// The title's popups and panels: settings, power-ups, shop, login bonus, x2 play, back key and exit, pause.
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test works a title panel through taps, then restarts on the same save to check what was
/// stored and applied.
/// </summary>
public class TitleTests
{
    /// <summary>
    /// The double-point count lets a test begin with stored x2 plays.
    /// </summary>
    static Play Game(int dblPlays = 0) => Play.OnTitle(s => { s.SetPrefsTutorialFlag(true); s.SetPrefsDoublePointCount(dblPlays); });
    static string Text(Play p, string path) => p.Scene.Find(path).GetComponent<Text>().text;
    static AudioSource Music(Play p) => p.Scene.Find("AudioManager").GetComponent<AudioSource>();
    static AudioSource Se(Play p) => p.Scene.Find("SoundPlayer").GetComponent<AudioSource>();
    /// <summary>
    /// A new app start on the same save file, so later asserts see only stored values.
    /// </summary>
    static void Restart(Play p) { p.Run("quit"); p.Start(); }
    /// <summary>
    /// Half a second lets the panel open before the next tap.
    /// </summary>
    static void Open(Play p, string button) { p.Tap(button); p.Wait(0.5f); }

    [Fact]
    public void Config_VolumesHintsAndLanguageAreSetSavedAndApplied()
    {
        using (Play p = Play.OnTitle())
        {
            Open(p, "ConfigButton");
            p.Tap("ButtonMusicOFF");
            p.Tap("ButtonSoundOFF");
            Assert.Equal(0, Music(p).volume);
            Assert.Equal(0, Se(p).volume);
            p.Tap("ButtonSoundMAX");
            // Setting the slider's value fires its change event the way a drag does, and only the
            // music follows it.
            p.Scene.Find("MusicSlider").GetComponent<Slider>().value = 0.5f;    // a drag
            Assert.Equal(0.5f, Music(p).volume);
            Assert.Equal(1, Se(p).volume);
            // Each hint button sets its popup to DONT_SEE, as the saved prefs show after the
            // restart.
            foreach (string hint in new[] { "DispButtonStealth", "DispButtonHexa", "DispButtonEasy" }) p.Tap(hint);
            p.Tap("LangButton_JPN");
            p.Wait(0.5f);
            p.Tap("ConfigPanel/CloseButton");
            p.Wait(0.5f);
            Open(p, "InfoButton");
            // Legal text in Japanese shows the language change took effect at once.
            Assert.StartsWith("ライセンス", Text(p, "LegalText"));

            Restart(p);
            Assert.Equal(0.5f, Music(p).volume);
            Assert.Equal(1, Se(p).volume);
            Assert.Equal(POPUP_DISP.DONT_SEE, p.Prefs.GL_PopupDispStealth);
            Assert.Equal(POPUP_DISP.DONT_SEE, p.Prefs.GL_PopupDispHexa);
            Assert.Equal(POPUP_DISP.DONT_SEE, p.Prefs.GL_PopupEasyTutor);
            Open(p, "InfoButton");
            Assert.StartsWith("ライセンス", Text(p, "LegalText"));
            // Each info button swaps the text of the one LegalText in place.
            p.Tap("CopyrightButton");
            Assert.StartsWith("©", Text(p, "LegalText"));
            p.Tap("TransactButton");
            Assert.StartsWith("利用規約 (Android)", Text(p, "LegalText"));
            p.Tap("PrivacyButton");
            Assert.StartsWith("プライバシーポリシー (Android)", Text(p, "LegalText"));
        }
    }

    // Stars for every lock-on level and all but the last missile level: the last one is refused.
    [Fact]
    public void PowerUp_SpendsStarsUpToTheTopLevel_RefusesWithTooFewStars()
    {
        // The stars cover the 7 lock-on levels and 27 of the 28 speed levels, leaving one star
        // short of the last.
        int stars = 7 * PowerUpManager.DEF_LOCKON_COST + 28 * PowerUpManager.DEF_SPEED_COST - 1;
        using (Play p = Play.OnTitle(s => s.SetTotalPoints(stars)))
        {
            Open(p, "PowerUpButton");
            // From level 1, seven taps reach level 8, the top.
            for (int level = 2; level <= 8; level++) p.Tap("LockOnButton");
            Assert.Equal("LEVEL MAX", Text(p, "LockOnLevelText"));
            Assert.False(p.CanTap("LockOnButton"));
            // Of the 28 taps, 27 buy a level and the last is refused with the Alert sound.
            for (int level = 1; level <= 28; level++) p.Tap("SpeedButton");
            Assert.Equal("LEVEL 27", Text(p, "SpeedLevelText"));
            Assert.Equal("Alert", Se(p).LastOneShot.name);
            Assert.Equal(PowerUpManager.DEF_SPEED_COST - 1, p.Game.GI_TotalStar);
            p.Tap("PowerUpPanel/CloseButton");
            p.Wait(0.5f);
            // The title shows the same remainder asserted on GI_TotalStar just before.
            Assert.Equal("299", Text(p, "ScorePanel/StarText"));

            Restart(p);
            Assert.Equal(8, p.Prefs.GL_LockOnCount);
            Assert.Equal(27, p.Prefs.GL_MissileSpeed);
            Assert.Equal(299, p.Prefs.GL_TotalPoints);
        }
    }

    // The store answers unpaid: each tap's guard lifts and nothing is bought; the terms open the info panel.
    [Fact]
    public void Shop_UnpaidPurchasesBuyNothing_TermsShowTheTerms()
    {
        using (Play p = Play.OnTitle())
        {
            Open(p, "RemoveAdsButton");
            foreach (string item in new[] { "PurchaseButtonAds", "PurchaseButtonMax", "PurchaseButtonComp" })
            {
                p.Tap(item);
                p.Wait(0.1f);
                // An unpaid answer makes the button tappable again, so a later tap can retry.
                Assert.True(p.CanTap(item));
            }
            // Run twice to check the terms open again after their panel closes.
            for (int i = 0; i < 2; i++)
            {
                Open(p, "TranButton");
                Assert.StartsWith("Terms of sale (Android)", Text(p, "LegalText"));
                p.Tap("InfoPanel/CloseButton");
                p.Wait(0.5f);
                Assert.True(p.CanTap("TranButton"));
            }
            // A restore finds nothing; its tap guard stays until the back key closes the shop.
            p.Tap("RestoreButton");
            p.Wait(0.5f);
            // The back key closes the shop even while the restore guard holds.
            p.Run("back");
            p.Wait(0.5f);
            Assert.True(p.CanTap("PlayButton"));
            Assert.False(p.Prefs.GL_PurchaseRemoveAds || p.Prefs.GL_PurchaseLevelMax || p.Prefs.GL_PurchaseComplete);
            // Lock-on still at 1 shows level max was not applied.
            Assert.Equal(1, p.Prefs.GL_LockOnCount);
        }
    }

    [Fact]
    public void Shop_PaidProductsShowPurchasedAndAreApplied_Saved()
    {
        using (Play p = Play.OnTitle())
        {
            // The products must be marked paid before the purchase taps reach the store.
            StandInStore.MarkPaid("remove_ads");
            StandInStore.MarkPaid("level_max");
            Open(p, "RemoveAdsButton");
            foreach (string item in new[] { "Ads", "Max" })
            {
                p.Tap("PurchaseButton" + item);
                p.Wait(0.1f);
                Assert.True(p.Scene.Find("ThanksText" + item).activeInHierarchy);
                Assert.False(p.CanTap("PurchaseButton" + item));
            }
            // Once ads and max are both bought, the Comp purchase cannot be tapped.
            Assert.False(p.CanTap("PurchaseButtonComp"));
            Assert.True(p.CanTap("RestoreButton"));
            Assert.True(p.Prefs.GL_PurchaseRemoveAds);
            // The level-max purchase saves lock-on 8 and speed 28, and the bomb count turns to ∞.
            Assert.Equal(8, p.Prefs.GL_LockOnCount);
            Assert.Equal(28, p.Prefs.GL_MissileSpeed);
            Assert.Equal("∞", Text(p, "BombRightText"));

            Restart(p);
            Assert.True(p.Prefs.GL_PurchaseRemoveAds && p.Prefs.GL_PurchaseLevelMax);
            Open(p, "RemoveAdsButton");
            Assert.True(p.Scene.Find("ThanksTextAds").activeInHierarchy && p.Scene.Find("ThanksTextMax").activeInHierarchy);
        }
    }

    // First day: the first-time bonus; a later day (the debug panel clears the date): stars and 5 bombs, doubled by the video.
    [Fact]
    public void LoginBonus_OnANewDay_StarsAndBombs_DoubledByTheVideo()
    {
        using (Play p = Play.OnTitle())
        {
            Assert.Equal(88888888, p.Prefs.GL_TotalPoints);
            p.Tap("DebugButton3");
            // The restart finds no date, so it counts as a new day and opens the bonus.
            Restart(p);
            Assert.Equal(POPUP_TYPE.BONUS, p.Scene.Popups.GL_PopupType);
            Assert.Equal("110", Text(p, "BonusPanel/StarText"));
            Assert.Equal("5", Text(p, "BonusPanel/BombText"));
            // The video doubles both rewards: 110 → 220 stars and 5 → 10 bombs.
            p.Tap("Bonus2xButton");
            p.Wait(0.5f);
            Assert.Equal("220", Text(p, "BonusPanel/StarText"));
            Assert.Equal("10", Text(p, "BonusPanel/BombText"));
            p.Tap("AcceptButton");
            p.Wait(1);
            Assert.Equal((88888888 + 220).ToString(), Text(p, "ScorePanel/StarText"));

            Restart(p);
            Assert.Equal(POPUP_TYPE.NONE, p.Scene.Popups.GL_PopupType);
            Assert.Equal(88888888 + 220, p.Prefs.GL_TotalPoints);
            // The stock starts at 10 bombs, and the doubled bonus adds 10.
            Assert.Equal(20, p.Prefs.GL_BombCount);
        }
    }

    // A stored double-point play is spent; with none, a video gives two and the game starts.
    [Fact]
    public void PlayX2_SpendsAStoredPlay_OrPlaysAVideoForTwo()
    {
        using (Play p = Game(dblPlays: 1))
        {
            // First round: the one stored play is spent, leaving 0. Second round: with none
            // stored, the video grants two and the game starts without spending them.
            foreach (int after in new[] { 0, 2 })
            {
                p.Tap("PlayX2Button");
                p.Wait(0.5f);
                // Both the game mode and the double-point flag must be set for the play to count
                // as x2.
                Assert.True(p.Game.GL_IsGameMode && p.Game.GL_ViewedDoublePointAd);
                Assert.True(p.CanTap("PauseButton"));
                Assert.Equal(after, p.Prefs.GL_DblPointCount);
                // A restart returns to the title and reads the count back from the save.
                Restart(p);
            }
            Assert.Equal(2, p.Prefs.GL_DblPointCount);
        }
    }

    [Fact]
    public void BackKey_ClosesTheOpenPanel_ThenAsksToExit_YesQuits()
    {
        using (Play p = Game())
        {
            foreach (string button in new[] { "ConfigButton", "InfoButton", "PowerUpButton", "ChapterButton", "RemoveAdsButton" })
            {
                Open(p, button);
                Assert.False(p.CanTap("PlayButton"));
                p.Run("back");
                p.Wait(0.5f);
                // The button name is the message, so a failure shows which panel the back key left
                // open.
                Assert.True(p.CanTap("PlayButton"), button);
            }
            // With no panel open, the back key asks to exit instead.
            p.Run("back");
            p.Wait(0.5f);
            Assert.Equal(POPUP_TYPE.EXIT, p.Scene.Popups.GL_PopupType);
            p.Tap("CancelButton");
            p.Wait(0.5f);
            Assert.True(p.CanTap("PlayButton"));
            // Cancel must not request a quit; only YesButton sets QuitRequested.
            Assert.False(EngineHost.QuitRequested);
            p.Run("back");
            p.Wait(0.5f);
            p.Tap("YesButton");
            p.Wait(0.5f);
            Assert.True(EngineHost.QuitRequested);
        }
    }

    [Fact]
    public void Pause_StopsTimeAndMusic_ResumeContinues_ByButtonOrBackKey()
    {
        using (Play p = Game())
        {
            p.Tap("PlayButton");
            p.Wait(5);
            Assert.NotEmpty(p.Balls);
            // The same pause check runs once with the buttons and once with the back key.
            foreach (bool back in new[] { false, true })
            {
                if (back) p.Run("back"); else p.Tap("PauseButton");
                p.Wait(0.5f);
                // A time scale of 0 freezes the balls, checked below by an unchanged position.
                Assert.Equal(0, Time.timeScale);
                Assert.False(Music(p).isPlaying);
                Vector3 at = p.Balls[0].transform.position;
                p.Wait(2);
                Assert.Equal(at, p.Balls[0].transform.position);
                // The switches cannot be tapped while paused.
                Assert.False(p.CanTap("Bit0"));
                if (back) p.Run("back"); else p.Tap("ResumeButton");
                p.Wait(0.5f);
                Assert.Equal(1, Time.timeScale);
                Assert.True(Music(p).isPlaying);
                // After the resume the first ball has fallen lower, so time moves again.
                Assert.True(p.Balls[0].transform.position.y < at.y);
            }
        }
    }
}
