/*
 * Picks an ad network in rotation and shows a rewarded video or a plain video ad through the
 * AdmobAds, UnityAds and AppLovinAds components. Start fills two fixed rotation lists, and each
 * show call moves its own index one place forward, wrapping at the end. A rewarded request stores
 * the caller's reward callback and hands EndRewardVideoAds to the chosen network as its callback.
 * On failure it retries with that network added to a bit mask of networks to skip. Start must run
 * before any show call, because both lists are empty until then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : SingletonMono<AdsManager>
{
    /// <summary>
    /// Values are single bits (1, 2, 4) so several networks can be combined into IgnoreTypeMask;
    /// None is never placed in a rotation list.
    /// </summary>
    public enum AdsType
    {
        None = 0,
        Unity = 1 << 0,
        Admob = 1 << 1,
        AppLovin = 1 << 2,
    }

    public enum ResultAds
    {
        Success = 1,
        Skipped = 2,
        Fail = 3,
    }

    public AdmobAds AdmobAds;
    public UnityAds UnityAds;
    public AppLovinAds AppLovinAds;

    /// <summary>
    /// Both indices start at 0 but are incremented before use, so the first rewarded video comes
    /// from index 1 (Unity) and the first plain video from index 1 (Admob).
    /// </summary>
    private int RewardVideoIndex = 0;
    private int VideoIndex = 0;

    private List<AdsType> RewardVideoList = new List<AdsType>();
    private List<AdsType> VideoList = new List<AdsType>();

   /// <summary>
   /// Held between the show call and the network's callback so EndRewardVideoAds can grant or drop
   /// the reward.
   /// </summary>
   public Method.FunctionVoid OnRewardVideoComplete;

    /// <summary>
    /// OR of AdsType bits to skip; it is replaced on every ShowRewardVideoAds call, so an outside
    /// request skips nothing unless the caller passes a mask.
    /// </summary>
    public int IgnoreTypeMask = 0;
    
    public void Start()
    {
        // List order sets the rotation, and repeated entries give a network more turns: Unity
        // holds 3 of the 7 rewarded slots and Admob 4 of the 6 video slots.
        RewardVideoList.Add(AdsType.AppLovin);
        RewardVideoList.Add(AdsType.Unity);
        RewardVideoList.Add(AdsType.Admob);
        RewardVideoList.Add(AdsType.Unity);
        RewardVideoList.Add(AdsType.AppLovin);
        RewardVideoList.Add(AdsType.Unity);
        RewardVideoList.Add(AdsType.Admob);

        VideoList.Add(AdsType.Admob);
        VideoList.Add(AdsType.Admob);
        VideoList.Add(AdsType.Unity);
        VideoList.Add(AdsType.Admob);
        VideoList.Add(AdsType.AppLovin);
        VideoList.Add(AdsType.Admob);
    }

    public void ShowRewardVideoAds(Method.FunctionVoid onComplete, int ignoreTypeMask = 0)
    {
        OnRewardVideoComplete = onComplete;
        IgnoreTypeMask = ignoreTypeMask;

        // Steps forward at most Count times and stops on the first unmasked entry; Mathf.Repeat
        // wraps 7 back to 0 in the rewarded list, and if every step hits a masked entry the index
        // ends where it began.
        for (int i = 0; i < RewardVideoList.Count; ++i)
        {
            RewardVideoIndex = (int)Mathf.Repeat(++RewardVideoIndex, RewardVideoList.Count);
            if (!Util.HasBit(IgnoreTypeMask,(int)RewardVideoList[RewardVideoIndex]))
                break;
        }
        // Every network is masked (each has failed): nothing is shown and the reward is dropped.
        if (Util.HasBit(IgnoreTypeMask, (int)RewardVideoList[RewardVideoIndex]))
        {
            OnRewardVideoComplete = null;
            return;
        }

        switch (RewardVideoList[RewardVideoIndex])
        {
            case AdsType.Unity:
                UnityAds.Callback = EndRewardVideoAds;
                UnityAds.ShowRewardedAd();
                break;
            case AdsType.Admob:
                AdmobAds.Callback = EndRewardVideoAds;
                AdmobAds.ShowRewardVideo();
                break;
            case AdsType.AppLovin:
                AppLovinAds.Callback = EndRewardVideoAds;
                AppLovinAds.ShowRewardedInterstitial();
                break;
        }
    }
    void EndRewardVideoAds(ResultAds result)
    {
        switch(result)
        {
            case ResultAds.Success:
                if (OnRewardVideoComplete != null)
                    OnRewardVideoComplete();
                OnRewardVideoComplete = null;
                break;
            // A skipped video grants nothing and the callback is discarded.
            case ResultAds.Skipped:
                OnRewardVideoComplete = null;
                break;
            // Recursion ends because each failure adds one more bit, and once all three networks
            // have failed the mask is 7 and the call returns early. Example: AppLovin at index 4
            // fails, the mask becomes 4, and the next pick is index 5 (Unity).
            case ResultAds.Fail:
                // The failed network is masked for the retry.
                ShowRewardVideoAds(OnRewardVideoComplete, IgnoreTypeMask | (int)RewardVideoList[RewardVideoIndex]);
                break;
        }

    }
    /// <summary>
    /// Uses the same wrapping rotation as rewarded videos but has no mask, retry or result
    /// callback.
    /// </summary>
    public void ShowVideoAds()
    {
        VideoIndex = (int)Mathf.Repeat(++VideoIndex, VideoList.Count);

        switch (VideoList[VideoIndex])
        {
            case AdsType.Unity:
                UnityAds.ShowVideoAd();
                break;
            case AdsType.Admob:
                AdmobAds.ShowInterstitialAd();
                break;
            case AdsType.AppLovin:
                AppLovinAds.ShowInterstitial();
                break;
        }
    }
}
