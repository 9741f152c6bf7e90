using System;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob interstitial: one ad is kept loaded; a closed one is replaced by a new request.
/// </summary>
public class AdmobInterstitial
{
    private const string adUnitId = "YOUR_ADMOB_INTERSTITIAL_ID";
    private InterstitialAd interstitial;

    public AdmobInterstitial()
    {
        Request();
    }

    private void Request()
    {
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += OnAdClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void Show()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }

    private void OnAdClosed(object sender, EventArgs args)
    {
        interstitial.Destroy();
        Request();
    }
}
