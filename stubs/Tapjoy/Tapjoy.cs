// Stand-in for TapjoyUnity.Tapjoy (Tapjoy Unity SDK): there is no ad server, so Connect fails and the balance cannot be fetched.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		internal const string NotConnected = "Tapjoy is not connected";

		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnGetCurrencyBalanceResponseFailureHandler(string errorMessage);

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;
		public static event OnEarnedCurrencyHandler OnEarnedCurrency;
		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;

		// the failure comes back a moment later, as the SDK's answer to a connection attempt does
		public static void Connect(string sdkKey)
		{
			LeanTween.delayedCall(null, 0.5f, () =>
			{
				if (OnConnectFailure != null)
				{
					OnConnectFailure();
				}
			}).setIgnoreTimeScale(true);
		}

		public static void GetCurrencyBalance()
		{
			if (OnGetCurrencyBalanceResponseFailure != null)
			{
				OnGetCurrencyBalanceResponseFailure(NotConnected);
			}
		}

		/// <summary>
		/// Both purchase trackers are empty here; the SDK would report the purchase.
		/// </summary>
		public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData = null, string dataSignature = null, string campaignId = null)
		{
		}

		public static void TrackPurchaseInAppleAppStore(string productId, string currencyCode, double price, string transactionId, string campaignId = null)
		{
		}
	}
}
