/*
 * Serves interstitial ads from Chartboost at its default location and leaves rewarded video empty.
 * While enabled, it listens to the static Chartboost events. ShowInterstitial stores the caller's
 * continuation and either shows a cached ad or runs the continuation at once. The continuation
 * then runs on dismissal or load failure, and a successful display is reported to analytics.
 */
using ChartboostSDK;
using System;
using UnityEngine;

namespace Assets.Scripts.Advertising.AdvertisingProviders
{
    public class ChartboostProvider : BaseAdvertisingProvider
    {
        #region Events

        public event Action<CBLocation, int> SuccessfulRewardReceived;

        #endregion
        #region Lifecycle

        /// <summary>
        /// The Chartboost events are static, so handlers are removed in OnDisable to keep a
        /// disabled or destroyed provider from being called.
        /// </summary>
        private void OnEnable()
        {
            Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
            Chartboost.didDisplayInterstitial += DidDisplayInterstitial;
            Chartboost.didDismissInterstitial += DidDismissInterstitial;
        }

        private void OnDisable()
        {
            Chartboost.didFailToLoadInterstitial -= DidFailToLoadInterstitial;
            Chartboost.didDisplayInterstitial -= DidDisplayInterstitial;
            Chartboost.didDismissInterstitial -= DidDismissInterstitial;
        }

        #endregion
        #region Interstitial Methods

        public override void PrepareInterstitial()
        {
            // Caches only when nothing is cached yet, to avoid duplicate loads.
            if (!Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.cacheInterstitial(CBLocation.Default);
        }

        public override void ShowInterstitial(Action afterShowInterstitialAction = null)
        {
            base.ShowInterstitial(afterShowInterstitialAction);

            if (Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
            }
            else
            {
                // With nothing cached, the continuation runs immediately so the caller's flow does
                // not wait for an ad that won't appear.
                PerformAfterShowInterstitialAction();
            }
        }
        #endregion
        #region Event Handlers

        private void DidFailToLoadInterstitial(CBLocation location, CBImpressionError error)
        {
            Debug.LogErrorFormat("{0} - fail to load interstitial: {1}. Location: {2}", m_typeName, error, location);
            // A load failure also ends the wait, so the stored continuation still runs.
            PerformAfterShowInterstitialAction();
        }

        private void DidDismissInterstitial(CBLocation location)
        {
            PerformAfterShowInterstitialAction();
        }

        private void DidDisplayInterstitial(CBLocation location)
        {
            // Counts a shown ad only when Chartboost reports an actual display.
            AnalyticsManager.Instance.Herocraft.AdsShownEvent();
        }
        #endregion

        #region Rewarded Video Methods

        /// <summary>
        /// Left empty because AdvertisingManager puts only m_fyber in the rewarded-video list, so
        /// these are not reached through it.
        /// </summary>
        public override void PrepareRewardedVideo(string currencyId)
        {
        }

        public override void ShowRewardedVideo()
        {
        }
        #endregion
    }
}
