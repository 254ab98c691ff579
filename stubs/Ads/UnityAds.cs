// Stand-in for the game's Unity Ads network component (see AdsStandIn).
public class UnityAds : AdsStandIn
{
    public void ShowVideoAd() => ShowInterstitial("Unity Ads");
    public void ShowRewardedAd() => ShowRewarded("Unity Ads");
}
