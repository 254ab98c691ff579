// Base of the ad network stand-ins (AdmobAds, UnityAds, AppLovinAds): each ad is printed as a
// player would see it; a rewarded ad reports Result through Callback on the next frame.
// Result is Success unless a test sets another. Built with the game, as it reads AdsManager.ResultAds.
using System;
using UnityEngine;

public abstract class AdsStandIn : MonoBehaviour
{
    public Action<AdsManager.ResultAds> Callback;
    public AdsManager.ResultAds Result = AdsManager.ResultAds.Success;
    public bool IsBannerShown;

    protected void ShowRewarded(string network)
    {
        Debug.Log("[ad] " + network + " rewarded video shown");
        var callback = Callback;
        var result = Result;
        Engine.Later(() =>
        {
            Debug.Log("[ad] " + network + " rewarded video: " + result);
            if (callback != null) callback(result);
        });
    }

    protected void ShowInterstitial(string network) => Debug.Log("[ad] " + network + " interstitial shown");

    protected void SetBanner(string network, bool shown)
    {
        if (IsBannerShown != shown) Debug.Log("[ad] " + network + " banner " + (shown ? "shown" : "hidden"));
        IsBannerShown = shown;
    }
}
