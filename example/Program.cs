// The start: dotnet run --project example -- [--prefs FILE] [--seed N]
// Builds the scene, runs the first frames, then plays typed commands from standard input.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Parses the options, loads the scene from the prefs file with the seed, then feeds each
    /// standard-input line to the command player until it reports done or input ends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "save.prefs";
            int seed = Environment.TickCount;
            for (int i = 0; i < args.Length; i++)
            {
                // An unknown argument, an option with no value after it, or a seed that doesn't
                // parse as an int ends the run with usage text and exit code 2.
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed)) i++;
                else
                {
                    Console.Error.WriteLine("usage: Example [--prefs FILE] [--seed N]");
                    return 2;
                }
            }
            GameScene scene = GameScene.Load(Path.GetFullPath(prefs), seed);
            var player = new CommandPlayer(scene, Console.Out);
            Console.WriteLine("prefs " + EngineHost.PrefsPath + ", seed " + seed + "; " + CommandPlayer.Help);
            player.Begin();
            string line;
            while (!player.Done && (line = Console.ReadLine()) != null) player.Run(line);
            // If input ends before the player is done, the engine is still shut down here.
            if (!player.Done) EngineHost.Shutdown();
            return 0;
        }
    }
}
