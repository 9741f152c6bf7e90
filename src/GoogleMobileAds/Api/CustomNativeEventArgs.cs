using System;

namespace GoogleMobileAds.Api
{

    // Args passed to the Native Template Ad loaded event.
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeEventArgs() { }
        /// <summary>
        /// Stays null until the code raising the event assigns it.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
