/*
 * Wraps Facebook SDK calls for initialization, app activation on login and purchase logging.
 */
using Facebook.Unity;

public class FacebookHelper {

	public static void Init() {
		FB.Init(null, null, null);
	}

	/// <summary>
	/// Activation needs an initialized SDK, so if the SDK is not ready yet, activation runs from
	/// the Init callback.
	/// </summary>
	public static void TrackLogin() {
		if (!FB.IsInitialized) {
			FB.Init( delegate() {
					FB.ActivateApp();
				}, null, null);
		} else {
			FB.ActivateApp();
		}
	}

	public static void TrackPay(float price, string currency) {
		FB.LogPurchase(price, currency);
	}
}
