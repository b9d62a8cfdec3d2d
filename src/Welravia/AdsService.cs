using System;
using System.Collections;
using System.Runtime.CompilerServices;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

namespace Welravia
{
    public class AdsService : AdsServiceBase
    {
        private const string _DORVIVEX_UNITYADS_ID_ANDROID = "YOUR_UNITY_ADS_GAME_ID_ANDROID";
        private const string _DORVIVEX_UNITYADS_ID_APPLE = "YOUR_UNITY_ADS_GAME_ID_IOS";

        RewardBasedVideoAd _rewardBasedVideo;
        bool _shouldBeRewarded;
        Action _successCallback;
        Action _failCallback;

        public override void Setup()
        {
            base.Setup();
            InitAdPlugins();
        }

        public override void RequestAdsCommandHandler(RequestAdsCommand data)
        {
            base.RequestAdsCommandHandler(data);
            _successCallback = data.CallbackOnSuccess;
            _failCallback = data.CallbackOnFail;
            RequestAd();
        }

        #region Admob
        private void InitAdPlugins()
        {
            InitAdmob();
        }

        public void RequestAd()
        {
            RequestRewardBasedVideoFromAdmob();
        }

        private IEnumerator AdSucceed()
        {
            yield return null;
            if (_successCallback != null)
            {
                _successCallback();
            }
        }

        private void AdFailed()
        {
            if (_failCallback != null)
            {
                _failCallback();
            }
        }

        private void InitAdmob()
        {
            string appId = "unused";

#if UNITY_ANDROID
            appId = "YOUR_ADMOB_APP_ID_ANDROID";
#elif UNITY_IPHONE
            appId = "YOUR_ADMOB_APP_ID_IOS";
#endif
            // Initialize the Google Mobile Ads SDK.
            MobileAds.Initialize(appId);

            // Get singleton reward based video ad reference.
            _rewardBasedVideo = RewardBasedVideoAd.Instance;

            // Called when an ad request has successfully loaded.
            _rewardBasedVideo.OnAdLoaded += OnAdmobAdLoaded;
            // Called when an ad request failed to load.
            _rewardBasedVideo.OnAdFailedToLoad += OnAdmobFailedToLoad;
            // Called when the ad is closed.
            _rewardBasedVideo.OnAdClosed += OnAdmobAdClosed;
            // Called when the user should be rewarded for watching a video.
            _rewardBasedVideo.OnAdRewarded += OnAdmobRewarded;
        }

        private void RequestRewardBasedVideoFromAdmob()
        {
            string videoAdUnitId = "unused";

#if UNITY_ANDROID
            videoAdUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID_ANDROID";
#elif UNITY_IPHONE
            videoAdUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID_IOS";
#endif
            AdRequest request = null;

            request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();

            _rewardBasedVideo.LoadAd(request, videoAdUnitId);
        }

        private void OnAdmobAdLoaded(object sender, EventArgs args)
        {
            Debug.Log("OnAdmobAdLoaded");
            if (_rewardBasedVideo.IsLoaded())
            {
                Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Ads });
                _rewardBasedVideo.Show();
            }
        }

        private void OnAdmobFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("OnAdmobFailedToLoad");
            AdFailed();
        }

        private void OnAdmobRewarded(object sender, EventArgs args)
        {
            Debug.Log("OnAdmobRewarded");
            _shouldBeRewarded = true;
        }

        private void OnAdmobAdClosed(object sender, EventArgs args)
        {
            Debug.Log("OnAdmobAdClosed");
            Publish(new GameStatusChangeToPrevStatusCommand());
            // Reward when AdRewarded callback is called because OnAdClosed mights not be called if there is network error
            if (_shouldBeRewarded)
            {
                _shouldBeRewarded = false;
                StartCoroutine(AdSucceed());
            }
            else
            {
                AdFailed();
            }
        }
        #endregion

        #region unused Unity ADS
        private void InitUnityAds()
        {
            string gameId = null;

#if UNITY_ANDROID
            gameId = _DORVIVEX_UNITYADS_ID_ANDROID;
#elif UNITY_IPHONE
            gameId = _DORVIVEX_UNITYADS_ID_APPLE;
#endif
            if (Advertisement.isSupported)
            {
                if (!Advertisement.isInitialized)
                {
                    Advertisement.Initialize(gameId);
                }
            }
        }

        public void RequestAdFromUnityAds(string zone = "")
        {
            if (string.Equals(zone, string.Empty))
            {
                zone = "rewardedVideo";
            }

            var options = new ShowOptions { resultCallback = UnityAdsCallbackhandler };
            if (Advertisement.IsReady(zone))
            {
                Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Ads });
                Advertisement.Show(zone, options);
            }
            else
            {
                Debug.LogError("advertisement is not ready");
                AdFailed();
            }
        }

        //광고가 끝났을때 돌아오는 기능을 합니다.UniverAds
        //result = ShowResult.Finished   -   광고 다봄
        //result = ShowResult.Skipped   -    광고 스킵함
        //result = ShowResult.Failed - 광고 실패
        //UniverAds
        private void UnityAdsCallbackhandler(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("Ad Finished. Rewarding player...");                    
                    StartCoroutine(AdSucceed());
                    break;
                case ShowResult.Skipped:
                    Debug.Log("Ad skipped. Son, I am dissapointed in you");
                    AdFailed();
                    break;
                case ShowResult.Failed:
                    Debug.Log("I swear this has never happened to me before");
                    AdFailed();
                    break;
            }

            Publish(new GameStatusChangeToPrevStatusCommand());
        }
        #endregion
    }
}
