// Stand-in for the Google Mobile Ads plugin: the SDK's start-up call and the ad request. No ad
// service is reached; the host and tests can make every load fail with FailLoads.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Host side: while true, every ad load fails with the message "no fill". Off by default
        /// and after Engine.Reset.
        /// </summary>
        public static bool FailLoads;

        static MobileAds()
        {
            Engine.Resetting += () => FailLoads = false;
        }

        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
