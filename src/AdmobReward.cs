using System;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob reward video. It only records the result in AdManager.rewarded and reports the close;
/// the reward itself is granted through GMGSDK's callback.
/// </summary>
public class AdmobReward
{
    private const string adUnitId = "YOUR_ADMOB_REWARD_ID";
    private RewardBasedVideoAd rewardAd;

    public AdmobReward()
    {
        rewardAd = RewardBasedVideoAd.Instance;
        rewardAd.OnAdRewarded += OnAdRewarded;
        rewardAd.OnAdClosed += OnAdClosed;
        Request();
    }

    private void Request()
    {
        rewardAd.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    public void Show()
    {
        if (rewardAd.IsLoaded())
        {
            rewardAd.Show();
        }
        else
        {
            Request();
        }
    }

    private void OnAdRewarded(object sender, Reward args)
    {
        TSingleton<Global>.Singleton.adManager.rewarded = AD_REWARD_STATUS.SUCCESS;
    }

    private void OnAdClosed(object sender, EventArgs args)
    {
        // Closed before the reward was earned.
        if (TSingleton<Global>.Singleton.adManager.rewarded != AD_REWARD_STATUS.SUCCESS)
        {
            TSingleton<Global>.Singleton.adManager.rewarded = AD_REWARD_STATUS.FAILED;
        }
        EventManager.TriggerEvent(EVENT_TYPE.OnRewardAdClosed);
        Request();
    }
}
