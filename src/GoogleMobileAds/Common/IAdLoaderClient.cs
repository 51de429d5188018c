using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Subscribe to both events before calling LoadAd, so an early result is not missed.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Used to discover when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        
        // Used to discover when a custom native ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad with a given ad request.
        void LoadAd(AdRequest request);
    }
}
