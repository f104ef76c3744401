/*
 * Contract for the platform Mobile Ads manager: initialise with an app id and control volume,
 * muting and iOS background pausing.
 */
namespace GoogleMobileAds.Common
{
    // Internal C# interface for Mobile Ads manager implementation.
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
