// Stand-in for UnityEngine.SocialPlatforms (the engine's social platform interfaces and its Local platform):
// the Local platform signs in one local user and keeps the scores reported to it in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's IUserProfile also has isFriend, state and image, which this stub leaves out.
    /// </summary>
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Unity's IScore also has leaderboardID, value, date and ReportScore; this interface has none
    /// of them. Only the Score class below carries leaderboardID, value and date.
    /// </summary>
    public interface IScore
    {
        string userID { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    /// <summary>
    /// Only four of Unity's ISocialPlatform members are here. LoadScores, LoadFriends, the
    /// achievement calls and CreateLeaderboard are absent, so scripts can reach only these through
    /// Social.Active.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ShowLeaderboardUI();
    }

    public class UserProfile : IUserProfile
    {
        public string userName { get; set; }
        public string id { get; set; }

        public UserProfile(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }
    }

    public class LocalUser : UserProfile, ILocalUser
    {
        public bool authenticated { get; set; }

        public LocalUser() : base("local", "Local User")
        {
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Social: local user " + id + " signed in");
            if (callback != null)
                callback(true);
        }
    }

    public class Score : IScore
    {
        public string leaderboardID { get; set; }
        public string userID { get; set; }
        public long value { get; set; }
        public int rank { get; set; }
        public DateTime date { get; set; }

        public string formattedValue
        {
            get { return value.ToString(); }
        }

        public Score(string leaderboardID, string userID, long value, DateTime date)
        {
            this.leaderboardID = leaderboardID;
            this.userID = userID;
            this.value = value;
            this.date = date;
        }
    }

    /// <summary>
    /// Social.Active until another platform is activated. Scores are kept as reported (all of them, with
    /// their dates); users are the local user plus any a host adds to `users`.
    /// </summary>
    public class Local : ISocialPlatform
    {
        public readonly LocalUser user = new LocalUser();
        public readonly List<Score> scores = new List<Score>();
        public readonly Dictionary<string, string> users = new Dictionary<string, string>();
        public readonly List<string> shownLeaderboards = new List<string>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = user.authenticated;
            if (success)
                scores.Add(new Score(board, user.id, score, DateTime.Now));
            Debug.Log("Social.ReportScore " + score + " to " + board + (success ? "" : ": not signed in"));
            if (callback != null)
                callback(success);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            List<IUserProfile> profiles = new List<IUserProfile>();
            foreach (string userID in userIDs)
            {
                if (userID == user.id)
                    profiles.Add(user);
                else if (users.ContainsKey(userID))
                    profiles.Add(new UserProfile(userID, users[userID]));
            }
            if (callback != null)
                callback(profiles.ToArray());
        }

        public void ShowLeaderboardUI()
        {
            RecordLeaderboardUI(null);
        }

        protected void RecordLeaderboardUI(string board)
        {
            shownLeaderboards.Add(board);
            Debug.Log("Social.ShowLeaderboardUI " + board);
        }

        /// <summary>
        /// Best score per user on the board among the scores reported since `since`, best first, ranked from 1.
        /// </summary>
        protected List<Score> Ranked(string board, DateTime since)
        {
            Dictionary<string, Score> best = new Dictionary<string, Score>();
            foreach (Score score in scores)
            {
                if (score.leaderboardID != board || score.date < since)
                    continue;
                if (!best.ContainsKey(score.userID) || best[score.userID].value < score.value)
                    best[score.userID] = score;
            }
            List<Score> ranked = new List<Score>(best.Values);
            ranked.Sort((a, b) => b.value.CompareTo(a.value));
            List<Score> result = new List<Score>();
            for (int i = 0; i < ranked.Count; i++)
            {
                Score entry = new Score(board, ranked[i].userID, ranked[i].value, ranked[i].date);
                entry.rank = i + 1;
                result.Add(entry);
            }
            return result;
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // The game's scripts only name this namespace; Game Center is an iOS service and is not rebuilt.
    public class GameCenterPlatform
    {
    }
}
