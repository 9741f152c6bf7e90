using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads, asked first by AdManager. A reward video only records its result in AdManager.rewarded
/// and reports the close; the reward itself is granted through GMGSDK's callback.
/// </summary>
public class UnityAds
{
    private const string gameId = "YOUR_UNITY_GAME_ID";
    private const string interstitialPlacement = "video";
    private const string rewardPlacement = "rewardedVideo";

    public UnityAds()
    {
        Advertisement.Initialize(gameId);
    }

    public bool IsInterstitialReady()
    {
        return Advertisement.IsReady(interstitialPlacement);
    }

    public void ShowInterstitial()
    {
        Advertisement.Show(interstitialPlacement);
    }

    public bool IsRewardReady()
    {
        return Advertisement.IsReady(rewardPlacement);
    }

    public void ShowReward()
    {
        Advertisement.Show(rewardPlacement, new ShowOptions { resultCallback = OnRewardResult });
    }

    private void OnRewardResult(ShowResult result)
    {
        TSingleton<Global>.Singleton.adManager.rewarded = result == ShowResult.Finished ? AD_REWARD_STATUS.SUCCESS : AD_REWARD_STATUS.FAILED;
        EventManager.TriggerEvent(EVENT_TYPE.OnRewardAdClosed);
    }
}
