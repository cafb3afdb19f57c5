/*
 * Contract for a loaded custom native template ad: read its template id, asset names, and text and
 * image bytes by key, and report clicks and impressions.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(String key);

        List<string> GetAvailableAssetNames();

        string GetText(String key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
