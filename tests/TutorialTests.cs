// Tutorials and chapters: the training from a new save to the title with its modes, the hexa tutorial from
// the chapter panel, and EASY's first game behind its tutorial popup.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TrainingFromANewSave_PlaysTheBitChaptersAndReturnsToTheTitleWithTheModes()
    {
        using (Play p = Play.OnTitle())
        {
            Assert.True(Shown(p, "OverRayCanvas/TrainingImage"));
            // A new save keeps the two extra mode buttons untappable until the training ends.
            Assert.False(p.CanTap("PlayX2Button") || p.CanTap("NormalButton"));
            p.Tap("PlayButton");
            Assert.Equal(CHAPTER_ID.TUTOR_BIT_2, p.Prefs.GL_CurrentChapter);
            foreach (HOWTO_TYPE page in new[] { HOWTO_TYPE.BIT_2, HOWTO_TYPE.BIT_3, HOWTO_TYPE.BIT_4 })
            {
                // The bit count is taken from the page's offset from BIT_2 and holds only while
                // BIT_2, BIT_3 and BIT_4 are consecutive, so BIT_4 gives 2 + 2 = 4.
                int bits = (int)page - (int)HOWTO_TYPE.BIT_2 + 2;
                HowTo(p, page, "HowToPanel/TutorBit_" + bits);
                // BIT_4's page is followed by the power-up page before its stage starts.
                if (page == HOWTO_TYPE.BIT_4) HowTo(p, HOWTO_TYPE.POWER_UP, "HowToPanel/PowerUp");
                p.Wait(1);
                // Only Bit0 to Bit7 are checked, and the number of tappable ones must equal the
                // chapter's bit count.
                Assert.Equal(bits, Enumerable.Range(0, 8).Count(i => p.CanTap("Bit" + i)));
                Shoot(p);
                Assert.True(p.Game.GI_PraiseText05.gameObject.activeInHierarchy);
            }
            // Once the BIT_4 stage clears, the end popup is open and the saved chapter has already
            // moved to GAME.
            Assert.Equal(POPUP_TYPE.TUTOR_END, p.Scene.Popups.GL_PopupType);
            Assert.Equal(CHAPTER_ID.GAME, p.Prefs.GL_CurrentChapter);
            p.Wait(2);
            p.Tap("OKButton");
            Pages(p, "TUTOR_FINISH");
            Assert.True(p.CanTap("PlayX2Button") && p.CanTap("NormalButton") && p.CanTap("PlayButton"));
            Assert.False(Shown(p, "OverRayCanvas/TrainingImage"));
            Assert.True(p.Prefs.GL_TutorFlag);
        }
    }

    [Fact]
    public void ChapterPanel_OffersTheHexaTutorialOnceItsPopupWasSeen_AndStartsIt()
    {
        // The tutorial is marked done and the hexa popup pref is OK, so the title opens the hexa
        // info popup and flips that pref to DONT_SEE.
        using (Play p = Play.OnTitle(s => { s.SetPrefsTutorialFlag(true); s.SetPrefsCurrentChapter(CHAPTER_ID.GAME); s.SetPrefsPopupHexaTutor(POPUP_DISP.OK); }))
        {
            // The title opens the hexa info popup once.
            Assert.Equal(POPUP_TYPE.HEXA_INFO, p.Scene.Popups.GL_PopupType);
            Assert.Equal(POPUP_DISP.DONT_SEE, p.Prefs.GL_PopupHexaTutor);
            p.Tap("HexaInfoPanel/CloseButton");
            p.Wait(1);
            // The cursor hint stops once the popup is closed.
            Transform cursor = p.Scene.Find("HexaInfoPanel").GetComponent<PopupHexaInfoController>().GI_DragCursor.transform;
            // The cursor must not move during the half second that follows.
            Vector3 at = cursor.localPosition;
            p.Wait(0.5f);
            Assert.Equal(at, cursor.localPosition);
            p.Tap("ChapterButton");
            p.Wait(1);
            // The intro returns to the title, so the chapter panel has to be opened again.
            p.Tap("IntroButton");
            Pages(p, "INTRO");
            p.Tap("ChapterButton");
            p.Wait(1);
            p.Tap("TutorHexaButton");
            Assert.Equal(CHAPTER_ID.TUTOR_HEXA, p.Prefs.GL_CurrentChapter);
            HowTo(p, HOWTO_TYPE.HEXA, "HowToPanel/TutorHexa");
            p.Wait(1);
            // The length check keeps All from passing on an empty ball list.
            Assert.True(p.Balls.Length > 0 && p.Balls.All(b => b.GL_IsHexaMode));
            Shoot(p);
            Assert.Equal(POPUP_TYPE.TUTOR_END, p.Scene.Popups.GL_PopupType);
            Assert.Equal(CHAPTER_ID.GAME, p.Prefs.GL_CurrentChapter);
        }
    }

    [Fact]
    public void EasyFirstGame_ShowsTheEasyTutorialPopup_DontShowAgainStartsTheStage()
    {
        using (Play p = Play.OnTitle(s => { s.SetPrefsTutorialFlag(true); s.SetPrefsCurrentChapter(CHAPTER_ID.GAME); s.SetPrefsGameMode(GAME_MODE.EASY); }))
        {
            p.Tap("PlayButton");
            p.Wait(3);
            Assert.Equal(POPUP_TYPE.EASY_TUTOR, p.Scene.Popups.GL_PopupType);
            // No balls are spawned while the EASY popup is open.
            Assert.Empty(p.Balls);
            p.Tap("DontSeeButton");
            p.Wait(3);
            Assert.Equal(POPUP_DISP.DONT_SEE, p.Prefs.GL_PopupEasyTutor);
            Assert.Equal("STAGE 1-1", p.Game.GI_StageDialog.text);
            Assert.NotEmpty(p.Balls);
        }
    }

    /// <summary>
    /// A path counts as shown only when it is active and its world x scale is above 0.5, so an
    /// object scaled down to hide it is not shown.
    /// </summary>
    static bool Shown(Play p, string path) => p.Scene.Find(path).activeInHierarchy && p.Scene.Find(path).transform.lossyScale.x > 0.5f;

    // The how-to popup opens (after its delay) on the page; its close button goes on.
    static void HowTo(Play p, HOWTO_TYPE type, string image)
    {
        // The two seconds cover the popup's opening delay.
        p.Wait(2);
        Assert.Equal(POPUP_TYPE.HOW_TO, p.Scene.Popups.GL_PopupType);
        Assert.Equal(type, p.Game.GI_PopupHowTo.GL_Type);
        Assert.True(Shown(p, image));
        p.Tap("HowToPanel/CloseButton");
    }

    // The intro's pages to their end, back on the title.
    static void Pages(Play p, string category)
    {
        p.Wait(1);
        // NextButton is tapped once for each TEXT item the localizer counts in the category.
        for (int page = CommonLocalizer.GetCategoryItemCount(category, "TEXT"); page > 0; page--)
        {
            p.Tap("NextButton");
            p.Wait(0.5f);
        }
        p.Wait(1);
        Assert.False(p.Scene.Intro.gameObject.activeInHierarchy);
        Assert.True(p.CanTap("PlayButton"));
    }

    // Sets the bits to the lowest ball until the chapter's clear opens a popup.
    static void Shoot(Play p)
    {
        // The loop polls every 0.25 simulated seconds until any popup opens and fails after 60
        // seconds, which is 240 polls.
        for (float t = 0; p.Scene.Popups.GL_PopupType == POPUP_TYPE.NONE; t += 0.25f)
        {
            Assert.True(t < 60, "the chapter did not clear");
            // FirstOrDefault gives null when no ball exists yet.
            BitBallController b = p.Balls.OrderBy(x => x.transform.position.y).FirstOrDefault();
            // A ball already locked on is skipped so its bits are not set again.
            if (b != null && !b.GL_LockOn) p.SetBits(b.GL_BallNumber);
            p.Wait(0.25f);
        }
    }
}
