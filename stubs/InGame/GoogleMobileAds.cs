// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, GoogleMobileAds.Common): loads and shows nothing, records each request.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static List<string> Requests = new List<string>();

        public static void Initialize(string appId)
        {
            Record("Initialize(" + appId + ")");
        }

        internal static void Record(string line)
        {
            Requests.Add(line);
            Debug.Log("[AdMob] " + line);
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            MobileAds.Record("BannerView(" + adUnitId + ", " + adSize + ", " + position + ")");
        }

        public void LoadAd(AdRequest request)
        {
            MobileAds.Record("BannerView.LoadAd(" + adUnitId + ")");
        }

        public void Show()
        {
            MobileAds.Record("BannerView.Show(" + adUnitId + ")");
        }

        public void Hide()
        {
            MobileAds.Record("BannerView.Hide(" + adUnitId + ")");
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Marks the ad loaded at once, with no network load; the real plugin loads asynchronously
        /// and reports through events.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            MobileAds.Record("InterstitialAd.LoadAd(" + adUnitId + ")");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shows nothing and never raises OnAdClosed, which the real plugin raises when the user
        /// closes the ad.
        /// </summary>
        public void Show()
        {
            MobileAds.Record("InterstitialAd.Show(" + adUnitId + ")");
        }

        public void Destroy()
        {
            loaded = false;
            MobileAds.Record("InterstitialAd.Destroy(" + adUnitId + ")");
        }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            MobileAds.Record("RewardBasedVideoAd.LoadAd(" + adUnitId + ")");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shows nothing and never raises OnAdRewarded or OnAdClosed, so a reward handler never
        /// runs here.
        /// </summary>
        public void Show()
        {
            MobileAds.Record("RewardBasedVideoAd.Show()");
        }
    }

    // Only named by the game's own AdLoaderClient and event args.
    public class CustomNativeTemplateAd
    {
    }

    public class AdLoader
    {
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    public interface IAdLoaderClient
    {
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        void LoadAd(AdRequest request);
    }
}
