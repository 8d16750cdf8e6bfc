using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum used to set the position of the Banner when using the
    /// smart banner size.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Constant representing the top of the screen
        /// </summary>
        Top,
        /// <summary>
        /// Constant representing the bottom of the screen
        /// </summary>
        Bottom,
        /// <summary>
        /// Constant representing the top-left of the screen
        /// </summary>
        TopLeft,
        /// <summary>
        /// Constant representing the top-right of the screen
        /// </summary>
        TopRight,
        /// <summary>
        /// Constant representing the bottom-left of the screen
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Constant representing the bottom-right of the screen
        /// </summary>
        BottomRight
    };

    /// <summary>
    /// Enum that contains the supported genders for AdRequest.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Constant representing an unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Constant representing male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Constant representing female gender.
        /// </summary>
        Female
    };

    /// <summary>
    /// Enum that contains the types of native ads that support native template.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Constant representing native ads from a customized template.
        /// </summary>
        CustomTemplate
    };

    /// <summary>
    /// Resolution types for in-app purchases.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Purchase was not successful.
        /// </summary>
        Failure,

        /// <summary>
        /// Purchase was successful.
        /// </summary>
        Success,

        /// <summary>
        /// Purchase was cancelled by the customer.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Product id was invalid.
        /// </summary>
        InvalidProduct
    };
}
