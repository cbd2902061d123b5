// Stand-in for Prime31's combined in-app billing plug-in (Google Play billing on Android). No store
// is reached: init reports billing supported, the product list answers from the catalogue its
// caller fills, and a purchase or restore answers unpaid unless a test's own call marked the product
// paid.
using System;
using System.Collections.Generic;
using System.Linq;

public class IAPProduct
{
	public string productId;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;

	internal static void billingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}
}

public static class IAP
{
	/// <summary>The products the store sells.</summary>
	public static List<IAPProduct> storeCatalogue = new List<IAPProduct>();
	/// <summary>The product ids paid for; only tests add to it.</summary>
	public static HashSet<string> paidProducts = new HashSet<string>();

	public static void init(string androidPublicKey)
	{
		GoogleIABManager.billingSupported();
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler, Action<bool, string, string> purchaseCompletionHandler, Action<string> failureHandler)
	{
		completionHandler(storeCatalogue.Where(p => androidSkus.Contains(p.productId)).ToList());
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string, string> completionHandler)
	{
		bool paid = paidProducts.Contains(productId);
		Console.WriteLine("[billing] purchase " + productId + (paid ? ": paid" : ": not paid"));
		completionHandler(paid, productId, paid ? null : "payment declined");
	}

	public static void restoreCompletedTransactions(Action<bool, string, string> completionHandler)
	{
		Console.WriteLine("[billing] restore: " + paidProducts.Count + " owned");
		foreach (string productId in paidProducts.ToArray())
			completionHandler(true, productId, null);
	}
}
