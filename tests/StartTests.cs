// The start: a first start plays the intro pages and reaches the title; a second start opens on the title.
using System;
using System.IO;
using Example;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void FirstStartPlaysTheIntroThenTheTitle_SecondStartOpensOnTheTitle()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N") + ".prefs");
        try
        {
            (GameScene scene, CommandPlayer player) = Start(prefs);
            int pages = CommonLocalizer.GetCategoryItemCount("INTRO", "TEXT");
            Assert.True(pages > 1);
            Assert.True(scene.Intro.gameObject.activeInHierarchy);
            Assert.Equal(pages, scene.Intro.GI_TutorTop.childCount);
            Assert.False(OnTitle(scene, player));
            for (int page = 0; page < pages; page++)
            {
                Assert.StartsWith("tapped", player.Run("tap NextButton"));
                player.Run("wait 1");
            }
            Assert.False(scene.Intro.gameObject.activeInHierarchy);
            // The first day's login bonus opens over the title.
            Assert.Equal(POPUP_TYPE.BONUS, scene.Popups.GL_PopupType);
            Assert.StartsWith("tapped", player.Run("tap AcceptButton"));
            player.Run("wait 1");
            Assert.True(OnTitle(scene, player));
            player.Run("quit");

            (scene, player) = Start(prefs);
            Assert.False(scene.Intro.gameObject.activeInHierarchy);
            Assert.Equal(POPUP_TYPE.NONE, scene.Popups.GL_PopupType);
            Assert.True(OnTitle(scene, player));
        }
        finally
        {
            File.Delete(prefs);
        }
    }

    static (GameScene, CommandPlayer) Start(string prefs)
    {
        GameScene scene = GameScene.Load(prefs, 1);
        var player = new CommandPlayer(scene, new StringWriter());
        player.Begin();
        return (scene, player);
    }

    // The title: the logo shows and the play button can be tapped.
    static bool OnTitle(GameScene scene, CommandPlayer player) =>
        scene.Find("LogoTop").activeInHierarchy && scene.Find("LogoTop").transform.lossyScale.x > 0.5f && player.CanTap("PlayButton");
}
