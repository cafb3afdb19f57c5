namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies native ad formats supported by Google Mobile Ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Flexible Custom native ad template set up in AdMob server side.
        /// </summary>
        CustomTemplate
    }
}
