using System;

namespace Assets.Scripts.Advertising.AdvertisingProviders
{
    /// <summary>
    /// The provider with no ad network: an interstitial runs its after-show callback at once, and
    /// there is no rewarded video.
    /// </summary>
    public class DummyProvider : BaseAdvertisingProvider
    {
        public override void PrepareInterstitial()
        {
        }

        public override void ShowInterstitial(Action afterShowInterstitialAction = null)
        {
            base.ShowInterstitial(afterShowInterstitialAction);
            PerformAfterShowInterstitialAction();
        }

        public override void PrepareRewardedVideo(string currencyId)
        {
        }

        public override void ShowRewardedVideo()
        {
        }
    }
}
