// Stand-in for the Heyzap ads SDK: no ad network is reached. Fetch readies one ad of its kind, Show
// with one ready prints it and uses it up, and a rewarded ad then reports that it was watched to the
// display listener. The banner prints its place.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options)
        {
        }
    }

    public static class HZInterstitialAd
    {
        static bool ready;

        public static void Fetch()
        {
            ready = true;
        }

        public static bool IsAvailable()
        {
            return ready;
        }

        public static void Show()
        {
            if (ready)
            {
                ready = false;
                Console.WriteLine("Ad: interstitial shown");
            }
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static bool ready;
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            ready = true;
        }

        public static bool IsAvailable()
        {
            return ready;
        }

        public static void Show()
        {
            if (ready)
            {
                ready = false;
                Console.WriteLine("Ad: rewarded video shown");
                listener?.Invoke("incentivized_result_complete", "default");
            }
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Console.WriteLine("Ad: banner shown at the " + options.Position);
        }
    }
}
