// Stand-in for the Google Play Games plugin: the Social platform. No sign-in service is reached; it
// keeps each achievement's state and each leaderboard's best score, and writes a line only when one
// changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly SortedDictionary<string, Achievement> achievements = new SortedDictionary<string, Achievement>(StringComparer.Ordinal);
        readonly SortedDictionary<string, long> bestScores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        static PlayGamesPlatform()
        {
            Engine.Resetting += () =>
            {
                if (Social.Active == instance)
                {
                    Social.Active = null;
                }
                instance = null;
            };
        }

        PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        /// <summary>
        /// Instance makes the platform on first use, and the configuration holds nothing here.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        /// <summary>
        /// Makes Play Games the platform behind UnityEngine.Social.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Progress of 100 unlocks the achievement; a lower value changes nothing here.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement achievement = Get(achievementID);
            if (progress >= 100.0 && !achievement.unlocked)
            {
                achievement.unlocked = true;
                Debug.Log("Play Games: achievement " + achievementID + " " + achievement);
            }
            callback?.Invoke(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Achievement achievement = Get(achievementID);
            if (steps > 0)
            {
                achievement.steps += steps;
                Debug.Log("Play Games: achievement " + achievementID + " " + achievement);
            }
            callback?.Invoke(true);
        }

        /// <summary>
        /// Keeps the best score of each leaderboard; a score that does not beat it writes nothing.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                bestScores[board] = score;
                Debug.Log("Play Games: leaderboard " + board + " best score " + score);
            }
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            List<string> shown = new List<string>();
            foreach (KeyValuePair<string, Achievement> pair in achievements)
            {
                if (pair.Value.unlocked || pair.Value.steps > 0)
                {
                    shown.Add(pair.Key + " " + pair.Value);
                }
            }
            Debug.Log("Play Games achievements: " + (shown.Count > 0 ? string.Join(", ", shown) : "none"));
        }

        public void ShowLeaderboardUI()
        {
            List<string> shown = new List<string>();
            foreach (KeyValuePair<string, long> pair in bestScores)
            {
                shown.Add(pair.Key + " " + pair.Value);
            }
            Debug.Log("Play Games leaderboards: " + (shown.Count > 0 ? string.Join(", ", shown) : "none"));
        }

        Achievement Get(string achievementID)
        {
            Achievement achievement;
            if (!achievements.TryGetValue(achievementID, out achievement))
            {
                achievement = new Achievement();
                achievements[achievementID] = achievement;
            }
            return achievement;
        }

        class Achievement
        {
            public bool unlocked;
            public int steps;

            public override string ToString()
            {
                return unlocked ? "unlocked" : steps + (steps == 1 ? " step" : " steps");
            }
        }

        /// <summary>
        /// Signing in always succeeds; only the first sign-in writes a line.
        /// </summary>
        class PlayGamesLocalUser : ILocalUser
        {
            bool signedIn;

            public void Authenticate(Action<bool> callback)
            {
                if (!signedIn)
                {
                    signedIn = true;
                    Debug.Log("Play Games: signed in");
                }
                callback?.Invoke(true);
            }
        }
    }
}
