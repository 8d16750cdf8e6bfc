namespace GoogleMobileAds.Api
{
    /// <summary>
    /// ICustomInAppPurchaseProcessor is an interface for processing Google Play in-app
    /// purchases.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the in-app purchase.
        /// </summary>
        /// <param name="purchase">The ICustomInAppPurchase representing the current
        /// purchase from Google Play.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
