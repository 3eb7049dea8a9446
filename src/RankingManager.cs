using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;
using System;
#if UNITY_ANDROID || UNITY_IOS
using GooglePlayGames;
using GooglePlayGames.BasicApi;
#endif
public static class ReviewController
{
    public static bool GL_Is_iOSNative = false;
    static bool PV_IsInit = false;

    public static void init()
    {
        if(PV_IsInit){ return; }
        PV_IsInit = true;
        GL_Is_iOSNative = false;
#if UNITY_EDITOR
        return;
#endif
#if UNITY_ANDROID
        return;
#endif
#if UNITY_IOS
#if UNITY_2018_4_OR_NEWER
        UnityEngine.iOS.Device.RequestStoreReview();
        GL_Is_iOSNative = true;
#endif
#endif
    }

    public static bool GetReviewStatus()
    {
        init();

        return GL_Is_iOSNative;
    }

    public static void OpeniOSReviewWindow()
    {
        init();
        if(!GL_Is_iOSNative){ return; }
#if UNITY_EDITOR
        return;
#endif
#if UNITY_ANDROID
        return;
#endif
#if UNITY_IOS
#if UNITY_2018_4_OR_NEWER
        UnityEngine.iOS.Device.RequestStoreReview();
        Debug.Log("iOSネイティブレビューダイアログ＞表示要求リクエスト送信");
#endif
#endif
    }
};
/// <summary>
/// ランキング管理
/// </summary>
public class RankingManager : MonoBehaviour
{
    private const string DEF_LeaderboardID = "LEADERBOARD_ID_NORMAL";      //通常モードの Leaderboard ID
    private const string DEF_Leaderboard_EasyID = "LEADERBOARD_ID_EASY"; //イージーモードの Leaderboard ID
    private const string DEF_Leaderboard_HardID = "LEADERBOARD_ID_HARD"; //ハードモードの Leaderboard ID

    private const int DEF_RANK_MAX = 1000;      //スコアを取得する限界ランキング
    private const int DEF_RANK_COUNT = 100;     //１回のロードで取得するランキングデータ数

    public GameManager GI_GameMan;              //ゲームマネージャー
    public PlayerPrefsManager GI_Prefs;         //設定データ

    ILeaderboard PV_BoardNormal;                //ランキングボード
    ILeaderboard PV_BoardEasy;                  //ランキングボード（EASYモード用）
    ILeaderboard PV_BoardHard;                  //ランキングボード（HARDモード用）

    public struct RankList
    {
        public string userID;                   //UserID
        public int rank;                        //順位
        public int score;                       //スコア値
    }
    List<RankList> PV_RankListNormal = new List<RankList>();     //通常モードのランキングリスト
    List<RankList> PV_RankListEasy = new List<RankList>();  //イージーモードのランキングリスト
    List<RankList> PV_RankListHard = new List<RankList>();  //ハードモードのランキングリスト
    System.DateTime receivedTime = System.DateTime.MinValue;
    
    GAME_MODE PV_LoadMode = GAME_MODE.NORMAL;   //読み込みモード
    bool PV_isAuthOK = false;                   //認証の成功または失敗
    bool PV_isLoading = false;                  //ローディング中フラグ
    bool PV_GetRankDone = false;                //ランキング取得完了フラグ
    bool PV_FindLast = false;                   //最下位まで発見完了フラグ
    int PV_LastRank = 0;                        //最下位ランク

    bool reportedScore = true;                  //スコア報告結果
    int PV_BeforeRank = -1;                     //１つ上のランク

    /// <summary>
    /// Android用　Google　Play　Gamesサービスにログインします。
    /// </summary>
    public void Auth()
    {
        if (string.Empty.Equals(DEF_LeaderboardID))
        {
            PV_RankListNormal.Clear();
            for (int ii = 0; ii < DEF_RANK_COUNT; ii++)
            {
                RankList PV_Work = new RankList();
                PV_Work.userID = "dammy" + ii.ToString();
                PV_Work.rank = ii + 1;
                PV_Work.score = 4000 - (ii * 30);
                PV_RankListNormal.Add(PV_Work);
            }
            PV_RankListEasy.Clear();
            for (int ii = 0; ii < DEF_RANK_COUNT; ii++)
            {
                RankList PV_Work = new RankList();
                PV_Work.userID = "dammy" + ii.ToString();
                PV_Work.rank = ii + 1;
                PV_Work.score = 1100 - (ii * 10);
                PV_RankListEasy.Add(PV_Work);
            }
            PV_RankListHard.Clear();
            for (int ii = 0; ii < DEF_RANK_COUNT; ii++)
            {
                RankList PV_Work = new RankList();
                PV_Work.userID = "dammy" + ii.ToString();
                PV_Work.rank = ii + 1;
                PV_Work.score = 6000 - (ii * 58);
                PV_RankListHard.Add(PV_Work);
            }
            return;
        }
#if UNITY_ANDROID || UNITY_IOS
        //オンラインサービスを利用できるメソッドはユーザーが認証されいないうちに呼び出すとエラーになるので
        //呼び出しの前にGoogle Play Gamesサービスを初期化して認証を済ませます
        //1 : Google Play Gamesサービスの初期化
        PlayGamesPlatform.Activate();
        Debug.Log("CALLEVEL2 : PlayGamesPlatform.Activate() 実行終了");

        //2 : Google Play Gamesサービスにログイン
        Social.localUser.Authenticate((bool success, string error) =>
        {
            if (success)
            {
                //認証成功！

                //これ以降 Social.localUser.id での認証ユーザーの識別が可能になります。
                PV_isAuthOK = true;
                GetLeaderboardRankingAndroid(GAME_MODE.EASY, true);
            }
            else
            {
                //認証失敗・・・
            }
        });
#endif
    }

