/*
 * Runs a single persistent interstitial-ad service: it survives scene loads, loads an AdMob
 * interstitial at Start and shows it shortly after GameManager announces a level reset, a
 * next-level load or a main-menu load. Showing is refused after the ad-free purchase, on Android
 * TV and within 5 seconds of the last ad; unlocking ad-free mode destroys the object. A failed
 * load is retried at most twice per scene, and each closed ad triggers a new request. On boss
 * levels, resets lead to an ad only once enough boss-scene loads have been counted.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class GlobalAdManager : MonoBehaviour {

    /// <summary>
    /// Lets the show path only ask whether an ad is ready and show it, without dealing with the
    /// AdMob type directly.
    /// </summary>
    private interface IAdRequester
    {
        bool isAdReady { get; }
        void ShowAd();
    }

    private class AdMobRequester : IAdRequester
    {
        public InterstitialAd interstitialAd;

        public AdMobRequester(InterstitialAd interstitialAd)
        {
            this.interstitialAd = interstitialAd;
        }

        public bool isAdReady { get { return interstitialAd.IsLoaded(); } }

        public void ShowAd()
        {
            interstitialAd.Show();
        }
    }

    private const string unityAdsGameId = "YOUR_UNITY_ADS_GAME_ID";
    private const string unityAdsVideoAdPlacementId = "video";
    private const string adMobAppId = "YOUR_ADMOB_APP_ID";
    private const string adMobAdUnitId = "YOUR_ADMOB_AD_UNIT_ID";
    private const string adMobInterstitialTestAdUnitId = "ca-app-pub-3940256099942544/1033173712";
    private const string adMobRewardedVideoTestAdUnitId = "ca-app-pub-3940256099942544/5224354917";

    private const float adShowingTimeOffset = 0.1f;
    private const float minAdShowingInterval = 5;
    /// <summary>
    /// Counts retries after failed loads; the counter is reset on every scene load.
    /// </summary>
    private const int adMobMaxRequestPerLevel = 2;
    private const int bossLevelAdShowThreshold = 2;

    private WaitForSeconds _adShowingWaiting;

    private float _lastAdShowingTime;
    private InterstitialAd _adMobInterstitial;
    private int _currentAdmobRequestCount;
    /// <summary>
    /// -1 means the current scene is not a boss level; each boss-scene load adds one, starting at
    /// 0.
    /// </summary>
    private int _bossLevelPlayingCount = -1;

    private bool isShowingAdPossible
    {
        get
        {
            // Time.time is compared with the last show, so an ad is allowed only when at least 5
            // seconds have passed.
            return (!IAPManager.hasAdFreeModeUnlocked && !UnitySingleton<AndroidTvDetectionManager>.Instance.isAndroidTv && Time.time - _lastAdShowingTime >= minAdShowingInterval);
        }
    }

    private bool isPlayingBossLevel
    {
        get
        {
            // Matches any scene whose name contains Boss, such as BossLevel_2.
            return SceneManager.GetActiveScene().name.Contains("Boss");
        }
    }

	private void Awake ()
    {
        // When another instance already exists, this one removes itself so only one persists
        // across scenes.
        GlobalAdManager[] instances = FindObjectsOfType<GlobalAdManager>();

        if (instances.Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        // DontDestroyOnLoad only works on root objects, so the object is detached from its parent
        // first.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);

        _adShowingWaiting = new WaitForSeconds(adShowingTimeOffset);

        // Puts the last show 6 seconds before time zero, so the 5-second interval check passes for
        // the very first ad.
        _lastAdShowingTime = -(minAdShowingInterval + 1f);
	}

    private void OnEnable()
    {
        SceneManager.sceneLoaded += SceneLoaded;
        IAPManager.UnlockedAdFreeMode += UnlockedAdFreeMode;
        MainMenuManager.OnQuitGame += QuitGameHandler;
        GameManager.OnResettingLevel += ResetLevelHandler;
        GameManager.OnLoadMainMenu += ShowDefaultAdHandler;
        GameManager.OnLoadNextLevel += ShowDefaultAdHandler;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
        IAPManager.UnlockedAdFreeMode -= UnlockedAdFreeMode;
        MainMenuManager.OnQuitGame -= QuitGameHandler;
        GameManager.OnResettingLevel -= ResetLevelHandler;
        GameManager.OnLoadMainMenu -= ShowDefaultAdHandler;
        GameManager.OnLoadNextLevel -= ShowDefaultAdHandler;
    }

	void Start ()
    {
        if (UnitySingleton<AndroidTvDetectionManager>.Instance.isAndroidTv)
        {
            Destroy(this.gameObject);
            return;
        }

        // UnlockedAdFreeMode destroys this object, so no AdMob request is ever made after the
        // purchase.
        if (IAPManager.hasAdFreeModeUnlocked)
        {
            UnlockedAdFreeMode();
            return;
        }

        MobileAds.Initialize(adMobAppId);
        RequestAdMobInterstitial();
	}

    private void RequestAdMobInterstitial()
    {
        // The previous interstitial is destroyed before a new one replaces it, so only one is held
        // at a time.
        if (_adMobInterstitial != null)
        {
            _adMobInterstitial.Destroy();
        }

        _adMobInterstitial = new InterstitialAd(adMobAdUnitId);

        _adMobInterstitial.OnAdFailedToLoad += AdMobAdFailedToLoad;
        _adMobInterstitial.OnAdClosed += AdMobAdClosed;

        AdRequest request = new AdRequest.Builder().Build();

        _adMobInterstitial.LoadAd(request);
    }

    private IEnumerator WaitAndShowDefaultAd()
    {
        // Waits 0.1 scaled seconds; the triggering GameManager methods set timeScale to 1 before
        // raising their events, and the scene itself loads only after a 0.5 second delay.
        yield return _adShowingWaiting;
        ShowDefaultAd();
    }

    private void ShowDefaultAd()
    {
        IAdRequester currentAdRequester = GetCurrentdAdRequester();
        if(currentAdRequester != null)
        {
            ShowAd(currentAdRequester);
        }
    }

    private void ShowAd(IAdRequester adRequester)
    {
        if (isShowingAdPossible && adRequester.isAdReady)
        {
            _lastAdShowingTime = Time.time;
            adRequester.ShowAd();
        }
    }

    private IAdRequester GetCurrentdAdRequester()
    {
        // Wraps the current interstitial on each call; null is returned when it has not finished
        // loading.
        AdMobRequester adMobRequester = new AdMobRequester(_adMobInterstitial);
        IAdRequester adRequester = null;

        if (adMobRequester.isAdReady)
            adRequester = adMobRequester;

        return adRequester;
    }

    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        _currentAdmobRequestCount = 0;

        if(isPlayingBossLevel)
        {
            // Example: entering a boss level gives 0, and each reload of it after a death gives 1,
            // then 2.
            _bossLevelPlayingCount++;
        }
        else
        {
            _bossLevelPlayingCount = -1;
        }
    }

    private void UnlockedAdFreeMode()
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }

    private void ShowDefaultAdHandler()
    {
        StartCoroutine(WaitAndShowDefaultAd());
    }

    private void QuitGameHandler()
    {
    }

    private void ResetLevelHandler()
    {
        // Example on a boss level: count 0 at the first death gives no ad and the reload makes it
        // 1; the next death also gives no ad and the reload makes it 2; the death after that shows
        // an ad and resets the count to 0, so the reload makes it 1 again. Outside boss levels
        // every reset tries to show an ad.
        if(!isPlayingBossLevel || (isPlayingBossLevel && _bossLevelPlayingCount >= bossLevelAdShowThreshold))
        {
            _bossLevelPlayingCount = 0;
            StartCoroutine(WaitAndShowDefaultAd());
        }
    }

    private void AdMobAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Allows two retries per scene; the counter goes back to 0 on the next scene load.
        if (_currentAdmobRequestCount < adMobMaxRequestPerLevel)
        {
            _currentAdmobRequestCount++;
            RequestAdMobInterstitial();
        }
    }

    private void AdMobAdClosed(object sender, System.EventArgs args)
    {
        // Requests a fresh interstitial at once so one can be ready for the next show.
        RequestAdMobInterstitial();
    }
}
