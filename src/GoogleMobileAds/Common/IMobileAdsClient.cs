namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform backend for SDK-wide settings that apply to the whole app rather than one ad.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initializes the Google Mobile Ads SDK with an app ID.
        void Initialize(string appId);
        
        // Sets the application's audio volume.
        void SetApplicationVolume(float volume);
        
        // Mutes the app. 
        void SetApplicationMuted(bool muted);

        // Enables pause on background for iOS app.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
