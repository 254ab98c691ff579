/*
 * Runs the lobby screen: it switches among the title, skin, gold and option pages, animates the
 * coin counter, and handles the share, social, rate and Escape actions. Assigning LobbyPage slides
 * the old page out and the new page in, then calls the new page's OnEnter. OnEnter instead sets
 * the title page directly, so it appears in place with no animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UILobby : MonoBehaviour
{
    private UILobbyPage lobbyPage;

    public UILobbyTitlePage TitlePage;
    public UILobbySkinPage SkinPage;
    public UILobbyGoldPage GoldPage;
    public UILobbyOptionPage OptionPage;

    public GameObject GoRate;

    public Text TextGold;
    public int curGold;

    public UILobbyPage LobbyPage
    {
        set
        {
            // Skipped when no page is current yet.
            if(lobbyPage != default)
            {
                lobbyPage.OnHide();
            }

            lobbyPage = value;
            lobbyPage.OnShow();
            lobbyPage.OnEnter();
        }
        get
        {
            return lobbyPage;
        }
    }

    public void OnEnter()
    {
        // Writes the backing field, not the property, so no slide runs; SetPosition then snaps the
        // page to the centre.
        lobbyPage = TitlePage;
        LobbyPage.OnEnter();
        LobbyPage.SetPosition(Vector2.zero);
        OnRenewalGold();
        GoRate.gameObject.SetActive(GameManager.UserData.isRate && !GameManager.UserData.isRateClick);
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscape();
        }
    }

    public void OnEscape()
    {
        if(LobbyPage != TitlePage)
        {
            LobbyPage = TitlePage;
        }
    }

    public void OnSkinClick()
    {
        LobbyPage = SkinPage;
    }

    public void OnGoldClick()
    {
        LobbyPage = GoldPage;
    }

    public void OnOptionClick()
    {
        LobbyPage = OptionPage;
    }

    public void OnRenewalGold()
    {
        // Kills the running counter tween (its id is this transform), so repeated calls restart
        // from the current displayed value instead of stacking.
        TextGold.transform.DOKill();
        // Tweens the int curGold toward the saved balance over 0.5 s, for example 100 to 380,
        // rewriting the text on each update.
        DOTween.To(() => { return curGold; }, (a) => { curGold = a; }, GameManager.UserData.coin, 0.5f).SetId(TextGold.transform).OnUpdate(() =>
        {
            TextGold.text = curGold.ToString();
        }).OnComplete(() =>
        {
            // On completion, both the field and the text snap to the exact balance.
            curGold = GameManager.UserData.coin;
            TextGold.text = GameManager.UserData.coin.ToString();
        });
    }

    public void OnShareClick()
    {
        new NativeShare()
            .SetSubject("Tron.io")
            .SetText("https://store.example/apps/details?id=com.example.tronio")
            .SetTitle("Share")
            .Share();
    }

    public void OnFacebookClick()
    {
        Application.OpenURL("https://social.example/contact.studio/");
    }

    public void OnRateClick()
    {
        Application.OpenURL("https://store.example/apps/details?id=com.example.tronio");
        // OnEnter hides the rate prompt once this is set.
        GameManager.UserData.isRateClick = true;
        GameManager.GameData.SaveData();
    }
}
