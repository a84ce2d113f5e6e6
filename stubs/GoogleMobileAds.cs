// Stand-in for the Google Mobile Ads plugin's in-app purchase interfaces. The plugin that calls a
// handler (and the store behind it) is not rebuilt.
namespace GoogleMobileAds.Api
{
	public interface IInAppPurchaseResult
	{
		void FinishPurchase();
	}

	public interface IInAppPurchaseHandler
	{
		void OnInAppPurchaseFinished(IInAppPurchaseResult result);
		bool IsValidPurchase(string sku);
		string AndroidPublicKey { get; }
	}
}
