namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates all the currently supported native ad formats.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native custom template ad type.
        /// </summary>
        CustomTemplate
    }
}
