/*
 * Declares the internal contracts that platform-specific ad clients implement. A banner client is
 * created with a unit id, size and position, then loaded, shown, hidden or destroyed, and it
 * raises events for load, failure, opening, closing and leaving the app. An ad loader reports
 * either a failure or a loaded custom native template ad. A template client reads a loaded ad's
 * text and image assets by key and records clicks and impressions.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    interface IBannerClient
    {
        #region Banner callback events

        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        #endregion

        void CreateBannerView(string adUnitId, Api.AdSize adSize, Api.AdPosition position);

        void LoadAd(Api.AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }

    interface IAdLoaderClient
    {

        #region AdLoaderClient callback events

        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<Api.CustomNativeEventArgs> onCustomNativeTemplateAdLoaded;

        #endregion

        void LoadAd(Api.AdRequest request);

    }

    interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
