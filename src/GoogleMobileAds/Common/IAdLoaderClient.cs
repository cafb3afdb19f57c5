/*
 * Contract for a platform ad-loader client: a caller subscribes to the two events and then calls
 * LoadAd with a request, and the result comes back as either a loaded custom native ad or a
 * failure.
 */
namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    public interface IAdLoaderClient
    {
        // Called when the custom native ad has finished loading. This event provides two arguments:
        // the first an AdLoader instance, the second a CustomNativeEventArgs instance which contains
        // a non-null ICustomNativeAd instance that represents the loaded ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        void LoadAd(AdRequest request);
    }
}
