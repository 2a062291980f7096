/*
 * Bridge that forwards finished purchase results and SKU validity checks to a handler.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
	internal interface IInAppPurchaseListener {
		void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
		bool FireIsValidPurchase(string sku);
	}
}
