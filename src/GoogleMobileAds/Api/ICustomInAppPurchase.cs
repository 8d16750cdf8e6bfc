namespace GoogleMobileAds.Api
{
    /// <summary>
    /// ICustomInAppPurchase is an interface for processing Google Play Games in-app
    /// purchases.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the Google Play in-app purchase consumption/resolution status.
        /// </summary>
        /// <param name="resolution">Resolution code.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
