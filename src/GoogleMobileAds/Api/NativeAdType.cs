namespace GoogleMobileAds.Api
{
    // The set of supported native ad formats.
    public enum NativeAdType
    {
        /// <summary>
        /// This is the only member, value 0, so default(NativeAdType) is CustomTemplate.
        /// </summary>
        CustomTemplate
    }

    
}
