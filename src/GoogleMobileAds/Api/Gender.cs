namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents gender types.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// The male gender.
        /// </summary>
        Male,

        /// <summary>
        /// The female gender.
        /// </summary>
        Female
    };
}
