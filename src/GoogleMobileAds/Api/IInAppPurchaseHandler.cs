/*
 * Contract an app implements to give a public key, accept SKUs and receive finished purchases.
 */
namespace GoogleMobileAds.Api {
	public interface IInAppPurchaseHandler {
		string AndroidPublicKey { get; }

		void OnInAppPurchaseFinished(IInAppPurchaseResult result);
		bool IsValidPurchase(string sku);
	}
}
