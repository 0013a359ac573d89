// Stand-in for the Google Mobile Ads plug-in: ads load at once (never fail), an interstitial closes as
// soon as it is shown and a rewarded video plays to its end.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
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
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        /// <summary>
        /// The ad unit, size and position are ignored here, and LoadAd does nothing. The plug-in
        /// places a native banner by them and requests an ad.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Debug.Log("Ad: banner shown");
        }

        public void Hide()
        {
            Debug.Log("Ad: banner hidden");
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        private bool _loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            Debug.Log("Ad: interstitial shown");
            _loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<Reward> OnAdRewarded;

        private static RewardBasedVideoAd _instance;
        private bool _loaded;

        static RewardBasedVideoAd()
        {
            Engine.WorldReset += () => _instance = null;
        }

        public static RewardBasedVideoAd Instance
        {
            get { return _instance ??= new RewardBasedVideoAd(); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            _loaded = true;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            Debug.Log("Ad: rewarded video shown");
            _loaded = false;
            // The reward here is always type "Reward" with amount 1. The plug-in reports the
            // reward set for the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
