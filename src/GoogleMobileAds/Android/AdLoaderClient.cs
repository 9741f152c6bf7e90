/*
 * Android client for the ad loader; an error reason is wrapped in AdFailedToLoadEventArgs and
 * passed to subscribers through OnAdFailedToLoad.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android
{
    public class AdLoaderClient : IAdLoaderClient
    {
        public AdLoaderClient(AdLoader unityAdLoader)
        {
        }

        // Native Template ad loaded callback
        public event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        // Application event handler called when the adloader failed to receive an ad.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        private Dictionary<string, Action<CustomNativeTemplateAd, string>> CustomNativeTemplateCallbacks { get; set; }

        public void LoadAd(AdRequest request)
        {
        }


        /// <summary>
        /// Raises OnAdFailedToLoad with this client as the sender and the error reason as Message.
        /// </summary>
        private void onAdFailedToLoad(string errorReason)
        {
            AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
            {
                Message = errorReason
            };
            OnAdFailedToLoad(this, args);
        }
    }
}
