// Stand-in for the game's AppLovin network component (see AdsStandIn).
public class AppLovinAds : AdsStandIn
{
    public void ShowInterstitial() => ShowInterstitial("AppLovin");
    public void ShowRewardedInterstitial() => ShowRewarded("AppLovin");
}
