// Stand-in for the AdMob plugin: no ad network is reached. A load gives a blank ad, unless a test's own
// call says loads fail; Show prints that an interstitial showed and closes it.
using System;

namespace GoogleMobileAds
{
    public static class AdsStandIn
    {
        public static bool loadsFail;
        public static int loadRequests, shownAds;

        public static void Reset() { loadsFail = false; loadRequests = shownAds = 0; }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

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
        private bool _loaded;

        public InterstitialAd(string adUnitId) { }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            AdsStandIn.loadRequests++;
            if (!AdsStandIn.loadsFail) _loaded = true;
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded() { return _loaded; }

        public void Show()
        {
            if (!_loaded) return;
            Console.WriteLine("An interstitial ad showed.");
            AdsStandIn.shownAds++;
            _loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { _loaded = false; }
    }
}
