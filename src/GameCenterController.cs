using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public abstract class GameCenter_Abstract
{
    public abstract void Initialize();
    public abstract void LogOut();
    public abstract void SaveToCloud(string fileName);
    public abstract void LoadFromCloud(string fileName);


    public void LogIn(System.Action<bool> successCallback = null)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (successCallback != null)
            {
                successCallback(success);
            }
        });
    }


    public void Open_Leaderboard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            LogIn((b) =>
            {
                if (b)
                {
                    Social.ShowLeaderboardUI();
                }
            });

        }

    }

    public bool IsLogin()
    {
        return Social.localUser.authenticated;
    }

    public void Open_Achievement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            LogIn((b) =>
            {
                if (b)
                {
                    Social.ShowAchievementsUI();
                }
            });
        }
    }
    public void Post_BestScore(int score)
    {
        if (Social.localUser.authenticated)
        {
            LoadBestScore((int v) =>
            {
                if (score > v)
                {
                    ReportScore(score);
                }
            });
        }
    }

    private void ReportScore(int score, System.Action successCallback = null)
    {
        Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
        {
            if (success && successCallback != null)
            {
                successCallback();
            }
        });
    }
    public void LoadBestScore(System.Action<int> successCallback = null)
    {
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = "LEADERBOARD_ID_PLACEHOLDER";
        lb.LoadScores(b =>
        {
            if (b && successCallback != null)
            {
                successCallback((int)lb.localUserScore.value);
            }
        });
    }
    public void LogIn_and_LoadBestScore(System.Action<int> successCallback)
    {

        if (Social.localUser.authenticated)
        {
            LoadBestScore(successCallback);
        }
        else
        {
            LogIn((b) =>
            {
                if (b)
                {
                    LoadBestScore(successCallback);
                }
            });
        }
    }

    public void UnlockAchievement(string id, System.Action successCallback = null)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(id, 100.0, (bool success) =>
            {
                if (success && successCallback != null)
                {
                    successCallback();
                }
            });
        }
    }
}

#if UNITY_ANDROID || !UNITY_IOS
public class GameCenter_Android : GameCenter_Abstract
{
    public override void Initialize()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();

    }
    public override void LogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public override void SaveToCloud(string filename)
    {
        if (Social.localUser.authenticated)
        {
            OpenSavedGame(filename, true);
        }
        else
        {
            LogIn((b) =>
            {
                if (b)
                {
                    OpenSavedGame(filename, true);
                }
            });
        }
    }

    void OpenSavedGame(string filename, bool bSave)
    {
        Debug.Log("OpenSavedGame");
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (bSave == true)
        {
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToSave);
        }
        else
        {
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToRead);
        }
    }

    void OnSavedGameOpenedToSave(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        Debug.Log("OnSavedGameOpenedToSave : " + status);
        if (status == SavedGameRequestStatus.Success)
        {
            byte[] data = System.Text.UTF8Encoding.UTF8.GetBytes(GameCenter.Instance.GetSaveData());

            SaveGame(game, data, System.DateTime.Now.TimeOfDay);
        }
        else
        {
            // A failed open turns the cloud buttons back on, as a finished save does.
            GameCenter.Instance.OnSaveEnd();
        }
    }

    void SaveGame(ISavedGameMetadata game, byte[] savedData, System.TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + DateTime.Now);
        
        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }
    void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log(game.Filename + " " + game.Description);
            GameCenter.Instance.OnSaveEnd();
        }
        else
        {
            Debug.Log("OnSavedGameWritten : " + status);
            GameCenter.Instance.OnSaveEnd();
        }
    }

    public override void LoadFromCloud(string filename)
    {
        if (Social.localUser.authenticated)
        {
            OpenSavedGame(filename, false);
        }
        else
        {
            LogIn((b) =>
            {
                if (b)
                {
                    OpenSavedGame(filename, false);
                }
            });
        }

    }

    void OnSavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log(game.Filename + " " + game.Description);
            LoadGameData(game);
        }
        else
        {
            Debug.Log("OnSavedGameOpenedToRead : " + status);
            GameCenter.Instance.OnLoadEnd();
        }
    }


    void LoadGameData(ISavedGameMetadata game)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }

    void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle processing the byte array data
            string loaded_str = System.Text.Encoding.UTF8.GetString(data);
            Debug.Log(loaded_str);
            GameCenter.Instance.SetLoadData(loaded_str);
            GameCenter.Instance.OnLoadEnd();
        }
        else
        {
            // Local data is kept; the cloud buttons come back on.
            Debug.Log("OnSavedGameDataRead : " + status);
            GameCenter.Instance.OnLoadEnd();
        }
    }
}
#endif

public class GameCenter_IOS : GameCenter_Abstract
{
    public override void Initialize()
    {

    }
    public override void LogOut()
    {
    }


    public override void SaveToCloud(string filename)
    {
    }

    public override void LoadFromCloud(string filename)
    {
    }
    public void OnCallbackSave(bool success, string errorString)
    {
        if (success)
        {
            GameCenter.Instance.OnSaveEnd();
        }
        else
        {
            Debug.Log(errorString);
            GameCenter.Instance.OnSaveEnd();
        }
    }

    public void OnCallbackLoad(string gameData, string errorString)
    {
        if (!string.IsNullOrEmpty(gameData))
        {
            GameCenter.Instance.SetLoadData(gameData);
            GameCenter.Instance.OnLoadEnd();
        }
        else
        {
            Debug.Log(errorString);
            GameCenter.Instance.OnLoadEnd();
        }
    }
}

public static class GameCenterController
{
    private static GameCenter_Abstract _gamecenter;
    public static void Initialize()
    {
#if UNITY_IOS
        _gamecenter = new GameCenter_IOS();
#else
        _gamecenter = new GameCenter_Android();
#endif
        _gamecenter.Initialize();
    }
    public static void LogIn(System.Action<bool> successCallback = null)
    {
        _gamecenter.LogIn(successCallback);
    }

    public static void LogOut()
    {
        _gamecenter.LogOut();
    }


    public static bool IsLogin()
    {
        return _gamecenter.IsLogin();
    }

    public static void Open_Leaderboard()
    {
        _gamecenter.Open_Leaderboard();
    }

    public static void Open_Achievement()
    {
        _gamecenter.Open_Achievement();
    }

    public static void Post_BestScore(int score)
    {
        _gamecenter.Post_BestScore(score);
    }

    public static void LoadBestScore(System.Action<int> successCallback = null)
    {
        _gamecenter.LoadBestScore(successCallback);
    }
    public static void LogIn_and_LoadBestScore(System.Action<int> successCallback = null)
    {
        _gamecenter.LogIn_and_LoadBestScore(successCallback);
    }

    public static void UnlockAchievement(string id, System.Action successCallback = null)
    {
        _gamecenter.UnlockAchievement(id, successCallback);
    }

    public static void SaveToCloud(string fileName)
    {
        _gamecenter.SaveToCloud(fileName);
    }

    public static void LoadFromCloud(string fileName)
    {
        _gamecenter.LoadFromCloud(fileName);
    }
}
