// Stand-in for the mobile ads kit (GoogleMobileAds.Api): a rewarded video that is never filled unless
// a test's own call says so (StandInAds.Fill). A filled ad loads (OnAdLoaded); shown, it rewards the
// player when watched to the end (OnAdRewarded), then closes (OnAdClosed). An unfilled request fails
// to load (OnAdFailedToLoad).
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    /// <summary>Test hook: the ads the next requests get, shared with the UnityEngine.Advertisements stand-in.</summary>
    public static class StandInAds
    {
        internal static readonly Queue<bool> fills = new Queue<bool>();

        /// <summary>The next ad request is filled; shown, it is watched to the end (rewarded) or closed early (no reward).</summary>
        public static void Fill(bool watchedToEnd = true) { fills.Enqueue(watchedToEnd); }
    }

    public static class MobileAds
    {
        /// <summary>An app start: a fresh rewarded-video object and no fills left from before.</summary>
        public static void Initialize(string appId)
        {
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
            StandInAds.fills.Clear();
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        bool? loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed, OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (StandInAds.fills.Count == 0)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                return;
            }
            loaded = StandInAds.fills.Dequeue();
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded.HasValue; }

        public void Show()
        {
            if (!loaded.HasValue) return;
            bool watchedToEnd = loaded.Value;
            loaded = null;
            if (watchedToEnd) OnAdRewarded?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
