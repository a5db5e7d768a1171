/*
 * Defines the common shape of an ad provider: abstract prepare and show methods for interstitials
 * and rewarded video, plus events for rewarded-video availability, result and reward. The base
 * stores the continuation passed to ShowInterstitial. Subclasses run it through
 * PerformAfterShowInterstitialAction when the ad ends or cannot be shown, and raise the events
 * through the protected Raise helpers.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Advertising.AdvertisingProviders
{
    public abstract class BaseAdvertisingProvider : MonoBehaviour
    {
        /// <summary>
        /// Holds the caller's continuation until the ad finishes; cleared after it runs.
        /// </summary>
        protected Action m_afterShowInterstitialAction;
        /// <summary>
        /// Set only in Awake, so an override of Awake that skips the base call leaves it null.
        /// </summary>
        protected string m_typeName;

        #region Events

        /// <summary>
        /// Empty default handlers allow raising with no subscribers.
        /// </summary>
        public event Action<string, bool> RewardedVideoAvailableChanged = (a, b) => { };
        public event Action<string, bool> RewardedVideoResultReceived = (a, b) => { };
        public event Action<string, float> RewardedVideoRewardReceived = (a, b) => { };

        #endregion
        #region Lifecycle

        protected virtual void Awake()
        {
            m_typeName = GetType().Name;
        }

        #endregion
        #region Public Methods
        public abstract void PrepareInterstitial();

        /// <summary>
        /// The base only records the continuation; overrides call it first and then start the
        /// display.
        /// </summary>
        public virtual void ShowInterstitial(Action afterShowInterstitialAction = null)
        {
            m_afterShowInterstitialAction = afterShowInterstitialAction;
        }

        public abstract void PrepareRewardedVideo(string currencyId);

        public abstract void ShowRewardedVideo();
        #endregion

        #region Protected Methods
        /// <summary>
        /// Clearing after the call makes each stored continuation run at most once, even if several
        /// SDK callbacks, such as a failure and a dismiss, arrive for the same show.
        /// </summary>
        protected void PerformAfterShowInterstitialAction()
        {
            if (m_afterShowInterstitialAction != null)
            {
                m_afterShowInterstitialAction();
                m_afterShowInterstitialAction = null;
            }
        }

        /// <summary>
        /// C# events can be invoked only by their declaring class, so subclasses raise them through
        /// these helpers.
        /// </summary>
        protected void RaiseRewardedVideoAvailableChanged(string currencyId, bool available)
        {
            RewardedVideoAvailableChanged(currencyId, available);
        }

        protected void RaiseRewardedVideoResultReceived(string currencyId, bool result)
        {
            RewardedVideoResultReceived(currencyId, result);
        }

        protected void RaiseRewardedVideoRewardReceived(string currencyId, float amount)
        {
            RewardedVideoRewardReceived(currencyId, amount);
        }
        #endregion
    }
}
