// Stand-in for the Google Mobile Ads SDK: the types that src/GoogleMobileAds/Common names. Nothing
// in the game loads these ads.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
