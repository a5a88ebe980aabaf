// Stand-in for the in-app billing plug-in. No store is reached: every purchase answers -1 (not
// paid) unless a test set the next answer.
using System;

public static class BillingManager
{
	public static bool isInited = true;
}

public class PurchaseHandler
{
	// The next purchase's answer (0 paid, -2 already owned); it falls back to -1 once used.
	public static int nextResult = -1;

	Action<int> onResult;

	public static PurchaseHandler NewPurchaseHandler(string itemId, Action<int> onResult)
	{
		return new PurchaseHandler { onResult = onResult };
	}

	public void PurchaseItem()
	{
		Answer();
	}

	public void ConsumeItem()
	{
		Answer();
	}

	void Answer()
	{
		int result = nextResult;
		nextResult = -1;
		onResult(result);
	}
}
