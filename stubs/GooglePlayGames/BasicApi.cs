// Stand-in for GooglePlayGames.BasicApi (the Play Games leaderboard request and result types).
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores
    }

    public enum LeaderboardCollection
    {
        Public
    }

    public enum LeaderboardTimeSpan
    {
        Daily,
        Weekly,
        AllTime
    }

    public class LeaderboardScoreData
    {
        public IScore PlayerScore { get; internal set; }
        public IScore[] Scores { get; internal set; }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    // The game's scripts only name this namespace; saved games are not rebuilt.
    public interface ISavedGameClient
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    // The game's scripts only name this namespace.
    public static class PlayGamesHelperObject
    {
    }
}
