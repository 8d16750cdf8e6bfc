using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// IDefaultInAppPurchaseProcessor is an interface for default processing of
    /// Google Play in-app purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the completed consumable or non-consumable purchase.
        /// </summary>
        /// <param name="result">The IInAppPurchaseResult containing information about
        /// the successfully completed purchase.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Verifies if the purchased SKU is valid and already provisioned.                                                  
        /// </summary>
        /// <returns><c>true</c>, if the SKU is valid and already provisioned,
        /// <c>false</c> otherwise.</returns>
        /// <param name="sku">SKU of the purchase.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key securing the Google Play In-App Commerce connection.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
