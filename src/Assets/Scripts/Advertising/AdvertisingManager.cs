/*
 * Picks ad providers for interstitial and rewarded-video ads and decides when an interstitial is
 * due. Awake fills the provider lists only for non-premium games, so in premium the lookups find
 * nothing and no ad is prepared or shown. Interstitials rotate round-robin through the list after
 * each show. A win counter, bumped by HandleLocationWin once location 0 has enough progress,
 * drives the frequency check. Rewarded-video events from the providers are re-raised on this
 * manager's own events.
 */
using Assets.Scripts.Advertising.AdvertisingProviders;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Advertising
{
    public class AdvertisingManager : MonoBehaviour
    {
        [SerializeField] private DummyProvider m_dummy;
        [SerializeField] private ChartboostProvider m_chartboost;
        /// <summary>
        /// Typed UnityADSManager but stored in BaseAdvertisingProvider lists, so that type derives
        /// from the base provider.
        /// </summary>
        [SerializeField] private UnityADSManager m_fyber;

        private static AdvertisingManager s_instance;

        /// <summary>
        /// Filled once in Awake; the order of adding sets the rotation order, with Chartboost
        /// first.
        /// </summary>
        private List<BaseAdvertisingProvider> m_interstitialProviders = new List<BaseAdvertisingProvider>();
        private List<BaseAdvertisingProvider> m_rewardedVideoProviders = new List<BaseAdvertisingProvider>();

        private int m_currentInterstitialProviderIndex;
        private int m_currentRewardedVideoProviderIndex;
        /// <summary>
        /// Counts wins only after the trigger location reaches its progress threshold.
        /// </summary>
        private int m_winsCountForInterstitial;

        /// <summary>
        /// No ads are considered until location 0 has a progress of at least 2.
        /// </summary>
        private const int c_triggerLocationIndex = 0;
        private const int c_triggerLocationProgress = 2;

        #region Events

        /// <summary>
        /// The empty default handlers let the events be invoked with no subscribers without a null
        /// check.
        /// </summary>
        public event Action<string, bool> RewardedVideoAvailableChanged = (a, b) => { };
        public event Action<string, bool> RewardedVideoResultReceived = (a, b) => { };
        public event Action<string, float> RewardedVideoRewardReceived = (a, b) => { };

        #endregion

        #region Properties

        public static AdvertisingManager Instance { get { return s_instance; } }

        private int CurrentInterstitialProviderIndex
        {
            get
            {
                return m_currentInterstitialProviderIndex;
            }
            set
            {
                // Out-of-range values wrap to 0. With two providers, incrementing from 1 gives 2,
                // which becomes 0. With an empty list, Count - 1 is -1, so the index stays 0.
                if (value > m_interstitialProviders.Count - 1 || value < 0)
                    m_currentInterstitialProviderIndex = 0;
                else
                    m_currentInterstitialProviderIndex = value;
            }
        }

        private int CurrentRewardedVideoProviderIndex
        {
            get
            {
                return m_currentRewardedVideoProviderIndex;
            }
            set
            {
                if (value > m_rewardedVideoProviders.Count - 1 || value < 0)
                    m_currentRewardedVideoProviderIndex = 0;
                else
                    m_currentRewardedVideoProviderIndex = value;
            }
        }

        #endregion

        #region Lifecycle

        private void Awake()
        {
            if (s_instance)
            {
                Debug.LogError($"Attempt to initialize singleton {name} second time.");
            }
            else
            {
                s_instance = this;

                DontDestroyOnLoad(gameObject);

                if (!GameManager.IsPremium)
                {
                    m_fyber.gameObject.SetActive(true);
                    m_chartboost.gameObject.SetActive(true);

                    // Chartboost and m_fyber share the interstitial rotation, while only m_fyber
                    // serves rewarded video.
                    m_interstitialProviders.Add(m_chartboost);
                    m_interstitialProviders.Add(m_fyber);

                    m_rewardedVideoProviders.Add(m_fyber);
                }
            }
        }

        private void OnEnable()
        {
            // Unity runs Awake before OnEnable, so the list is already filled when these
            // subscriptions are made.
            foreach (BaseAdvertisingProvider provider in m_rewardedVideoProviders)
            {
                provider.RewardedVideoAvailableChanged += OnRewardedVideoAvailableChanged;
                provider.RewardedVideoResultReceived += OnRewardedVideoResultReceived;
                provider.RewardedVideoRewardReceived += OnRewardedVideoRewardReceived;
            }
        }

        private void OnDisable()
        {
            foreach (BaseAdvertisingProvider provider in m_rewardedVideoProviders)
            {
                provider.RewardedVideoAvailableChanged -= OnRewardedVideoAvailableChanged;
                provider.RewardedVideoResultReceived -= OnRewardedVideoResultReceived;
                provider.RewardedVideoRewardReceived -= OnRewardedVideoRewardReceived;
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Looks one win ahead, so an ad can be cached before it is needed. It uses the counter
        /// plus one and also counts the progress the current location 0 run will add. Example:
        /// progress 1 while playing location 0 gives 1 + 1 &gt;= 2.
        /// </summary>
        public bool NeedPrepareInterstitial()
        {
            var locationProgress = GameProgress.Instance.GetLocationProgress(c_triggerLocationIndex);
            var currentLocation = GameManager.Instance.CurrentLocation;

            return !PaymentManager.Instance.IsAnyInAppBought && NeedShowInterstitialByFrequency(m_winsCountForInterstitial + 1) &&
                (locationProgress >= c_triggerLocationProgress || (
                                                                  currentLocation.Index == c_triggerLocationIndex &&
                                                                  locationProgress + 1 >= c_triggerLocationProgress
                                                                  ));
        }

        public bool NeedShowInterstitial()
        {
            var locationProgress = GameProgress.Instance.GetLocationProgress(c_triggerLocationIndex);
            // The negated less-than is the same as locationProgress >= 2.
            return !PaymentManager.Instance.IsAnyInAppBought && NeedShowInterstitialByFrequency(m_winsCountForInterstitial) && !(locationProgress < c_triggerLocationProgress);
        }

        public void PrepareInterstitial()
        {
            BaseAdvertisingProvider provider;
            if (TryGetInterstitialProvider(out provider))
                provider.PrepareInterstitial();
        }

        public void ShowInterstitial(Action afterShowAction)
        {
            BaseAdvertisingProvider provider;
            if (TryGetInterstitialProvider(out provider))
            {
                provider.ShowInterstitial(afterShowAction);

                // The rotation advances after every show call, even when the provider had no ad
                // ready.
                CurrentInterstitialProviderIndex++;
            }
        }

        public void PrepareRewardedVideo(string currencyId)
        {
            BaseAdvertisingProvider provider;
            if (TryGetRewardedVideoProvider(out provider))
                provider.PrepareRewardedVideo(currencyId);
        }

        public void ShowRewardedVideo()
        {
            BaseAdvertisingProvider provider;
            if (TryGetRewardedVideoProvider(out provider))
            {
                provider.ShowRewardedVideo();

                // Wraps to 0 with the single rewarded provider, so it keeps using m_fyber.
                CurrentRewardedVideoProviderIndex++;
            }
        }

        private bool TryGetInterstitialProvider(out BaseAdvertisingProvider interstitialProvider)
        {
            if (CurrentInterstitialProviderIndex >= 0 && CurrentInterstitialProviderIndex < m_interstitialProviders.Count)
            {
                interstitialProvider = m_interstitialProviders[CurrentInterstitialProviderIndex];
                return true;
            }
            else
            {
                interstitialProvider = null;
                return false;
            }
        }

        private bool TryGetRewardedVideoProvider(out BaseAdvertisingProvider rewardedVideoProvider)
        {
            if (CurrentRewardedVideoProviderIndex >= 0 && CurrentRewardedVideoProviderIndex < m_rewardedVideoProviders.Count)
            {
                rewardedVideoProvider = m_rewardedVideoProviders[CurrentRewardedVideoProviderIndex];
                return true;
            }
            else
            {
                rewardedVideoProvider = null;
                return false;
            }
        }

        /// <summary>
        /// The frequency comes from SDK properties and defaults to 3. Iteration 1 always shows;
        /// after that, shows repeat every frequency + 1 wins, so with 3 they fall on 1, 5, 9.
        /// Iterations below 1 never show.
        /// </summary>
        private bool NeedShowInterstitialByFrequency(int iteration)
        {
            if (iteration < 1) return false;

            int frequency = HeroCraftSDK.API.Properties.GetInt("AdvertisingShowFrequency", 3);

            return iteration == 1 || (iteration - 1) % (frequency + 1) == 0;
        }

        public void ShowNoConnectionError()
        {
            // Both error dialogs reuse the DialogActionConfirm dialog and differ only in the
            // message ID.
            var promptNoConnectionDialog = DialogManager.Instance.GetDialog<DialogActionConfirm>();
            promptNoConnectionDialog.ConfirmButtonTextId = "ID_OK";
            promptNoConnectionDialog.MessageID = "ID_ERROR_NO_CONNECTION";
            promptNoConnectionDialog.CloseOnConfirm = true;
            promptNoConnectionDialog.Open();
        }

        public void ShowNoOffersError()
        {
            var promptNoOffersAvailableDialog = DialogManager.Instance.GetDialog<DialogActionConfirm>();
            promptNoOffersAvailableDialog.ConfirmButtonTextId = "ID_OK";
            promptNoOffersAvailableDialog.MessageID = "ID_ERROR_NO_OFFERS";
            promptNoOffersAvailableDialog.CloseOnConfirm = true;
            promptNoOffersAvailableDialog.Open();
        }

        public void HandleLocationWin()
        {
            if (GameProgress.Instance.GetLocationProgress(c_triggerLocationIndex) >= c_triggerLocationProgress)
                m_winsCountForInterstitial++;
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// These forwarders let listeners subscribe once here instead of on each provider.
        /// </summary>
        private void OnRewardedVideoRewardReceived(string currencyId, float amount)
        {
            RewardedVideoRewardReceived(currencyId, amount);
        }

        private void OnRewardedVideoResultReceived(string currencyId, bool result)
        {
            RewardedVideoResultReceived(currencyId, result);
        }

        private void OnRewardedVideoAvailableChanged(string currencyId, bool available)
        {
            RewardedVideoAvailableChanged(currencyId, available);
        }
        #endregion
    }
}
