namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // Interface for the client that talks to the underlying Mobile Ads SDK. Any calls in
    // here are typically made in the main thread.
    public interface IMobileAdsClient
    {
        // Called on GoogleMobileAdsClient's start to set up mobile ads SDK.
        void Initialize(string appId);

        // Sets the application's volume.
        void SetApplicationVolume(float volume);

        // Toggles the application's muted state.
        void SetApplicationMuted(bool muted);

        // Toggles whether the application pauses on background (iOS only).
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
