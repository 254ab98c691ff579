// Stand-in for Unity's social API and the Google Play Games plug-in, a sign-in service: sign-in
// succeeds; scores, achievements and saved games are kept in memory for the run. Every request is
// answered on a later frame, as the service does. The leaderboard and achievements "UI" print.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Only named by a using directive of the game's GameCenterController.cs; the iOS platform is not used here.
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active stays null until PlayGamesPlatform.Activate sets it, so any Social call made
        /// before that throws here; in Unity, Social.Active starts as the platform's own default.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static ILeaderboard CreateLeaderboard() => Active.CreateLeaderboard();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public struct PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            private bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, AuthenticationError }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            private string description;
            public Builder WithUpdatedDescription(string value) { description = value; return this; }
            /// <summary>
            /// The played time is dropped here, while the plug-in stores it with the saved game's
            /// metadata.
            /// </summary>
            public Builder WithUpdatedPlayedTime(TimeSpan value) => this;
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = description };
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser, ISavedGameClient
    {
        private class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public string Description { get; set; }
            public byte[] Data = new byte[0];
        }

        private class Score : IScore { public long value { get; set; } }

        private class Leaderboard : ILeaderboard
        {
            public PlayGamesPlatform platform;
            public string id { get; set; }
            public IScore localUserScore { get; private set; }
            public void LoadScores(Action<bool> callback) => platform.Answer(() =>
            {
                // Nothing is fetched: localUserScore is the last score posted to that id in this
                // run, or 0 if none, unlike the plug-in, which loads it from the service.
                platform.scores.TryGetValue(id ?? "", out long v);
                localUserScore = new Score { value = v };
                callback(true);
            });
        }

        private readonly PlayGamesClientConfiguration config;
        private bool signedIn;
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        private readonly Dictionary<string, Metadata> games = new Dictionary<string, Metadata>();

        private PlayGamesPlatform(PlayGamesClientConfiguration config) { this.config = config; }

        public static PlayGamesPlatform Instance { get; private set; }
        /// <summary>
        /// Setting this changes nothing in this stub; in the plug-in it turns on its debug logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform(configuration);
        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) InitializeInstance(new PlayGamesClientConfiguration());
            Social.Active = Instance;
            return Instance;
        }

        private void Answer(Action action) => Engine.Later(action);

        // sign-in
        public ILocalUser localUser => this;
        public bool authenticated => signedIn;
        public void Authenticate(Action<bool> callback) => Answer(() =>
        {
            signedIn = true;
            Console.WriteLine("[play games] signed in");
            callback?.Invoke(true);
        });
        public void SignOut()
        {
            signedIn = false;
            Console.WriteLine("[play games] signed out");
        }

        // scores and achievements
        public void ReportScore(long score, string board, Action<bool> callback) => Answer(() =>
        {
            // Each report overwrites the kept score, even with a lower one, while a Play Games
            // leaderboard keeps the player's best score.
            if (signedIn) { scores[board] = score; Console.WriteLine("[play games] score " + score + " posted to " + board); }
            callback?.Invoke(signedIn);
        });
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Answer(() =>
        {
            if (signedIn) { achievements[achievementID] = progress; Console.WriteLine("[play games] achievement " + achievementID + " at " + progress + "%"); }
            callback?.Invoke(signedIn);
        });
        public ILeaderboard CreateLeaderboard() => new Leaderboard { platform = this };
        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[leaderboard]" + (scores.Count == 0 ? " no scores yet" : ""));
            foreach (var s in scores) Console.WriteLine("  " + s.Key + ": you " + s.Value);
        }
        public void ShowAchievementsUI()
        {
            Console.WriteLine("[achievements]" + (achievements.Count == 0 ? " none unlocked yet" : ""));
            foreach (var a in achievements) Console.WriteLine("  " + a.Key + ": " + a.Value + "%");
        }

        // saved games
        public ISavedGameClient SavedGame => config.EnableSavedGames ? this : null;

        private bool Ready(Action fail)
        {
            if (signedIn) return true;
            Answer(fail);
            return false;
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!Ready(() => callback(SavedGameRequestStatus.AuthenticationError, null))) return;
            Answer(() =>
            {
                if (!games.TryGetValue(filename, out var game)) games[filename] = game = new Metadata { Filename = filename, Description = "" };
                callback(SavedGameRequestStatus.Success, game);
            });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!Ready(() => callback(SavedGameRequestStatus.AuthenticationError, null))) return;
            Answer(() =>
            {
                var game = games[metadata.Filename];
                game.Data = updatedBinaryData.ToArray();
                if (updateForMetadata.UpdatedDescription != null) game.Description = updateForMetadata.UpdatedDescription;
                Console.WriteLine("[play games] saved game '" + game.Filename + "' written, " + game.Data.Length + " bytes");
                callback(SavedGameRequestStatus.Success, game);
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!Ready(() => completedCallback(SavedGameRequestStatus.AuthenticationError, null))) return;
            Answer(() => completedCallback(SavedGameRequestStatus.Success, games[metadata.Filename].Data.ToArray()));
        }
    }
}
