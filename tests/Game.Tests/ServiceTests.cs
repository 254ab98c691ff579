/*
 * Checks the ad rotation and rewarded-video callbacks, the reward buttons, the skin and coin
 * shops, the leaderboard, cloud saves and the Tapjoy scene hook. It reads results from printed
 * output, user data and the PlayerPrefs JSON. Shown extracts network names from "[ad] ... shown"
 * lines, so the ad tests compare the exact order of networks. Purchases only succeed for products
 * approved with UnityPurchasing.ApprovePurchase, and sign-in, leaderboards and cloud data finish
 * over later frames, so tests step time before asserting.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class ServiceTests
{
    static UILobby Lobby => UIManager.Instance.Lobby;
    static AdsManager Ads => AdsManager.Instance;

    static string[] Shown(string printed, string kind)
        => Regex.Matches(printed, @"\[ad\] (\S+( Ads)?) " + kind + " shown").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void RewardedAdsStepThroughTheNetworksSkippingTheMask()
    {
        TestGame.StartGame();
        int rewards = 0;
        string printed = TestGame.Output(() =>
        {
            // A frame after each call lets the reward callback run before the next request; the
            // four calls with the second argument 2 never reach AdMob in the expected list.
            for (int i = 0; i < 7; i++) { Ads.ShowRewardVideoAds(() => rewards++); Engine.Frame(); }
            for (int i = 0; i < 4; i++) { Ads.ShowRewardVideoAds(() => rewards++, 2); Engine.Frame(); }
        });
        Assert.Equal(new[] { "Unity Ads", "AdMob", "Unity Ads", "AppLovin", "Unity Ads", "AdMob", "AppLovin",
            "Unity Ads", "Unity Ads", "AppLovin", "Unity Ads" }, Shown(printed, "rewarded video"));
        // All 11 shows complete, so each gives one reward.
        Assert.Equal(11, rewards);

        // Six interstitial requests with no frame between them; the rotation still advances on
        // each call.
        printed = TestGame.Output(() => { for (int i = 0; i < 6; i++) Ads.ShowVideoAds(); });
        Assert.Equal(new[] { "AdMob", "Unity Ads", "AdMob", "AppLovin", "AdMob", "AdMob" }, Shown(printed, "interstitial"));
    }

    [Fact]
    public void AFailedAdMovesOnAndASkippedAdDropsTheReward()
    {
        TestGame.StartGame();
        int rewards = 0;
        Ads.UnityAds.Result = AdsManager.ResultAds.Fail;
        // A failed show passes the same request on to the next network, which completes it once.
        string printed = TestGame.Output(() => { Ads.ShowRewardVideoAds(() => rewards++); Engine.Run(0.1f); });
        Assert.Equal(new[] { "Unity Ads", "AdMob" }, Shown(printed, "rewarded video"));
        Assert.Equal(1, rewards);

        Ads.UnityAds.Result = AdsManager.ResultAds.Skipped;
        Ads.ShowRewardVideoAds(() => rewards++);
        Engine.Run(0.1f);
        Assert.Equal(1, rewards);
        // A skipped video gives nothing and clears the pending callback.
        Assert.Null(Ads.OnRewardVideoComplete);

        // Offline: every network fails once, then the reward is dropped.
        Ads.UnityAds.Result = Ads.AdmobAds.Result = Ads.AppLovinAds.Result = AdsManager.ResultAds.Fail;
        printed = TestGame.Output(() => { Ads.ShowRewardVideoAds(() => rewards++); Engine.Run(0.5f); });
        // The rotation continues from where the earlier calls left it, and after one failure from
        // each network the request is dropped.
        Assert.Equal(new[] { "AppLovin", "Unity Ads", "AdMob" }, Shown(printed, "rewarded video"));
        Assert.Equal(1, rewards);
        Assert.Null(Ads.OnRewardVideoComplete);
    }

    [Fact]
    public void BigStartPlaysAnAdThenStartsAtTheAdScoreWithNoInterstitialAfter()
    {
        TestGame.StartGame();
        Arena.ClearMonsters();
        var shooter = Arena.AddMonster(new Vector2(10, 10), 0);
        // bigstart shows an ad first; on the next frame the round starts at VideoAdsEndScore, and
        // its end shows no interstitial.
        TestGame.Run("bigstart");
        Engine.Frame();
        Assert.Equal(GameState.Stage, GameManager.Instance.GameState);
        Assert.Equal(GameManager.Instance.VideoAdsEndScore, Arena.Character.CurScore);
        Arena.Character.OnDamage(shooter, shooter.gameObject.layer);
        Assert.DoesNotContain("interstitial", TestGame.Output(() => Engine.Frame()));
    }

    [Fact]
    public void DoubleCoinsPlaysAnAdThenAddsTwiceTheTally()
    {
        Arena.StartAlone();
        var shooter = Arena.AddMonster(new Vector2(10, 10), 0);
        Arena.Character.CurScore = 120;
        Arena.Character.Kill = 2;
        Arena.Character.OnDamage(shooter, shooter.gameObject.layer);
        Engine.Frame();
        GameManager.UserData.coin = 5;
        TestGame.Run("double");
        Engine.Frame();
        // 2 kills × 10 + a score of 120 = 140, doubled to 280, plus the 5 already held = 285; the
        // lobby shows afterwards.
        Assert.Equal(5 + (2 * 10 + 120) * 2, GameManager.UserData.coin);
        Assert.Contains("\"coin\":285", PlayerPrefs.GetString(GameData.KEY_USER));
        Assert.True(Lobby.gameObject.activeSelf);
    }

    [Fact]
    public void TheSkinShopListsBuysEquipsAndUnlocksByAd()
    {
        TestGame.StartGame();
        TestGame.Run("skins");
        var frames = Lobby.SkinPage.Frames;
        Assert.Equal(Enumerable.Range(1, 30).Select(i => "skin" + i), frames.Select(f => f.ImageSkin.sprite.name));
        Assert.Equal("400", frames[2].TextPrice.text);
        // skin1, owned and equipped, shows Check; skin2 is for sale and skin5 unlocks by ad.
        Assert.Equal(new[] { UISkinFrame.eButtonState.Check, UISkinFrame.eButtonState.Buy, UISkinFrame.eButtonState.Ads },
            new[] { frames[0], frames[1], frames[4] }.Select(f => f.ButtonState));
        Assert.True(frames[1].GoButtonBuy.activeSelf && !frames[1].GoButtonEquip.activeSelf);

        // With no coins, buying opens the gold page instead and grants nothing.
        TestGame.Run("buy 2");
        Assert.Same(Lobby.GoldPage, Lobby.LobbyPage);
        Assert.DoesNotContain("skin2", GameManager.UserData.skinList);

        GameManager.UserData.coin = 250;
        TestGame.Run("skins", "buy 2");
        // 250 − 200 leaves 50, so skin2 costs 200.
        Assert.Equal(50, GameManager.UserData.coin);
        Assert.Equal(UISkinFrame.eButtonState.Equip, frames[1].ButtonState);
        Assert.Contains("skin2", PlayerPrefs.GetString(GameData.KEY_USER));

        TestGame.Run("equip 2");
        Assert.Equal(UISkinFrame.eButtonState.Check, frames[1].ButtonState);
        // Equipping moves Check to skin2 and makes skin1 equippable again.
        Assert.Equal(UISkinFrame.eButtonState.Equip, frames[0].ButtonState);
        Assert.Contains("\"equipSkin\":\"skin2\"", PlayerPrefs.GetString(GameData.KEY_USER));

        TestGame.Run("adskin 5");
        // The rewarded ad completes on the next frame and unlocks skin5.
        Engine.Frame();
        Assert.Contains("skin5", GameManager.UserData.skinList);
        Assert.Equal(UISkinFrame.eButtonState.Equip, frames[4].ButtonState);

        TestGame.Run("back");
        Engine.Run(0.5f);
        TestGame.Run("start");
        // The equipped skin is the disc sprite in the next round.
        Assert.Equal("skin2", Arena.Character.Discus.SpriteRenderer.sprite.name);
    }

    [Fact]
    public void TheCoinShopAsksTheStoreWhichAnswersUnpaidUnlessATestApproves()
    {
        TestGame.StartGame();
        TestGame.Run("gold");
        Assert.Equal(new[] { "10000", "50000", "100000" }, Lobby.GoldPage.Frames.Select(f => f.TextRewardCoin.text));
        Assert.Equal("shop2", Lobby.GoldPage.Frames[1].ImageSprite.sprite.name);

        string printed = TestGame.Output(() => { TestGame.Run("pack 1"); Engine.Frame(); });
        // Without approval the store reports the purchase as failed and no coins are added.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'coin10000'", printed);
        Assert.Equal(0, GameManager.UserData.coin);

        // Approval is per product id; consumable2 is the second pack, worth 50000.
        UnityPurchasing.ApprovePurchase("consumable2");
        TestGame.Run("pack 2");
        Engine.Frame();
        Assert.Equal(50000, GameManager.UserData.coin);
        Assert.Contains("\"coin\":50000", PlayerPrefs.GetString(GameData.KEY_USER));

        // The non-consumable turns ads off and hides the banner.
        UnityPurchasing.ApprovePurchase("nonconsumable1");
        TestGame.Run("noads");
        Engine.Frame();
        Assert.False(GameManager.UserData.isAds);
        Assert.False(Ads.AdmobAds.IsBannerShown);

        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", TestGame.Output(() => TestGame.Run("restore")));
    }

    [Fact]
    public void TheLeaderboardSignsInOnceAndTheNextLaunchSignsInByItself()
    {
        TestGame.StartGame();
        string printed = TestGame.Output(() => { TestGame.Run("leaderboard"); Engine.Frame(); });
        Assert.Contains("[leaderboard]", printed);
        Assert.True(Social.localUser.authenticated);
        // The leaderboard command signs in and stores the login flag, so a restart with prefs kept
        // is signed in after one frame.
        Assert.Contains("\"isGameCenterLogin\":true", PlayerPrefs.GetString(GameData.KEY_USER));

        TestGame.StartGame(keepPrefs: true);
        Engine.Frame();
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void TheBestScoreIsPostedOnlyWhenItBeatsTheBoard()
    {
        TestGame.StartGame();
        GameCenterController.LogIn();
        Engine.Frame();
        GameManager.UserData.bestScore = 500;
        GameCenter.Instance.OnPostBestScore();
        // 0.2 seconds lets the post complete before the score is read back.
        Engine.Run(0.2f);
        int best = -1;
        GameCenterController.LoadBestScore(v => best = v);
        Engine.Frame();
        Assert.Equal(500, best);

        GameManager.UserData.bestScore = 400;
        // A best score below the board's 500 is not posted.
        Assert.DoesNotContain("posted", TestGame.Output(() => { GameCenter.Instance.OnPostBestScore(); Engine.Run(0.2f); }));
    }

    [Fact]
    public void CloudSaveAndLoadBringTheSavedCoinsBack()
    {
        TestGame.StartGame();
        GameManager.UserData.coin = 700;
        TestGame.Run("options", "cloudsave");
        Assert.False(Lobby.OptionPage.ImageSaveFrame.enabled);
        Engine.Run(0.2f);
        // The save frame is disabled while the save runs and is enabled again within 0.2 seconds.
        Assert.True(Lobby.OptionPage.ImageSaveFrame.enabled);

        GameManager.UserData.coin = 900;
        TestGame.Run("cloudload");
        Assert.False(Lobby.OptionPage.ImageLoadFrame.enabled);
        Engine.Run(0.7f);
        // The load takes up to 0.7 seconds and replaces the 900 with the saved 700, updating the
        // gold text.
        Assert.Equal(700, GameManager.UserData.coin);
        Assert.Equal("700", Lobby.TextGold.text);
        Assert.True(Lobby.OptionPage.ImageLoadFrame.enabled);

        GameCenter.Instance.SetLoadData("");
        Assert.Equal(700, GameManager.UserData.coin);
        // The session ends before the write: the save fails and the buttons come back on.
        Lobby.OptionPage.OnCloudSave();
        PlayGamesPlatform.Instance.SignOut();
        Engine.Run(0.2f);
        Assert.True(Lobby.OptionPage.ImageSaveFrame.enabled);
    }

    [Fact]
    public void GameCenterControllerSignsOutShowsAndUnlocksAchievementsAndLoadsTheBestScore()
    {
        TestGame.StartGame();
        int best = -1;
        GameCenterController.LogIn_and_LoadBestScore(v => best = v);
        Engine.Run(0.1f);
        // A fresh player loads a best score of 0.
        Assert.Equal(0, best);
        bool unlocked = false;
        GameCenterController.UnlockAchievement("first_kill", () => unlocked = true);
        Engine.Frame();
        Assert.True(unlocked);
        // Opening achievements prints each one with its progress.
        Assert.Contains("first_kill: 100%", TestGame.Output(() => GameCenterController.Open_Achievement()));
        GameCenterController.LogOut();
        Assert.False(GameCenterController.IsLogin());
    }

    [Fact]
    public void TapjoyUnityInitHandsTheScenesEventsToTheSdk()
    {
        TestGame.Fresh();
        // The stub SceneManager numbers scenes in the order they are added, so Loading is #0 and
        // Game is #1, and mode 0 is LoadSceneMode.Single; two seconds lets Game activate.
        SceneManager.LoadScene("Loading");
        Engine.Run(2);
        Assert.Contains("scene loaded: Game #1 mode 0", UnityDependency.events);
        Assert.Contains("active scene changed: Loading #0 -> Game #1", UnityDependency.events);
    }
}
