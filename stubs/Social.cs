// Stand-in for the engine's Social API (Unity, not here) and for the sign-in service
// (GooglePlayGames, not here). Every call is printed with its values; sign-in answers success.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The engine's own platform until another is activated.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        protected virtual string Name => "social";
        protected void Print(string what) => Engine.Print(Name + ": " + what);

        public ILocalUser localUser => this;

        /// <summary>
        /// Every call here answers true at once and shows nothing. The real Play Games service
        /// signs in, reports and shows its screens through the network, and can answer false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Print("sign-in ok");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Print($"score {score} to {board}");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Print($"achievement {achievementID} at {progress}%");
            callback(true);
        }

        public void ShowAchievementsUI() => Print("achievements shown");
        public void ShowLeaderboardUI() => Print("leaderboards shown");
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        protected override string Name => "play games";

        /// <summary>Makes this service the Social platform.</summary>
        public static void Activate()
        {
            UnityEngine.Social.Active = Instance;
            Instance.Print("activated");
        }

        public void ShowLeaderboardUI(string leaderboardId) => Print("leaderboard " + leaderboardId + " shown");
    }
}
