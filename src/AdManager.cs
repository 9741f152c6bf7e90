/*
 * Routes banner, interstitial and rewarded ad requests across AdMob wrappers and a Unity Ads
 * wrapper, gated by the saved player data. Init must run before any other call, since it builds
 * every wrapper, and AdMob setup shows the banner straight away. Interstitial and reward requests
 * first log an analytics event tagged by network state, then use Unity Ads when it is ready and
 * fall back to AdMob otherwise. Each interstitial attempt starts a lock that blocks further
 * unforced interstitials for a fixed time.
 */
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public enum AD_REWARD_STATUS
{
    IDLE,
    SUCCESS,
    FAILED
}

public class AdManager
{

    /// <summary>
    /// Seconds the interstitial lock lasts after each attempt; static, so shared by every instance.
    /// </summary>
    public static int interstitial_lock_time = 45;

    AdmobBanner admobBanner;
    AdmobInterstitial admobInterstitial;
    AdmobReward admobReward;

    UnityAds unityAds;


    bool interstitial_lock;
    string adOrigin = string.Empty;

    /// <summary>
    /// Reset to IDLE at the start of every ShowRewardAd call.
    /// </summary>
    public AD_REWARD_STATUS rewarded;

    Tween interstitial_lock_tween;

    public void Init()
    {
        InitAdmob();
        InitUnity();
    }

    void InitAdmob()
    {
        string appIdAndroid = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appIdAndroid);
       
        admobBanner = new AdmobBanner();
        admobInterstitial = new AdmobInterstitial();
        admobReward = new AdmobReward();
        ShowBanner();
    }

    void InitUnity()
    {
        unityAds = new UnityAds();
    }

    public void ShowBanner()
    {


        if (NeedShowBannerOrInterstitial())
        {
            admobBanner.Show();
        }
    }

    public void HideBanner()
    {
        admobBanner.Hide();
    }

    public bool NeedShowBannerOrInterstitial()
    {
        // A noAd of 0 allows ads, and any other value suppresses banners and interstitials;
        // rewarded ads never check it.
        return TSingleton<Global>.Singleton.m_SaveManager.playerData.noAd == 0;
    }

    public bool CanShowInterstitial()
    {
        // Both must hold, so a schedule of 0 blocks interstitials even when unlocked.
        return !interstitial_lock && TSingleton<Global>.Singleton.m_SaveManager.playerData.schedule > 0;
    }

    public void LockIntersitial()
    {
        interstitial_lock = true;

        // Killing the old tween stops its callback from clearing a newer lock early; a second lock
        // at 30 s would otherwise end at 45 s instead of 75 s.
        if (interstitial_lock_tween != null)
        {
            interstitial_lock_tween.Kill();
        }

        // The final true makes the delay ignore Time.timeScale, so the lock counts real seconds
        // even while the game is paused.
        interstitial_lock_tween = DOVirtual.DelayedCall(interstitial_lock_time, () =>
        {
            interstitial_lock = false;
        }, true);
    }

    public void ShowInterstitialAd(string origin = "", bool skipCheck = false)
    {
       if (!NeedShowBannerOrInterstitial())
        {
            return;
        }

        // skipCheck bypasses only the lock and schedule, never the noAd check above.
        if (!skipCheck)
        {
            if (!CanShowInterstitial())
            {
                return;
            }
        }

        adOrigin = origin;

       if(CheckNetworkConnection())
        {
            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("RequestIntersitialAd", null);
        }
       else
        {
            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("RequestIntersitialAd_NoNet", null);
        }

        if (unityAds.IsInterstitialReady())
        {
            
            unityAds.ShowInterstitial();
        }
        else
        {
           
            // AdMob is the fallback and gets no readiness check here.
            admobInterstitial.Show();
        }
        // Locks after either show attempt, whether or not an ad was actually displayed.
        LockIntersitial();



    }

    public void ShowRewardAd(string origin = "")
    {
        adOrigin = origin;
        rewarded = AD_REWARD_STATUS.IDLE;

        if (CheckNetworkConnection())
        {
            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("RequestReward", null);
        }
        else
        {
            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("RequestReward_NoNet", null);
        }


        if (unityAds.IsRewardReady())
        {
        
            unityAds.ShowReward();
        }
        else
        {
            admobReward.Show();
        }
    }

   

    public bool IsRewardAdAvailable()
    {
        return true;
    }

    public bool CheckNetworkConnection()
    {
        // Only NotReachable counts as offline, so a network with no internet access still reads as
        // connected.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
