// The start: a first start plays the intro pages and reaches the title; a second start opens on the title.
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartPlaysTheIntroThenTheTitle_SecondStartOpensOnTheTitle()
    {
        using (Play p = new Play().Start())
        {
            int pages = CommonLocalizer.GetCategoryItemCount("INTRO", "TEXT");
            Assert.True(pages > 1);
            Assert.True(p.Scene.Intro.gameObject.activeInHierarchy);
            Assert.Equal(pages, p.Scene.Intro.GI_TutorTop.childCount);
            Assert.False(OnTitle(p));
            for (int page = 0; page < pages; page++)
            {
                p.Tap("NextButton");
                p.Wait(1);
            }
            Assert.False(p.Scene.Intro.gameObject.activeInHierarchy);
            // The first day's login bonus opens over the title.
            Assert.Equal(POPUP_TYPE.BONUS, p.Scene.Popups.GL_PopupType);
            p.Tap("AcceptButton");
            p.Wait(1);
            Assert.True(OnTitle(p));
            p.Run("quit");

            p.Start();
            Assert.False(p.Scene.Intro.gameObject.activeInHierarchy);
            Assert.Equal(POPUP_TYPE.NONE, p.Scene.Popups.GL_PopupType);
            Assert.True(OnTitle(p));
        }
    }

    // The title: the logo shows and the play button can be tapped.
    static bool OnTitle(Play p) =>
        p.Scene.Find("LogoTop").activeInHierarchy && p.Scene.Find("LogoTop").transform.lossyScale.x > 0.5f && p.CanTap("PlayButton");
}
