/*
 * Loads and shows a bottom banner, an interstitial and a rewarded video from Google Mobile Ads,
 * and falls back to the Unity Ads "rewardedVideo" placement for video. The Instance getter creates
 * the object and calls Init, which wires the event handlers and issues the first requests. The
 * static Show and Hide methods do nothing until Instance has been read once. A reward from either
 * network goes through GainVideoReward, which calls the callback stored by the latest ShowVideo.
 * _isVadLoaded is set by the load event and cleared on each request or show.
 */
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

internal class AdsManager : ExtMonoBeh
{
    private static AdsManager _instance;

    /// <summary>
    /// The first read creates a GameObject that survives scene loads, attaches this component and
    /// runs Init once; later reads return the cached instance.
    /// </summary>
    public static AdsManager Instance
    {
	    get
        {
			if (_instance == null)
            {
				var go = new GameObject("AdsManager");
                DontDestroyOnLoad(go);
				_instance = go.AddComponent<AdsManager>();
				_instance.Init();
            }
            return _instance;
		}
    }

    private bool _isVadLoaded;

    /// <summary>
    /// True when the Google video has reported loaded or the Unity Ads placement is ready; always
    /// false before an instance exists.
    /// </summary>
    public static bool IsVadLoaded
    {
        get
        {
            return _instance != null
	               && (_instance._isVadLoaded || Advertisement.IsReady("rewardedVideo"));
        }
    }

    /// <summary>
    /// Set by the most recent ShowVideo call; each call replaces it.
    /// </summary>
    private UnityAction _onGainVideoReward;

    private InterstitialAd _interAd;

    private BannerView _banner = null;

    private string _videoRewardId;

    /// <summary>
    /// The ad objects and handlers are set up before Request, so the first load results reach the
    /// handlers.
    /// </summary>
    private void Init()
    {
        var appId = "ca-app-pub-0000000000000000~0000000000";
        var bannerId = "ca-app-pub-0000000000000000/0000000001";
        var interId = "ca-app-pub-0000000000000000/0000000002";
        _videoRewardId = "ca-app-pub-0000000000000000/0000000003";
        
        MobileAds.Initialize(appId);
        _banner = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        _interAd = new InterstitialAd(interId);
        // Reloads after each close so the next ShowInter finds an ad loaded.
        _interAd.OnAdClosed += (sender, args) =>
        {
            RequestInter();
        };

        RewardBasedVideoAd.Instance.OnAdRewarded += (sender, reward) =>
        {
            GainVideoReward();
        };
        RewardBasedVideoAd.Instance.OnAdLoaded += (sender, args) =>
        {
            _isVadLoaded = true;
            
        };
        RewardBasedVideoAd.Instance.OnAdFailedToLoad += (sender, args) =>
        {
            // On failure, passes a 30f delay and a RequestVideo retry to TweenWait instead of
            // retrying at once.
            new TweenWait(30f, x => { RequestVideo(); }, null).DoAlive();
        };
        
        Request();
    }

    private void Request()
    {
        var req = new AdRequest.Builder()
            .TagForChildDirectedTreatment(true)
            .Build();
        _banner.LoadAd(req);

        RequestInter();
        RequestVideo();
    }

    private void RequestInter()
    {
        var req = new AdRequest.Builder()
            .TagForChildDirectedTreatment(true)
            .Build();
        
        _interAd.LoadAd(req);
    }
    
    /// <summary>
    /// Runs after a Google video is shown: it clears the flag at once, then requests the next video
    /// 3.5 seconds later.
    /// </summary>
    private IEnumerator AsyncRequestVideo()
    {
        _isVadLoaded = false;
        yield return new WaitForSeconds(3.5f);
        
        RequestVideo();
    }

    private IEnumerator AsyncVideoReward()
    {
        // The reward callback runs in a coroutine half a second later, not inside the ad network's
        // event.
        yield return new WaitForSeconds(0.5f);
        if (_onGainVideoReward != null)
        {
            _onGainVideoReward();
        }
    }

    private void RequestVideo()
    {
        _isVadLoaded = false;
        
        var req = new AdRequest.Builder()
            .TagForChildDirectedTreatment(true)
            .Build();
        
        RewardBasedVideoAd.Instance.LoadAd(req, _videoRewardId);
    }

    private void GainVideoReward()
    {
        StartCoroutine(AsyncVideoReward());
    }

    public static void ShowBanner()
    {
        if (_instance != null)
        {
            if (_instance._banner != null)
            {
                _instance._banner.Show();
            }
        }
    }

    public static void HideBanner()
    {
        if (_instance != null)
        {
            if (_instance._banner != null)
            {
                _instance._banner.Hide();
            }
        }
    }

    public static void ShowInter()
    {
        if (_instance != null)
        {
            if (_instance._interAd != null)
            {
                if (_instance._interAd.IsLoaded())
                {
                    _instance._interAd.Show();
                }
            }
        }
    }

    /// <summary>
    /// Stores the callback even when no video is ready. The Google video is tried before Unity Ads,
    /// and nothing is shown if neither is ready.
    /// </summary>
    public static void ShowVideo(UnityAction onGainVideoReward)
    {
        if (_instance != null)
        {
            _instance._onGainVideoReward = onGainVideoReward;
        }
        
        if (IsVadLoaded)
        {
            if (_instance != null)
            {
                if (_instance._isVadLoaded)
                {
                    // Cleared before Show, so a repeated call cannot show the same ad twice.
                    _instance._isVadLoaded = false;
                    RewardBasedVideoAd.Instance.Show();
                    _instance.StartCoroutine(_instance.AsyncRequestVideo());
                }
                else if (Advertisement.IsReady("rewardedVideo"))
                {
                    var op = new ShowOptions()
                    {
                        resultCallback = x =>
                        {
                            // Only a Finished result grants the reward; skipped or failed views
                            // invoke nothing.
                            if (x == ShowResult.Finished)
                            {
                                _instance.GainVideoReward();
                            }
                        }
                    };
                    
                    Advertisement.Show("rewardedVideo", op);
                }
            }
        }
    }

    /// <summary>
    /// After this, ShowInter does nothing because the interstitial is dropped, but a ready Unity
    /// Ads placement can still make IsVadLoaded true.
    /// </summary>
    public static void TurnOff()
    {
        if (_instance != null)
        {
            HideBanner();
            _instance._interAd = null;
            _instance._isVadLoaded = false;
        }
    }
}
