/*
 * Title page: it shows the saved nickname and the best and last score and kill counts, starts a
 * stage, offers a rewarded ad, and saves the nickname after an edit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILobbyTitlePage : UILobbyPage
{
    public InputField InputName;

    public Text TextBestScore;
    public Text TextBestKill;

    public Text TextLastScore;
    public Text TextLastKill;

    public override void OnEnter()
    {
        // Each stat is read from user data every time the page is entered, so values from the last
        // round appear when the player returns.
        InputName.text = GameManager.UserData.NickName;
        TextBestScore.text = GameManager.UserData.bestScore.ToString();
        TextBestKill.text = GameManager.UserData.bestKill.ToString();
        TextLastScore.text = GameManager.UserData.lastScore.ToString();
        TextLastKill.text = GameManager.UserData.lastKill.ToString();
    }

    public void OnStartClick()
    {
        // Only starts the stage; any other state changes happen in GameManager.
        GameManager.Instance.OnStage();
    }

    public void OnAdsClick()
    {
        // Hands OnCallbackRewardedBigStart to the ad manager as the reward handler, with AdMob
        // masked out.
        AdsManager.Instance.ShowRewardVideoAds(GameManager.Instance.OnCallbackRewardedBigStart, (int)AdsManager.AdsType.Admob);
    }

    public void OnNickName()
    {
        // Stores the field text as typed, with no validation.
        GameManager.UserData.NickName = InputName.text;
        GameManager.GameData.SaveData();
    }
}
