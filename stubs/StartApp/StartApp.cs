// Stand-in for the StartApp SDK (an ad service): nothing is fetched or shown from outside; the
// screen output says when a banner is loaded and when an interstitial is shown.
using System;

namespace Com.Startapp.Android.Publish.AdsCommon
{
    public static class StartAppSDK
    {
        public static void Init(global::Android.App.Activity activity, string appId, bool returnAds)
        {
        }
    }

    public class StartAppAd
    {
        public enum AdMode
        {
            Automatic,
        }

        bool loaded;

        public StartAppAd(global::Android.Content.Context context)
        {
        }

        public static void DisableSplash()
        {
        }

        public static void DisableAutoInterstitial()
        {
        }

        public void LoadAd(AdMode mode)
        {
            loaded = true;
        }

        /// <summary>Shows the loaded interstitial; false when none is loaded.</summary>
        public bool ShowAd()
        {
            if (!loaded)
                return false;
            loaded = false;
            Console.WriteLine("[StartApp] interstitial shown");
            return true;
        }
    }
}

namespace Com.Startapp.Android.Publish.Ads.Banner
{
    public class Banner : global::Android.Widget.RelativeLayout
    {
        bool loaded;

        public Banner(global::Android.Content.Context context) : base(context)
        {
        }

        public void LoadAd()
        {
            loaded = true;
            Console.WriteLine("[StartApp] banner loaded");
        }

        public override string ToString()
        {
            return loaded ? "StartApp banner (loaded)" : "StartApp banner (empty)";
        }
    }
}
