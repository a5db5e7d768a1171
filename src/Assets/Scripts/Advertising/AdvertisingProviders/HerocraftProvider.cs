namespace Assets.Scripts.Advertising.AdvertisingProviders
{
	/// <summary>
	/// Declares no advertising behaviour of its own; everything comes from BaseAdvertisingProvider.
	/// </summary>
	public class HerocraftProvider : BaseAdvertisingProvider
	{		
		public HerocraftProvider() : base() { }
	}
}
