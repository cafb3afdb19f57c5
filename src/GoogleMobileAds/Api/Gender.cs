namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Denotes the gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Use unknown when you don't know or don't want to set the gender for the user.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male.
        /// </summary>
        Male,

        /// <summary>
        /// Female.
        /// </summary>
        Female
    }
}
