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
        static readonly AdSlot slot = new AdSlot("interstitial");

        public static void Fetch() => slot.ready = true;
        public static bool IsAvailable() => slot.ready;
        public static void Show() => slot.Show();
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static readonly AdSlot slot = new AdSlot("rewarded video");
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
        public static void Fetch() => slot.ready = true;
        public static bool IsAvailable() => slot.ready;

        public static void Show()
        {
            if (slot.Show())
            {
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

    /// <summary>
    /// One ad of a kind, ready once fetched until shown.
    /// </summary>
    class AdSlot
    {
        readonly string kind;
        internal bool ready;

        internal AdSlot(string kind)
        {
            this.kind = kind;
        }

        internal bool Show()
        {
            if (!ready)
            {
                return false;
            }
            ready = false;
            Console.WriteLine("Ad: " + kind + " shown");
            return true;
        }
    }
}
