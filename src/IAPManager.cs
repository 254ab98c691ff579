/*
 * Connects purchase results to player data: startup is handed to the purchaser, the non-consumable
 * turns ads off and hides the banner, and each consumable adds its shop entry's coin reward, saves
 * and refreshes the lobby gold.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DG.Tweening;
using GameDataEditor;

public class IAPManager : SingletonMono<IAPManager> 
{
    public Purchaser purchaser;

    void Start()
    {
        purchaser.OnStart();
    }        

    public void OnPassNonConsumable1()
    {
        GameManager.UserData.isAds = false;
        GameManager.GameData.SaveData();
        AdsManager.Instance.AdmobAds.HideBannerAd();
    }

    public void OnPassConsumable1()
    {
        OnReward("shop1");
    }
    public void OnPassConsumable2()
    {
        OnReward("shop2");
    }
    public void OnPassConsumable3()
    {
        OnReward("shop3");
    }

    /// <summary>
    /// Reads the reward from the game data entry keyed by the given name.
    /// </summary>
    void OnReward(string shopDataKeyName)
    {
        GDEShopData shopData = new GDEShopData(shopDataKeyName);
        GameManager.UserData.coin += shopData.rewardCoin;
        GameManager.GameData.SaveData();

        UIManager.Instance.Lobby.OnRenewalGold();
    }
}
