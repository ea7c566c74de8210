namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    // Interface for the custom native template client.
    public interface ICustomNativeTemplateClient
    {
        // Returns the id of the custom native template for the current native ad.
        string GetTemplateId();

        // Returns an image resource as a byte array. The method accepts a string key as 
        // a parameter to uniquely identify the image.
        byte[] GetImageByteArray(string key);

        // Returns all asset names as a list of strings.
        List<string> GetAvailableAssetNames();

        // Returns a text asset as a string. The method accepts a string key as a parameter to
        // uniquely identify the string.
        string GetText(string key);

        // Performs a click on the asset via the string key. This also allows the click to be 
        // propagated to the underlying Google Mobile Ads SDK.
        void PerformClick(string assetName);

        // Sends an impression to the underlying Google Mobile Ads SDK to ensure accurate metric 
        // reporting.
        void RecordImpression();
    }
}
