/*
 * Shows the end-of-round results and pays them out on close. Kills are worth 10 coins each and
 * score converts one to one, so 3 kills and 250 score give 30 + 250 = 280. The coin text shows the
 * balance before payout; closing adds the reward, saves, and returns to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnd : MonoBehaviour
{
    public Text TextCoin;
    public Text TextKill;
    public Text TextScroe;
    public Text TextKillCoin;
    public Text TextScroeCoin;
    public Text TextTotalCoin;

    public void OnEnter()
    {
        TextCoin.text = GameManager.UserData.coin.ToString();
        TextKill.text = GameManager.UserData.lastKill.ToString();
        TextScroe.text = GameManager.UserData.lastScore.ToString();
        TextKillCoin.text = (GameManager.UserData.lastKill * 10).ToString();
        TextScroeCoin.text = GameManager.UserData.lastScore.ToString();
        // Uses the same formula that OnCloseClick credits, so the shown total matches the payout.
        TextTotalCoin.text = string.Format("Total {0}", (GameManager.UserData.lastKill * 10) + GameManager.UserData.lastScore);
    }

    public void OnDoubleCoinAdsClick()
    {
        AdsManager.Instance.ShowRewardVideoAds(GameManager.Instance.OnCallbackRewardedDoubleCoin, 0);
    }

    public void OnCloseClick()
    {
        GameManager.UserData.coin += (GameManager.UserData.lastKill * 10) + GameManager.UserData.lastScore;
        GameManager.GameData.SaveData();
        GameManager.Instance.OnLobby();
    }
}
