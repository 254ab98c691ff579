/*
 * Drives one skin slot: it shows the skin image and price, picks one of four buttons from
 * ownership and equip state, and handles buying with coins, unlocking through a rewarded ad, and
 * equipping. Ownership means the skin's key is in the user's skin list, while the equipped check
 * compares sprite names. After a purchase, BuyProcess records the key, redraws this frame and
 * saves. Equipping redraws the whole page, so the previously equipped frame loses its check.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

public class UISkinFrame : MonoBehaviour
{
    public enum eButtonState
    {
        Buy,
        Equip,
        Check,
        Ads,
    }

    private GDESkinData SkinData;

    public eButtonState ButtonState;

    public Image ImageSkin;

    public GameObject GoButtonBuy;
    public GameObject GoButtonEquip;
    public GameObject GoButtonCheck;
    public GameObject GoButtonAds;

    public Text TextPrice;

    /// <summary>
    /// Redraws from the stored data; before any OnEnter(data) call SkinData is null, so this logs
    /// an error and returns.
    /// </summary>
    public void OnEnter()
    {
        OnEnter(SkinData);
    }

    public void OnEnter(GDESkinData skinData)
    {
        if(skinData == default)
        {
            Debug.LogError("GDESkinData Is Null");
            return;
        }

        SkinData = skinData;

        string keyName = skinData.Key;
        bool isBuy = GameManager.UserData.skinList.Exists(x =>
        {
            return string.Equals(x, keyName);
        });

        ImageSkin.sprite = UIManager.Instance.SpriteAtlas.GetSprite(skinData.spriteName);

        TextPrice.text = skinData.price.ToString();

        // Order of checks: equipped shows Check, then owned shows Equip, then a price type of
        // "Buy" or "Ads". Any other price type leaves ButtonState unchanged.
        if (GameManager.UserData.equipSkin == skinData.spriteName)
        {
            ButtonState = eButtonState.Check;
        }
        else if (isBuy)
        {
            ButtonState = eButtonState.Equip;
        }
        else if(skinData.priceType == "Buy")
        {
            ButtonState = eButtonState.Buy;
        }
        else if(skinData.priceType == "Ads")
        {
            ButtonState = eButtonState.Ads;
        }

        OnRenewalButton();
    }

    private void OnRenewalButton()
    {
        // Exactly one button is shown, the one matching ButtonState.
        GoButtonBuy.gameObject.SetActive(ButtonState == eButtonState.Buy);
        GoButtonEquip.gameObject.SetActive(ButtonState == eButtonState.Equip);
        GoButtonCheck.gameObject.SetActive(ButtonState == eButtonState.Check);
        GoButtonAds.gameObject.SetActive(ButtonState == eButtonState.Ads);
    }

    public void OnAdsClick()
    {
        AdsManager.Instance.ShowRewardVideoAds(OnCallBackAds, 0);
    }

    void OnCallBackAds()
    {
        BuyProcess();
    }

    public void OnBuyClick()
    {
        // With 500 coins and a price of 300, 200 coins are left and the skin is granted; with too
        // few coins the gold page opens instead.
        if(GameManager.UserData.coin >= SkinData.price)
        {
            GameManager.UserData.coin -= SkinData.price;
            BuyProcess();
            UIManager.Instance.Lobby.OnRenewalGold();
        }
        else
        {
            UIManager.Instance.Lobby.OnGoldClick();
        }
    }

    public void OnEquipClick()
    {
        GameManager.UserData.equipSkin = SkinData.spriteName;
        GameManager.GameData.SaveData();
        UIManager.Instance.Lobby.SkinPage.OnEnter();
    }

    void BuyProcess()
    {
        GameManager.UserData.skinList.Add(SkinData.Key);
        // Redraws this frame so the new ownership shows Equip.
        OnEnter();
        GameManager.GameData.SaveData();
    }
}
