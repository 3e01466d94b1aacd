/*
 * Stand-in for the Google Mobile Ads plugin: ads are not rebuilt. An interstitial is loaded as
 * soon as LoadAd is called; Show shows nothing and closes the ad at once (OnAdClosed). AdSize,
 * BannerView and CustomNativeEventArgs are names that src/ only declares, so they stay empty.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        private bool loaded_;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded_ = true; }

        public bool IsLoaded() { return loaded_; }

        public void Show()
        {
            if (!loaded_) return;
            loaded_ = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { loaded_ = false; }
    }

    public class AdSize { }

    public class BannerView { }

    public class CustomNativeEventArgs : EventArgs { }
}
