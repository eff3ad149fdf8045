// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), a sign-in service.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The signed-in player.</summary>
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    /// <summary>A social platform: its player and its screens.</summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ShowAchievementsUI();

        void ShowLeaderboardUI();
    }

    /// <summary>
    /// The local platform: signs its player in at once and records each screen it is asked to show.
    /// </summary>
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();

        /// <summary>Test-readable: the screens shown, "Achievements" or "Leaderboard", in order.</summary>
        public readonly List<string> ShownScreens = new List<string>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ShowAchievementsUI()
        {
            ShownScreens.Add("Achievements");
            Debug.Log("Social: show achievements");
        }

        public void ShowLeaderboardUI()
        {
            ShownScreens.Add("Leaderboard");
            Debug.Log("Social: show leaderboard");
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social: local user signed in");
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The active social platform (Local unless set).
    /// </summary>
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                {
                    active = new Local();
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
