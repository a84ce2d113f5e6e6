/*
 * Checks the demo in-app purchase handler: it accepts android.test.purchased but not
 * android.test.canceled, has no Android public key, and calls FinishPurchase on the result it is
 * handed.
 */
using GoogleMobileAds.Api;
using Xunit;

public class PurchaseTests
{
	class Result : IInAppPurchaseResult
	{
		public bool Finished;
		public void FinishPurchase() { Finished = true; }
	}

	[Fact]
	public void HandlerAcceptsOnlyTheTestSkuAndFinishesPurchases()
	{
		IInAppPurchaseHandler handler = new GoogleMobileAdsDemoHandler();
		Assert.True(handler.IsValidPurchase("android.test.purchased"));
		Assert.False(handler.IsValidPurchase("android.test.canceled"));
		Assert.Null(handler.AndroidPublicKey);
		Result result = new Result();
		handler.OnInAppPurchaseFinished(result);
		Assert.True(result.Finished);
	}
}
