/*
 * Reads a loaded custom native template ad's template id, text and image assets by key, and
 * reports clicks and impressions.
 */
using System;
using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    // Internal C# interface for custom native template ad implementations.
    public interface ICustomNativeTemplateClient
    {
        String GetTemplateId();

        byte[] GetImageByteArray(String key);

        List<String> GetAvailableAssetNames();

        string GetText(String key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
