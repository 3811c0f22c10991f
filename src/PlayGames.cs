/*
 * Keeps a single Google Play Games helper alive across scenes. Start configures and activates the
 * platform, then signs the user in. The other methods pass achievement unlocks, incremental steps
 * and leaderboard scores to the Social API or PlayGamesPlatform, and open their UIs. Every result
 * callback is empty, so success or failure is never acted on.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class PlayGames : MonoBehaviour

{
    public static PlayGames instance;
    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
      
         PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // Activate makes Play Games the active Social implementation, so the Social calls below go
        // to Play Games.
        PlayGamesPlatform.Activate();

        SignIn();
    }

    void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            
            });
    }

    public void UnlockAchievement(string id)
    {
        // An unlock is reported as 100 percent progress on the achievement.
        Social.ReportProgress(id, 100.0, (bool success) =>
        {
           
                
            });
    }

    public void IncrementAchievement(string id , int stepsToIncrement)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, (bool success) =>
        {
           

        });
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public void AddScoreToLeaderboard(string leaderboardId , long score)
    {
        // Social.ReportScore takes the score first and the leaderboard id second.
        Social.ReportScore(score, leaderboardId, (bool success) =>
        {
            

        });
    }

    public void ShowLeaderboardsUI()
    {
        Social.ShowLeaderboardUI();
    }

}
