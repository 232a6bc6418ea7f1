// Stand-in for the Google Mobile Ads SDK: loads succeed, a rewarded video pays at once, banners and interstitials keep their state.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder TagForChildDirectedTreatment(bool tag)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        /// <summary>Whether the last banner shown or hidden is on screen.</summary>
        public static bool IsShown { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            IsShown = true;
        }

        public void Hide()
        {
            IsShown = false;
        }
    }

    public class InterstitialAd
    {
        /// <summary>How many interstitials have been shown.</summary>
        public static int ShowCount { get; private set; }

        private bool _isLoaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            _isLoaded = true;
        }

        public bool IsLoaded()
        {
            return _isLoaded;
        }

        /// <summary>Shows the ad, which the user closes at once.</summary>
        public void Show()
        {
            ShowCount++;
            _isLoaded = false;
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>Plays the video to its end: the reward comes at once.</summary>
        public void Show()
        {
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, EventArgs.Empty);
            }
        }
    }
}
