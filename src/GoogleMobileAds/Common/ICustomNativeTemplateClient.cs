/*
 * Internal contract for reading a loaded custom native template ad by template id, asset names,
 * and text or image bytes per key.
 */
namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    internal interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        /// <summary>
        /// Reports a click on the named asset, and RecordImpression reports an impression.
        /// </summary>
        void PerformClick(string assetName);

        void RecordImpression();
    }
}
