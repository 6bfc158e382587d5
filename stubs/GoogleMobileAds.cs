// Stand-in for the Google Mobile Ads plugin (the ad service). No ad network is reached: loading
// makes a blank ad ready; showing it writes a console line and uses it up; a rewarded video raises
// its reward and then its closed event.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;
        public bool shown;

        /// <summary>
        /// The size and position are ignored here; the plugin uses them to size and place the
        /// banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => Debug.Log("ad banner loaded " + adUnitId);

        public void Show()
        {
            shown = true;
            Debug.Log("ad banner shown");
        }

        public void Hide()
        {
            shown = false;
            Debug.Log("ad banner hidden");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("ad interstitial shown " + adUnitId);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        internal static void reset() => instance = null;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("ad rewarded video shown");
            // Both events fire inside Show, before it returns; the plugin raises them only after
            // the user watches and closes the video.
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
