/*
 * Outcomes passed to RecordResolution, with explicit integers so that Failure is 0 and the
 * default.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure   = 0,
        Success   = 1,
        Cancelled = 2,
        InvalidProduct = 3
    }
}
