namespace GoogleMobileAds.Api
{
    /// <summary>
    /// IInAppPurchaseResult is an interface for finishing Google Play in-app purchases.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the Google Play in-app purchase product identifier.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Finishes the Google Play in-app purchase flow, consuming purchases
        /// of consumable products and updating the backend service with relevant
        /// information. This method is <b>not idempotent</b> and should be called
        /// only once per purchase.
        /// </summary>
        void FinishPurchase();
    }
}
