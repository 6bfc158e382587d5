namespace GoogleMobileAds.Api
{
    // The set of values for a user's gender.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so it is the value of an unset Gender.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
