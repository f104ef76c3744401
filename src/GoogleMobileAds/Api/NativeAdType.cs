/*
 * Lists the native ad formats a loader can request; only custom templates exist.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
