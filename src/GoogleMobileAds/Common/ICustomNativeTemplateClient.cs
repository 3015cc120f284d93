using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Reads the assets of one loaded custom native template ad. Assets are looked up by name, and
    /// text and image assets use separate getters.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the id of the template being used for this Custom Native Template ad.
        string GetTemplateId();

        // Gets a byte array for assets with type "Image".
        byte[] GetImageByteArray(string key);

        // Gets a list of available assets for the Custom Native Template ad.
        List<string> GetAvailableAssetNames();

        // Gets a string for assets with type "Text".
        string GetText(string key);

        // Performs a click on the given asset.
        void PerformClick(string assetName);

        // Records an impression event for a Custom Native Template ad.
        void RecordImpression();
    }
}
