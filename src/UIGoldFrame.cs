/*
 * Fills one shop slot from a shop entry, showing its sprite, coin reward and store price. When a
 * purchase completes it credits that entry's coins, saves, and refreshes the lobby gold counter.
 * OnEnter must run first so that ShopData is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGoldFrame : MonoBehaviour
{
    private GameDataEditor.GDEShopData ShopData;

    public Image ImageSprite;
    public Text TextRewardCoin;
    public Text TextPrice;

    public void OnEnter(GameDataEditor.GDEShopData shopData)
    {
        ShopData = shopData;
        ImageSprite.sprite = UIManager.Instance.SpriteAtlas.GetSprite(shopData.spriteName);
        TextRewardCoin.text = shopData.rewardCoin.ToString();

        // When the store has no localized price for the product, the price text keeps its scene
        // value.
        if (!string.IsNullOrEmpty(IAPManager.Instance.purchaser.GetProductsLocalizedPriceName(shopData.productName)))
        {
            TextPrice.text = IAPManager.Instance.purchaser.GetProductsLocalizedPriceName(shopData.productName);
        }
    }

    public void OnPurchaseComplete()
    {
        GameManager.UserData.coin += ShopData.rewardCoin;
        GameManager.GameData.SaveData();
        UIManager.Instance.Lobby.OnRenewalGold();
    }
}
