// Shared by the tests: the game started on a save file of its own and played through the example's commands.
using System;
using System.IO;
using System.Linq;
using Example;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N") + ".prefs");
    public GameScene Scene { get; private set; }
    public CommandPlayer Player { get; private set; }
    public readonly StringWriter Output = new StringWriter();      // the replies and log lines the player saw
    public GameManager Game => Scene.Game;
    public PlayerPrefsManager Prefs => Scene.Prefs;

    // A start of the app on this save file (a first start plays the intro).
    public Play Start(int seed = 1)
    {
        Scene = GameScene.Load(PrefsPath, seed);
        Player = new CommandPlayer(Scene, Output);
        Player.Begin();
        return this;
    }

    // A player past the intro and the first day's bonus, on the title; `save` then changes the save
    // through the game's own prefs code (e.g. the tutorial done) and the app starts again.
    public static Play OnTitle(Action<PlayerPrefsManager> save = null, int seed = 1)
    {
        Play p = new Play().Start(seed);
        for (int page = CommonLocalizer.GetCategoryItemCount("INTRO", "TEXT"); page > 0; page--)
        {
            p.Tap("NextButton");
            p.Wait(0.5f);
        }
        p.Tap("AcceptButton");
        p.Wait(1);
        if (save == null) return p;
        save(p.Prefs);
        p.Run("quit");
        return p.Start(seed);
    }

    public string Run(string command) => Player.Run(command);
    public void Wait(float seconds) => Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    public void Tap(string name) => Assert.StartsWith("tapped", Run("tap " + name));
    public bool CanTap(string name) => Player.CanTap(name);

    // Flips the bit switches until they make the number.
    public void SetBits(int number)
    {
        for (int bit = 0; bit < 8; bit++)
            if (((Game.GL_BitPanel.GL_Sum ^ number) & (1 << bit)) != 0) Tap("Bit" + bit);
        Assert.Equal(number, Game.GL_BitPanel.GL_Sum);
    }

    // The live balls on screen.
    public BitBallController[] Balls => Game.GL_Balls.Where(b => b != null && b.gameObject.activeInHierarchy).ToArray();

    public void Dispose() => File.Delete(PrefsPath);
}
