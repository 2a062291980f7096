/*
 * Callbacks an ad client raises on load, load failure, open, closing, closed and leaving the app.
 */
namespace GoogleMobileAds.Common {
	internal interface IAdListener {
	    void FireAdLoaded();
	    void FireAdFailedToLoad(string message);
	    void FireAdOpened();
	    void FireAdClosing();
	    void FireAdClosed();
	    void FireAdLeftApplication();
    }
}
