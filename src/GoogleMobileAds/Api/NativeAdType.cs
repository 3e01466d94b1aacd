/*
 * Kinds of native ad; CustomTemplate is the only member and so has the value 0.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
