// Stand-in for the Google Mobile Ads plugin: the event arguments of its ad events.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Named by the plugin's IAdLoaderClient only.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
