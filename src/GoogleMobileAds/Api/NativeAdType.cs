namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Used to specify which ad Native Ad formats to request.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Template flexible and user-defined.
        /// </summary>
        CustomTemplate
    }
}