    /// <summary>
    /// LeaderBoardの表示
    /// </summary>
    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// 各モードのLeaderboardIDを返す
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    string GetLeaderBoardID(GAME_MODE mode) {
        string PV_ID = DEF_LeaderboardID;
        switch (mode)
        {
            case GAME_MODE.NORMAL:  //通常
                PV_ID = DEF_LeaderboardID;
                break;
            case GAME_MODE.EASY:    //イージー
                PV_ID = DEF_Leaderboard_EasyID;
                break;
            case GAME_MODE.HARD:    //ハード
                PV_ID = DEF_Leaderboard_HardID;
                break;
            default:
                break;
        }
        return PV_ID;
    }

    /// <summary>
    /// ランキングリストを返す
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    List<RankList> GetRankList(GAME_MODE mode)
    {
        List<RankList> PV_List = null;
        switch (mode)
        {
            case GAME_MODE.NORMAL:  //通常
                PV_List = PV_RankListNormal;
                break;
            case GAME_MODE.EASY:    //イージー
                PV_List = PV_RankListEasy;
                break;
            case GAME_MODE.HARD:    //ハード
                PV_List = PV_RankListHard;
                break;
            default:
                break;
        }
        return PV_List;
    }

    /// <summary>
    /// ランキングオブジェクトを返す
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    ILeaderboard GetLeaderBoardObject(GAME_MODE mode)
    {
        ILeaderboard PV_Board = null;
        switch (mode)
        {
            case GAME_MODE.NORMAL:  //通常
                PV_Board = PV_BoardNormal;
                break;
            case GAME_MODE.EASY:    //イージー
                PV_Board = PV_BoardEasy;
                break;
            case GAME_MODE.HARD:    //ハード
                PV_Board = PV_BoardHard;
                break;
            default:
                break;
        }
        return PV_Board;
    }

