// Stand-in for the in-app billing plugin (IAP): no store is reached, so it answers unpaid.
using System;
using System.Collections.Generic;

/// <summary>A product the store offers; the stand-in store offers none.</summary>
public class IAPProduct
{
}

public static class IAP
{
	/// <summary>The buyer's paid balance: nothing is ever paid here.</summary>
	public static long Balance { get { return 0; } }

	public static void init(string gameNo, string userId, bool debug)
	{
	}

	/// <summary>No store answers, so the completion gets no product list.</summary>
	public static void requestProductData(Action<List<IAPProduct>> completion)
	{
		completion(null);
	}

	/// <summary>Every purchase fails unpaid; orderType is the caller's order enum.</summary>
	public static void purchaseConsumableProduct(Enum orderType, string shopCode, string productId, Action<bool, string> completion)
	{
		completion(false, "BILLING_UNAVAILABLE");
	}
}
