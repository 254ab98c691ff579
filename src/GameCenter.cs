/*
 * Connects the game to Game Center through GameCenterController for sign-in, the leaderboard,
 * best-score posting and cloud save. Each action that needs a signed-in player logs in first when
 * needed. A successful login sets UserData.isGameCenterLogin and saves it, so OnStart signs in
 * automatically on later launches. Cloud save and load both use the key "GameData". OnSaveEnd and
 * OnLoadEnd re-enable the lobby's cloud button, and they are called directly here when login
 * fails.
 */
using DG.Tweening;
using UnityEngine;

public class GameCenter : SingletonMono<GameCenter>
{
    public void OnStart()
    {
        Debug.Log("GameCenter");
        GameCenterController.Initialize();

        if(GameManager.UserData.isGameCenterLogin == true)
        {
            // The null callback means this silent login ignores its result.
            GameCenterController.LogIn(null);
        }
    }

    public void OnShowLoaderBoardUI()
    {
        if (GameCenterController.IsLogin() == false)
        {
            // If login is refused, the leaderboard simply does not open and nothing is recorded.
            GameCenterController.LogIn(isLogin =>
            {
                if(isLogin == true)
                {
                    GameManager.UserData.isGameCenterLogin = true;
                    GameManager.GameData.SaveData();

                    GameCenterController.Open_Leaderboard();
                }
            });
        }
        else
        {
            GameCenterController.Open_Leaderboard();
        }
    }

    public void OnPostBestScore()
    {
        // Scores are posted only while signed in; otherwise the call is dropped without a retry or
        // a login prompt.
        if (GameCenterController.IsLogin() == true)
        {
            GameCenterController.Post_BestScore(GameManager.UserData.bestScore);
        }
    }

    public void SaveToCloud()
    {
        if (GameCenterController.IsLogin() == false)
        {
            GameCenterController.LogIn(isLogin =>
            {
                if (isLogin == true)
                {
                    GameManager.UserData.isGameCenterLogin = true;
                    GameManager.GameData.SaveData();

                    GameCenterController.SaveToCloud("GameData");
                }
                else
                {
                    // Re-enables the cloud button even though nothing was saved, so the player can
                    // try again.
                    OnSaveEnd();
                }
            });
        }
        else
        {
            GameCenterController.SaveToCloud("GameData");
        }
    }

    public void LoadFromCloud()
    {
        if (GameCenterController.IsLogin() == false)
        {
            GameCenterController.LogIn(isLogin =>
            {
                if (isLogin == true)
                {
                    GameManager.UserData.isGameCenterLogin = true;
                    GameManager.GameData.SaveData();

                    GameCenterController.LoadFromCloud("GameData");
                }
                else
                {
                    // Same as the save path: a refused login re-enables the button and loads
                    // nothing.
                    OnLoadEnd();
                }
            });
        }
        else
        {
            GameCenterController.LoadFromCloud("GameData");
        }
    }

    public string GetSaveData()
    {
        // Returns an empty string rather than null when serialization yields nothing.
        var context = GameManager.GameData.SaveToCloudJson();
        if(string.IsNullOrEmpty(context) == true)
        {
            Debug.Log("Not Serialize // ");
            return string.Empty;
        }

        return context;
    }

    public void SetLoadData(string context)
    {
        // Empty data is ignored, which leaves the current game data untouched.
        if (string.IsNullOrEmpty(context) == true)
        {
            Debug.Log("Not Serialize // ");
            return;
        }

        GameManager.GameData.LoadFromCloud(context);
    }

    public void OnSaveEnd()
    {
        UIManager.Instance.Lobby.OptionPage.SetCloudButtonEnable(true);
    }

    public void OnLoadEnd()
    {
        UIManager.Instance.Lobby.OnRenewalGold();
        UIManager.Instance.Lobby.OptionPage.SetCloudButtonEnable(true);
    }
}
