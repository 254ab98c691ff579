// Stand-in for the game's AdMob network component (see AdsStandIn).
public class AdmobAds : AdsStandIn
{
    public void ShowBannerAd() => SetBanner("AdMob", true);
    public void HideBannerAd() => SetBanner("AdMob", false);
    public void ShowInterstitialAd() => ShowInterstitial("AdMob");
    public void ShowRewardVideo() => ShowRewarded("AdMob");
}
