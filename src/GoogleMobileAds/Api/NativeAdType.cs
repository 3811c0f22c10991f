/*
 * Native ad kinds, of which only CustomTemplate is declared.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