    /// <summary>
    /// GameCenter用ランキングの読み込み
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadRankingInfoIOS()
    {
        PV_isLoading = true;
        PV_GetRankDone = false;
        try
        {
            //スコアを取得する
            GetLeaderboardRanking(GAME_MODE.EASY, true);
        }
        catch (Exception ex)
        {
            Debug.LogError("×××EASY自分のランク取得にてエラー発生×××" + " : " + ex.Message);
            PV_GetRankDone = true;
        }
        while (true)
        {
            yield return null;
            if (PV_GetRankDone == true)
            {
                break;
            }
        }
        PV_GetRankDone = false;

        try
        {
            //スコアを取得する
            GetLeaderboardRanking(GAME_MODE.NORMAL, true);
        }
        catch (Exception ex)
        {
            Debug.LogError("×××NORMAL自分のランク取得にてエラー発生×××" + " : " + ex.Message);
            PV_GetRankDone = true;
        }
        while (true)
        {
            yield return null;
            if (PV_GetRankDone == true)
            {
                break;
            }
        }
        PV_GetRankDone = false;
        try
        {
            //スコアを取得する
            GetLeaderboardRanking(GAME_MODE.HARD, true);
        }
        catch (Exception ex)
        {
            Debug.LogError("×××HARD自分のランク取得にてエラー発生××× : " + ex.Message);
            PV_GetRankDone = true;
        }
        while (true)
        {
            yield return null;
            if (PV_GetRankDone == true)
            {
                break;
            }
        }
        PV_LastRank = 1;
        PV_FindLast = false;
        while (true)
        {
            PV_GetRankDone = false;
            try
            {
                //スコアを取得する
                LoadLeaderboardIOS(PV_LastRank, GAME_MODE.EASY);
            }
            catch (Exception ex)
            {
                Debug.LogError("×××EASYリーダボード全体取得にてエラー発生××× : " + ex.Message);
                PV_GetRankDone = true;
                PV_FindLast = true;
                break;
            }
            while (true)
            {
                yield return null;
                if (PV_GetRankDone == true)
                {
                    break;
                }
            }
            if(PV_FindLast == true)
            {
                break;
            }
        };
        PV_LastRank = 1;
        PV_FindLast = false;
        while (true)
        {
            PV_GetRankDone = false;
            try
            {
                //スコアを取得する
                LoadLeaderboardIOS(PV_LastRank, GAME_MODE.NORMAL);
            }
            catch (Exception ex)
            {
                Debug.LogError("×××NORMALリーダボード全体取得にてエラー発生××× : " + ex.Message);
                PV_GetRankDone = true;
                PV_FindLast = true;
                break;
            }
            while (true)
            {
                yield return null;
                if (PV_GetRankDone == true)
                {
                    break;
                }
            }
            if(PV_FindLast == true)
            {
                break;
            }
        };
        PV_LastRank = 1;
        PV_FindLast = false;
        while (true)
        {
            PV_GetRankDone = false;
            try
            {
                //スコアを取得する
                LoadLeaderboardIOS(PV_LastRank, GAME_MODE.HARD);
            }
            catch (Exception ex)
            {
                Debug.LogError("×××HARDリーダボード全体取得にてエラー発生××× : " + ex.Message);
                PV_GetRankDone = true;
                PV_FindLast = true;
                break;
            }
            while (true)
            {
                yield return null;
                if (PV_GetRankDone == true)
                {
                    break;
                }
            }
            if(PV_FindLast == true)
            {
                break;
            }
        };
        PV_isLoading = false;
    }

    /// <summary>
    /// Android用ランキングの読み込み
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadRankingInfoAndroid()
    {
        PV_isLoading = true;
        PV_GetRankDone = false;

        //EASY
        GetLeaderboardRanking(GAME_MODE.EASY, true);

        while (true)
        {
            yield return null;
            if (PV_GetRankDone == true)
            {
                break;
            }
        }
        PV_GetRankDone = false;

        //NORMAL
        GetLeaderboardRanking(GAME_MODE.NORMAL, true);

        while (true)
        {
            yield return null;
            if (PV_GetRankDone == true)
            {
                break;
            }
        }
        PV_GetRankDone = false;

        //HARD
        GetLeaderboardRanking(GAME_MODE.HARD, true);

        while (true)
        {
            yield return null;
            if (PV_GetRankDone == true)
            {
                break;
            }
        }
        PV_isLoading = false;
    }

    /// <summary>
    /// 自分のランク取得
    /// </summary>
    /// <param name="mode">モード</param>
    /// <param name="chain_flag">一度全員リスト読み込み後に取得する?</param>
    void GetLeaderboardRanking(GAME_MODE mode, bool chain_flag)
    {
        if (string.Empty.Equals(DEF_LeaderboardID))
        {
            PV_GetRankDone = true;
            return;
        }
        string[] Users = {Social.localUser.id};
        ILeaderboard leaderboard = GetLeaderBoardObject(mode);
        leaderboard.range = new Range();
        leaderboard.SetUserFilter(Users);
        leaderboard.LoadScores(result =>
            {
                if (leaderboard.scores.Length > 0)
                {
                    foreach (var score in leaderboard.scores ) {
                        if (score.userID == Social.localUser.id)
                        {
                            GI_Prefs.SetPrefsRank(score.rank, mode);
                            if (GI_Prefs.CheckHighScore((int)score.value, mode) == true)
                            {
                                GI_Prefs.SetHighScore((int)score.value, mode);
                            }
                            GI_GameMan.UpdateRanking();
                        }
                    }
                }else {
                }
                PV_GetRankDone = true;
            });
    }


