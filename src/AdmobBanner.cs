using GoogleMobileAds.Api;

/// <summary>
/// AdMob banner at the bottom of the screen, loaded once.
/// </summary>
public class AdmobBanner
{
    private const string adUnitId = "YOUR_ADMOB_BANNER_ID";
    private BannerView bannerView;

    public AdmobBanner()
    {
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void Show()
    {
        bannerView.Show();
    }

    public void Hide()
    {
        bannerView.Hide();
    }
}
