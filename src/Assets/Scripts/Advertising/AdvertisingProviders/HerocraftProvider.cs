namespace Assets.Scripts.Advertising.AdvertisingProviders
{
	/// <summary>
	/// Declares no advertising behaviour of its own; its prepare and show calls do nothing, and the rest comes from BaseAdvertisingProvider.
	/// </summary>
	public class HerocraftProvider : BaseAdvertisingProvider
	{		
		public HerocraftProvider() : base() { }

		public override void PrepareInterstitial() { }

		public override void PrepareRewardedVideo(string currencyId) { }

		public override void ShowRewardedVideo() { }
	}
}
