using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Wraps one loaded custom native template ad. GetText may return null for a missing or
    /// non-string asset, so callers check each result.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the template id for this ICustomNativeTemplateClient.
        string GetTemplateId();

        // Gets the image as a byte array.
        byte[] GetImageByteArray(string key);

        // Gets all String assets returned from the adapter.
        List<string> GetAvailableAssetNames();

        // Returns the string value of the asset given the asset name, null
        // if the asset is not a string or if the asset does not exist.
        string GetText(string key);

        // Performs a click on the asset given the asset name.
        void PerformClick(string assetName);

        // Records a manual impression of the NativeAd.
        void RecordImpression();
    }
}