    /// <summary>
    /// iOS用Leaderboardランキング情報取得処理
    /// </summary>
    void LoadLeaderboardIOS(int start_rank, GAME_MODE mode)
    {
        List<RankList> ranklist = GetRankList(mode);
        if(string.Empty.Equals(DEF_LeaderboardID))
        {
            PV_GetRankDone = true;
            return;
        }
        string[] Users = new string[0];
        //開始ランクから DEF_RANK_COUNT 件のランキング情報を取得
        ILeaderboard leaderboard = GetLeaderBoardObject(mode);
        leaderboard.SetUserFilter(Users);
        leaderboard.range = new Range(start_rank, DEF_RANK_COUNT);
        leaderboard.LoadScores(result =>
            {
                if (leaderboard.scores.Length > 0)
                {
                    if(start_rank == 1) {
                        ranklist.Clear();
                    }
                    receivedTime = System.DateTime.Now;
                    int cnt = 1;
                    foreach (var score in leaderboard.scores ) {
                        cnt++;
                        RankList Work = new RankList();
                        Work.userID = score.userID;
                        Work.rank = score.rank;
                        Work.score = (int)score.value;
                        ranklist.Add(Work);
                    }
                    PV_GetRankDone = true;
                    if((leaderboard.scores.Length >= DEF_RANK_COUNT) && ((start_rank + leaderboard.scores.Length) < DEF_RANK_MAX)) {
                        PV_LastRank = start_rank + DEF_RANK_COUNT;
                    }else {
                        PV_FindLast = true;
                    }
                }else {
                    PV_GetRankDone = true;
                    PV_FindLast = true;
                }
            });
    }
    
    /// <summary>
    /// 自分のランク取得
    /// </summary>
    /// <param name="mode">モード</param>
    /// <param name="chain_flag">一度全員リスト読み込み後に取得する?</param>
    public void GetLeaderboardRankingAndroid(GAME_MODE mode, bool chain_flag)
    {
        string rank = "-";
        string PV_ID = GetLeaderBoardID(mode);
        List<RankList> ranklist = GetRankList(mode);
        if(string.Empty.Equals(PV_ID))
        {
            PV_GetRankDone = true;
            return;
        }
        Social.LoadScores(PV_ID, scores =>
            {
                if (scores.Length > 0)
                {
                    ranklist.Clear();
                    foreach (var score in scores ) {
                        if (score.userID == Social.localUser.id)
                        {
                            RankList Work = new RankList();
                            Work.userID = score.userID;
                            Work.rank = score.rank;
                            Work.score = (int)score.value;
                            ranklist.Add(Work);
                            rank = score.rank.ToString();
                            GI_Prefs.SetPrefsRank(score.rank, mode);
                            if (GI_Prefs.CheckHighScore((int)score.value, mode) == true)
                            {
                                GI_Prefs.SetHighScore((int)score.value, mode);
                            }
                            GI_GameMan.UpdateRanking();
                        }
                    }
                    PV_GetRankDone = true;
                }else {
                    PV_GetRankDone = true;
                }
            });
    }

    /// <summary>
    /// クリア時：スコアをランキングへ登録
    /// </summary>
    /// <param name="score"></param>
    public bool ReportScore(long score)
    {
        if(string.Empty.Equals(DEF_LeaderboardID))
        {
            return true;
        }
        string leaderboardID = GetLeaderBoardID(GI_Prefs.GL_GameMode);
        reportedScore = false;
        Debug.Log("CALLEVEL2 : スコア " + score + " を次の Leaderboard に報告します。" + leaderboardID);
        Social.ReportScore(score, leaderboardID, success =>
            {
                Debug.Log(success ? "CALLEVEL2 : スコア報告は成功しました" : "スコア報告は失敗しました");
                reportedScore = success;
            });
        return reportedScore;
    }

    /// <summary>
    /// １つ上のランクをスコアで遡って取得して設定
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    public bool UpdateRank(GAME_MODE mode)
    {
        if(string.Empty.Equals(DEF_LeaderboardID))
        {
            return true;
        }
        if(PV_isAuthOK == false)
        {
            return false;
        }
        if(PV_isLoading == true)
        {
            return false;
        }
        GetLeaderboardRankingAndroid(mode, false);
        return true;
    }

    /// <summary>
    /// ランクの取得
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    public string GetRank(GAME_MODE mode, int currentScore)
    {
        //スコアが０以下の場合はとりあえず圏外扱い
        if(currentScore <= 0)
        {
            return "-";
        }
        if(PV_isAuthOK == false)
        {
            return "-";
        }
        if(PV_isLoading == true)
        {
            return "-";
        }
        var Work = GetRankList(mode);
        if(Work.Count == 0)
        {
            return "-";
        }
        if(Work.Count > 0)
        {
            int PV_Rank = 0;
            switch (mode)
            {
                case GAME_MODE.EASY:
                    PV_Rank = GI_Prefs.GL_EasyRanking;
                    break;
                case GAME_MODE.NORMAL:
                    PV_Rank = GI_Prefs.GL_Ranking;
                    break;
                case GAME_MODE.HARD:
                    PV_Rank = GI_Prefs.GL_HardRanking;
                    break;
                default:
                    break;
            }
            if(PV_Rank > 0)
            {
                return PV_Rank.ToString();
            }
        }
        return "-";
    }

    public void ResetBeforeGetRank()
    {
        PV_BeforeRank = -1;
    }
}
