// Stand-in for UnityEngine.Social (the engine's social front): every call goes to Social.Active, which is the
// in-memory Local platform until another platform (Play Games) is made active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                    active = new Local();
                return active;
            }
            set
            {
                active = value;
            }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Active.LoadUsers(userIDs, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        internal static void ResetState()
        {
            active = null;
        }
    }
}
