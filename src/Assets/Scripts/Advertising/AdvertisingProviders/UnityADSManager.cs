/*
 * Wraps the Unity Ads SDK behind the base advertising provider. Start registers this object as the
 * SDK listener, initializes the SDK and loads the interstitial and both rewarded placements.
 * Callers pass "ammo" or "lives" to PrepareRewardedVideo, which stores it in the static
 * currencyId; ShowRewardedVideo later reads that value, so prepare must come before show. SDK
 * callbacks keep the readiness flags, raise availability, result and reward events through the
 * base class, and reload each placement after it finishes.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.Advertising.AdvertisingProviders {
    public class UnityADSManager : BaseAdvertisingProvider, IUnityAdsListener {

        public static string rewardedAmmo = "rewardedAmmo";
        public static string rewardedLives = "rewardedLives";
        public static string interstatialPlacement = "video";

        /// <summary>
        /// Set only by PrepareRewardedVideo; while it is empty or any value other than "ammo" or
        /// "lives", ShowRewardedVideo shows nothing.
        /// </summary>
        public static string currencyId = string.Empty;

        private string gameId = "YOUR_UNITY_ADS_GAME_ID";
        private bool testMode = false;
        private bool interstatialReady = false;
        public static bool AmmoReady = false;
        public static bool LivesReady = false;

        void Start() {
            Debug.Log("UnityADSManager Start");
            // The listener is added before Initialize so that readiness callbacks for the loads
            // below reach this object.
            Advertisement.AddListener(this);
            Advertisement.Initialize(gameId, testMode);
            Advertisement.Load(interstatialPlacement);
            Advertisement.Load(rewardedAmmo);
            Advertisement.Load(rewardedLives);
        }

        public override void PrepareInterstitial() {            
            Advertisement.Load(interstatialPlacement);
        }

        public override void PrepareRewardedVideo(string currencyID) {
            Debug.Log("PrepareRewardedVideo " + currencyID);
            currencyId = currencyID;
            if (currencyId == "ammo") {
                Advertisement.Load(rewardedAmmo);
            }
            if (currencyId == "lives") {
                Advertisement.Load(rewardedLives);
            }
        }

        public override void ShowInterstitial(Action afterShowInterstitialAction = null) {
            // The stored callback is run by PerformAfterShowInterstitialAction once
            // OnUnityAdsDidFinish reports the interstitial placement.
            m_afterShowInterstitialAction = afterShowInterstitialAction;
            Advertisement.Show(interstatialPlacement);
        }

        public override void ShowRewardedVideo() {
            Debug.Log("ShowRewardedVideo " + currencyId);
            if (currencyId == "ammo") {
                Advertisement.Show(rewardedAmmo);
            }

            if (currencyId == "lives") {                
                Advertisement.Show(rewardedLives);
            }

        }
       
        /// <summary>
        /// Matches the placement id against the three static names; the ready flags set here are
        /// cleared again in OnUnityAdsDidStart.
        /// </summary>
        void IUnityAdsListener.OnUnityAdsReady(string placementId) {
            Debug.Log("OnUnityAdsReady " + placementId);
            if (placementId == rewardedAmmo)
            {
                AmmoReady = true;
                RaiseRewardedVideoAvailableChanged("ammo", true);
            }
            if (placementId == rewardedLives)
            {
                LivesReady = true;
                RaiseRewardedVideoAvailableChanged("lives", true);
            }
            if (placementId == interstatialPlacement)
            {
                interstatialReady = true;
            }
        }

        void IUnityAdsListener.OnUnityAdsDidError(string message) {
            Debug.Log("OnUnityAdsDidError: " + message);
            
        }

        void IUnityAdsListener.OnUnityAdsDidStart(string placementId) {
            if (placementId == rewardedAmmo)
            {
                AmmoReady = false;
            }
            if (placementId == rewardedLives)
            {
                LivesReady = false;
            }
            if (placementId == interstatialPlacement)
            {
                interstatialReady = false;
            }
        }

        /// <summary>
        /// A rewarded result is raised for any show result, but a reward of 1 only when the result
        /// is Finished; for example, Skipped on rewardedAmmo raises result false and no reward.
        /// </summary>
        void IUnityAdsListener.OnUnityAdsDidFinish(string placementId, ShowResult showResult) {
            Debug.Log("RaiseRewardedVideoResultReceived");
            if (placementId == rewardedAmmo)
            {
                RaiseRewardedVideoResultReceived("ammo", showResult == ShowResult.Finished);
                if (showResult == ShowResult.Finished)
                {
                    RaiseRewardedVideoRewardReceived("ammo", 1);
                }
            }
            if (placementId == rewardedLives)
            {
                RaiseRewardedVideoResultReceived("lives", showResult == ShowResult.Finished);
                if (showResult == ShowResult.Finished)
                {
                    RaiseRewardedVideoRewardReceived("lives", 1);
                }
            }
            // Reloads whichever placement just finished, including ids not matched above, so the
            // next show has content ready.
            Advertisement.Load(placementId);
            if (placementId == interstatialPlacement)
            {
                PerformAfterShowInterstitialAction();
            }
        }
    }
}
