using System;

namespace GoogleMobileAds.Api
{

    // Defines a failed to load event.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Parameterless, so Message is set with an object initializer and stays null until then.
        /// </summary>
        public AdFailedToLoadEventArgs() { }

        // A string containing the error message corresponding to the reason the ad failed
        // to load.
        public string Message { get; set; }
    }
}
