// Stand-in for GooglePlayGames.PlayGamesPlatform (the Play Games sign-in and leaderboard service): no service is
// reached; it is the engine's in-memory Local platform (one local user, the reported scores) with the Play Games
// calls the game makes on top.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("PlayGamesPlatform activated");
            return Instance;
        }

        public string GetUserDisplayName()
        {
            return user.userName;
        }

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("PlayGamesPlatform.SignOut");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            RecordLeaderboardUI(leaderboardId);
        }

        /// <summary>
        /// Answers at once from the kept scores of the time span, best first, at most rowCount rows from the top.
        /// PlayerScore is the local user's entry; a user with no score there gets an unranked (rank 0) entry of 0.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            DateTime since = DateTime.MinValue;
            if (timeSpan == LeaderboardTimeSpan.Daily)
                since = DateTime.Now.AddDays(-1);
            else if (timeSpan == LeaderboardTimeSpan.Weekly)
                since = DateTime.Now.AddDays(-7);
            List<Score> ranked = Ranked(leaderboardId, since);
            LeaderboardScoreData data = new LeaderboardScoreData();
            data.PlayerScore = ranked.Find(s => s.userID == user.id);
            if (data.PlayerScore == null)
                data.PlayerScore = new Score(leaderboardId, user.id, 0, DateTime.Now);
            data.Scores = ranked.GetRange(0, Math.Min(rowCount, ranked.Count)).ToArray();
            callback(data);
        }

        internal static void ResetState()
        {
            instance = null;
        }
    }
}
