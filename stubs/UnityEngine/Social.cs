// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine; the game's server is not rebuilt): one local user signs in, reported scores are kept per leaderboard in memory (best per user) and loaded back ranked; every call is answered on the next frame. Also holds StandInQueue, the next-frame queue the service stand-ins share.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
    }

    public interface IScore
    {
        long value { get; set; }
        string userID { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        Range range { get; set; }
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        IScore[] scores { get; }
    }

    public struct Range
    {
        public int from;
        public int count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public string id => "local-player";
            public bool authenticated { get; internal set; }
            public void Authenticate(Action<bool, string> callback) =>
                StandInQueue.Later(() => { authenticated = true; callback?.Invoke(true, null); });
        }

        sealed class Score : IScore
        {
            public long value { get; set; }
            public string userID { get; internal set; }
            public int rank { get; internal set; }
        }

        static readonly LocalUser s_User = new LocalUser();
        static readonly Dictionary<string, Dictionary<string, long>> s_Boards = new Dictionary<string, Dictionary<string, long>>();

        static Social() => EngineHost.Resetting += () => { s_Boards.Clear(); s_User.authenticated = false; };

        public static ILocalUser localUser => s_User;

        // Fails when the local user has not signed in.
        public static void ReportScore(long score, string board, Action<bool> callback) => StandInQueue.Later(() =>
        {
            if (s_User.authenticated)
            {
                if (!s_Boards.TryGetValue(board, out var best)) s_Boards[board] = best = new Dictionary<string, long>();
                if (!best.TryGetValue(s_User.id, out long old) || score > old) best[s_User.id] = score;
            }
            callback?.Invoke(s_User.authenticated);
        });

        // Every score of the board, best first, ranked from 1 (nothing before sign-in).
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) => StandInQueue.Later(() =>
        {
            IScore[] list = !s_User.authenticated || !s_Boards.TryGetValue(leaderboardID, out var best) ? new IScore[0]
                : best.OrderByDescending(p => p.Value).Select((p, i) => (IScore)new Score { userID = p.Key, value = p.Value, rank = i + 1 }).ToArray();
            callback?.Invoke(list);
        });

        public static void ShowLeaderboardUI() => Debug.Log("Social.ShowLeaderboardUI");
    }

    // Stand-in helper (not Unity API): calls answered at the first Tick after the frame they were made in, in order; Reset drops them.
    internal static class StandInQueue
    {
        static readonly List<KeyValuePair<int, Action>> s_Calls = new List<KeyValuePair<int, Action>>();

        static StandInQueue()
        {
            EngineHost.Tick += Run;
            EngineHost.Resetting += s_Calls.Clear;
        }

        internal static void Later(Action call) => s_Calls.Add(new KeyValuePair<int, Action>(Time.frameCount, call));

        static void Run()
        {
            int n = s_Calls.FindIndex(c => c.Key >= Time.frameCount);
            if (n < 0) n = s_Calls.Count;
            var due = s_Calls.GetRange(0, n);
            s_Calls.RemoveRange(0, n);
            foreach (var c in due)
                try { c.Value(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
