/*
 * A purchase handed to custom processing, giving its product id and a way to record how it
 * resolved.
 */
namespace GoogleMobileAds.Api
{
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
