// Stand-in for the Google Play Games plugin (GooglePlayGames): Activate only; sign-in and leaderboards go through the UnityEngine.Social stand-in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform s_Instance = new PlayGamesPlatform();
        PlayGamesPlatform() { }
        public static PlayGamesPlatform Activate() => s_Instance;
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}
