// Saved data across starts: what the game saves is there after a restart, a save from before v1.10 is
// upgraded once, the debug panel's buttons, and GameManager's test mode.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test saves through the game's own prefs setters, restarts on the same prefs file and checks
/// both the loaded fields and what the screens show.
/// </summary>
public class SaveTests
{
    // Every saved value the prefs manager holds, by field name.
    static string Saved(PlayerPrefsManager s) => string.Join("\n", typeof(PlayerPrefsManager)
        .GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.Name.StartsWith("GL_"))
        .Select(f => f.Name + " = " + f.GetValue(s)));

    [Fact]
    public void WhatTheGameSaves_IsThereAfterQuittingAndStartingAgain()
    {
        // Set inside the save callback, so it holds the values as the setters left them before the
        // quit and restart that OnTitle runs next.
        string before = null;
        using (Play p = Play.OnTitle(s =>
        {
            s.SetPrefsGameMode(GAME_MODE.HARD);
            s.SetPrefsBgmSetting(0.3f);
            s.SetPrefsSeSetting(0f);
            s.SetPrefsLocalizeIndex(2);
            s.SetTotalPoints(1234);
            s.SetPrefsBombCount(7);
            s.SetPrefsBombPosition(BOMB_POS.BOTH);
            s.SetPrefsBombGuide(false);
            s.SetPrefsContinueCount(3);
            s.SetPrefsDoublePointCount(4);
            s.SetHighScore(100, GAME_MODE.NORMAL); s.SetHighScore(200, GAME_MODE.EASY); s.SetHighScore(300, GAME_MODE.HARD);
            s.SetPrefsRank(5, GAME_MODE.NORMAL); s.SetPrefsRank(6, GAME_MODE.EASY); s.SetPrefsRank(7, GAME_MODE.HARD);
            s.SetPrefsPopupStealth(POPUP_DISP.DONT_SEE); s.SetPrefsPopupHexa(POPUP_DISP.OK); s.SetPrefsPopupEasyTutor(POPUP_DISP.DONT_SEE);
            s.SetPrefsCurrentChapter(CHAPTER_ID.GAME);
            s.SetPrefsTutorialFlag(true);
            // The snapshot is taken after every setter, so it covers each change made above.
            before = Saved(s);
        }))
        {
            // The snapshot from the restart must equal the one from before it, field for field.
            Assert.Equal(before, Saved(p.Prefs));
            // The title shows them, and the same day's login bonus is not given again.
            Assert.Equal(POPUP_TYPE.NONE, p.Scene.Popups.GL_PopupType);
            // The bonus was accepted on the first start today, so the saved date is today and no
            // bonus popup opens.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), p.Prefs.GL_LoginBonusDate);
            Assert.Equal("1234", p.Game.GI_StarText.text);
            // The title shows the HARD high score and rank because the saved mode is HARD.
            Assert.Equal("300", p.Game.GI_ScoreText.text);
            Assert.Equal("7", p.Game.GI_RankText.text);
            Assert.Equal("7", p.Game.GI_BombLeftText.text);
            // Both bomb buttons can be tapped because the saved position is BOTH.
            Assert.True(p.CanTap("BombLeftButton") && p.CanTap("BombRightButton"));
            Assert.Equal(2, CommonLocalizer.GetLocalizeIndex());
            p.Tap("ConfigButton");
            p.Wait(1);
            // The music slider reads back the 0.3 music setting saved above.
            Assert.Equal(0.3f, p.Scene.Find("ConfigPanel").GetComponent<PopupConfigController>().GI_MusicSlider.value);
            p.Tap("CloseButton");
            p.Wait(1);

            // A purchase (paid in the store) is there after the next start.
            StandInStore.MarkPaid("complete_pack");
            // The store marks the pack as paid before the purchase button is tapped.
            p.Tap("RemoveAdsButton");
            p.Wait(1);
            p.Tap("PurchaseButtonComp");
            p.Wait(1);
            p.Run("quit");
            // The purchase flags and missile level are checked only after a restart, so they must
            // have been saved.
            p.Start();
            Assert.True(p.Prefs.GL_PurchaseComplete && p.Prefs.GL_PurchaseRemoveAds && p.Prefs.GL_PurchaseLevelMax);
            Assert.Equal(CommonConsts.GetMissileSpeedLevelMax(), p.Prefs.GL_MissileSpeed);
            // With the pack bought, the left bomb count reads as "∞" instead of the saved 7.
            Assert.Equal("∞", p.Game.GI_BombLeftText.text);
        }
    }

    [Fact]
    public void ASaveFromBeforeV110_IsUpgradedOnce()
    {
        using (Play p = Play.OnTitle(s =>
        {
            // An older version's save: its first start done, no v1.10 mark, an old missile level.
            PlayerPrefs.DeleteKey(PlayerPrefsManager.PREF_VERSION_110);
            s.SetPrefsCurrentChapter(CHAPTER_ID.GAME);
            s.SetPrefsTutorialFlag(true);
            s.SetPrefsGameMode(GAME_MODE.HARD);
            s.SetPrefsBombCount(0);
            s.SetPrefsBombPosition(BOMB_POS.LEFT);
            s.SetPrefsBombGuide(false);
            s.SetPrefsContinueCount(0);
            // Speed 7 falls in the old 6..11 range, so the upgrade adds 5 and gives 12.
            s.SetPrefsMissileSpeed(7);
            s.SetTotalPoints(500);
        }))
        {
            PlayerPrefsManager s = p.Prefs;
            // The chapter is already GAME, so the restart skips the intro.
            Assert.False(p.Scene.Intro.gameObject.activeInHierarchy);
            // The upgrade resets mode, bomb position, guide and continues, but it keeps the total
            // points.
            Assert.Equal(GAME_MODE.NORMAL, s.GL_GameMode);
            Assert.Equal(BOMB_POS.RIGHT, s.GL_BombPosition);
            Assert.True(s.GL_BombGuide);
            Assert.Equal(5, s.GL_ContinueCount);
            Assert.Equal(12, s.GL_MissileSpeed);       // old 6..11 -> +5
            Assert.Equal(500, s.GL_TotalPoints);        // the rest is kept
            // After the upgrade, the right bomb count reads "10", although the save was given 0
            // bombs.
            Assert.Equal("10", p.Game.GI_BombRightText.text);
            Assert.True(p.CanTap("BombRightButton") && !p.CanTap("BombLeftButton"));

            // Once: the next start keeps what was changed since.
            s.SetPrefsBombCount(3);
            p.Run("quit");
            p.Start();
            // The count of 3 set after the upgrade survives, and the speed stays 12 instead of
            // rising to 17, so the upgrade runs only once.
            Assert.Equal(3, p.Prefs.GL_BombCount);
            Assert.Equal(12, p.Prefs.GL_MissileSpeed);
        }
    }

    [Fact]
    public void TheDebugPanel_ShowsOnTheTitleOnly_AndItsButtonsChangeTheSave()
    {
        using (Play p = Play.OnTitle(s => s.SetTotalPoints(100)))
        {
            p.Tap("DebugButton5");
            p.Tap("DebugButton3");
            p.Run("quit");
            p.Start();
            // The 100 saved points became 30100 through the two debug buttons tapped before the
            // restart.
            Assert.Equal("30100", p.Game.GI_StarText.text);
            // The login bonus date was cleared: the bonus comes again.
            Assert.Equal(POPUP_TYPE.BONUS, p.Scene.Popups.GL_PopupType);
            p.Tap("AcceptButton");
            p.Wait(1);

            // Hidden in play.
            p.Tap("PlayButton");
            p.Wait(1);
            // After Play is tapped the debug buttons can't be tapped.
            Assert.False(p.CanTap("DebugButton1"));
        }
    }

    // A scene load with GameManager's test mode on (the scene's data changed as in the inspector).
    [Fact]
    public void TestMode_StartsAtItsStage_WithItsLockOnsAndMissileSpeed_AndTheRobotUndead()
    {
        // Chapter GAME and the tutorial flag make later starts skip the intro and the tutorial.
        using (Play p = Play.OnTitle(s => { s.SetPrefsCurrentChapter(CHAPTER_ID.GAME); s.SetPrefsTutorialFlag(true); }))
        {
            p.Run("quit");
            // A copy of the scene data gets the test-mode settings, so the shared data file stays
            // unchanged.
            JsonNode data = JsonNode.Parse(File.ReadAllText(GameScene.DataFile));
            data["GameManager"]["GI_TestMode"] = true;
            data["GameManager"]["GI_TestParam"] = JsonNode.Parse("{\"StageNumber\":\"STAGE_05\",\"LockOnMax\":3,\"MissileSpeed\":15.5,\"BitroboUndead\":true}");
            string file = Path.GetTempFileName();
            File.WriteAllText(file, data.ToJsonString());
            // The third argument loads the scene from the edited copy, using the same prefs file
            // as the first session.
            GameScene scene = GameScene.Load(p.PrefsPath, 1, file);
            File.Delete(file);
            // This player and its writer are separate from the Play object's, which still deletes
            // the prefs file when disposed.
            CommandPlayer player = new CommandPlayer(scene, new StringWriter());
            player.Begin();
            Assert.StartsWith("tapped", player.Run("tap PlayButton"));
            player.Run("wait 1");
            // The STAGE_05 given in the test settings shows as "STAGE 1-5".
            Assert.Equal("STAGE 1-5", scene.Game.GI_StageDialog.text);
            Assert.Equal(PATH_INDEX.STAGE_05, scene.Game.GL_ChapterParam.PathIndex);
            Assert.Equal(3, scene.Game.GL_LockOnMax);
            Assert.Equal(15.5f, scene.Game.GL_MissileSpeed);
            // Balls reach the robot and it stands.
            player.Run("wait 25");
            Assert.Contains(scene.Game.GL_Balls, b => b != null && b.transform.position.y < -5);
            // The robot is still active and no popup has opened, even after balls have fallen
            // below y = -5.
            Assert.True(scene.Game.GI_BitRobo.activeSelf);
            Assert.Equal(POPUP_TYPE.NONE, scene.Popups.GL_PopupType);
        }
    }
}
