// Stand-in for the Tapjoy offerwall plug-in. It is not connected unless a test says so; the
// currency balance lives in memory.
using System;

public class TapjoyManager
{
	public static TapjoyManager Instance = new TapjoyManager();
	public bool isConnected;
}

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentDismiss;

		string name;
		bool contentReady;

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement { name = name };
		}

		public void RequestContent()
		{
			contentReady = TapjoyManager.Instance.isConnected;
			if (contentReady)
				OnRequestSuccess?.Invoke(this);
			else
				OnRequestFailure?.Invoke(this, "not connected");
		}

		public bool IsContentReady() { return contentReady; }

		// The offerwall is closed at once.
		public void ShowContent()
		{
			contentReady = false;
			OnContentDismiss?.Invoke(this);
		}

		public string GetName() { return name; }
	}

	public static class Tapjoy
	{
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;

		public static int balance;

		public static void GetCurrencyBalance()
		{
			if (TapjoyManager.Instance.isConnected)
				OnGetCurrencyBalanceResponse?.Invoke("gold", balance);
			else
				OnGetCurrencyBalanceResponseFailure?.Invoke("not connected");
		}

		public static void SpendCurrency(int amount)
		{
			// The balance drops at once and no response event is sent, while the Tapjoy SDK
			// reports a spend through a callback.
			balance -= amount;
		}
	}
}
