namespace GoogleMobileAds.iOS
{
    /// <summary>
    /// Enumeration to specify native ad types.
    /// </summary>
    public struct NativeAdTypes
    {
        /// <summary>
        /// All three flags are false in a default-constructed struct.
        /// </summary>
        public bool customTemplateAd;
        public bool appInstallAd;
        public bool contentAd;
    
    }
}
