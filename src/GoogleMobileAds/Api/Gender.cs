namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Google Mobile Ads gender targeting options.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown Gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female
    }
}
