/*
 * Handles one non-consumable premium product through the IAP and GoogleIABManager plugin. Init
 * records whether premium is already owned, waits for the billing-supported event, and then
 * requests product data. productListReceived builds _productList keyed by product id and reports
 * through GetProductListEvent. Purchases and restores both return through purchaseEvent, which
 * maps ids back to enum values and raises PurchaseEvent. ProductIdentifiers and ProductsDict must
 * stay exact mirrors of each other.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class IAPurchasing : MonoBehaviour {
	public enum Products { Premium };

	/// <summary>
	/// Null until a product list arrives; GetProduct reads it, so it must be called only after
	/// that.
	/// </summary>
	private Dictionary<string, IAPProduct> _productList;
	//Available products, this dictionary must not be changed later so future versions of the game has a chance to restore purchases 
	private Dictionary<Products, string> ProductIdentifiers = new Dictionary<Products, string>() //IMPORTANT: These ID's must be unique for each game instance
	{
		{Products.Premium, 			"qubies_iap_premium"},
	};
	/// <summary>
	/// Reverse lookup of ProductIdentifiers, used to turn callback ids back into enum values.
	/// </summary>
	private Dictionary<string, Products> ProductsDict = new Dictionary<string, Products>()
	{
		{"qubies_iap_premium", 			Products.Premium},
	};
	
	//Optional events to get information about what is going on here
	public event Action<bool> GetProductListEvent;
	public event Action<Products?, string> PurchaseEvent;
	public event Action<bool> RestoreTransactionsEvent;

	private bool googleBillingSupported;
	public  bool receivedPremiumProduct;
	/// <summary>
	/// When true, successful premium purchases raise no PurchaseEvent.
	/// </summary>
	private bool isPremiumAlready;

	public void Init(bool isPremium) {
		isPremiumAlready = isPremium;
		GoogleIABManager.billingSupportedEvent += onInitSuccess;
		string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		
		IAP.init(key);
	}
	void onInitSuccess() {
		Debug.Log("Google Billing initialized");
		googleBillingSupported = true;
		UpdateProductList();
		// Unsubscribing means a later billing-supported event won't request the product list
		// again.
		GoogleIABManager.billingSupportedEvent -= onInitSuccess;
	}
	void productListReceived(List<IAPProduct> productList ) {
		if (productList != null && productList.Count > 0) {
			Debug.Log("Product list received");
			// A count mismatch is only logged; the products that did arrive are still used.
			if ( productList.Count != ProductIdentifiers.Count ) {
				Debug.LogWarning("InApps: Returned product list does not contain all products asked for!");
			}
			// ToDictionary throws if the list holds a duplicate productId.
			_productList = productList.ToDictionary(p => p.productId, p => p); //Generate product dictionary from list
			if(GetProduct(Products.Premium)!= null){
				receivedPremiumProduct = true;
			}
			if (GetProductListEvent != null)
				GetProductListEvent(true);
		} else {
			Debug.LogWarning("InApps: Product list returned empty!");
			if (GetProductListEvent != null)
				GetProductListEvent(false);
		}
	}
	//Use this to determine whether the purchase can be made
	public bool CanMakePayments() {
		return googleBillingSupported;
	}

	public void PurchaseNonconsumable(Products product) {
		string productId = null;
		Debug.Log("InApps: Initializing purchase of " + product);
		if (ProductIdentifiers.TryGetValue(product, out productId))
		{
			IAP.purchaseNonconsumableProduct(productId, purchaseEvent);
		}
	}
	void purchaseEvent(bool success, string productId, string error) {
		//This event receives a string parameter with information about what may have gone wrong
		if (success) {
			Debug.Log("IAPurchasing: Purchase completed successfuly: " + productId );
			// With no subscriber, a successful purchase is only logged.
			if (PurchaseEvent != null)
			{
				if (ProductsDict.ContainsKey(productId))
				{
					Products product = ProductsDict[productId];
					if(product == Products.Premium ){
						// Already-owned premium, for example from a restore, raises nothing.
						if(!isPremiumAlready)
							PurchaseEvent( product, error) ;
					}
				}
				else Debug.LogError("Purchased item's identifier doesn't match any product enumeration!");
			}			
		}
		else {
			Debug.LogError("InApps: Purchase failed with error: " + error);
			if (PurchaseEvent != null)
				PurchaseEvent(null, error);
		}
	}
	public IAPProduct GetProduct(Products productEnum) {
		IAPProduct product = null;
		// Returns null when the enum has no id or the id was not in the received list.
		if (ProductIdentifiers.ContainsKey(productEnum) && _productList.TryGetValue(ProductIdentifiers[productEnum], out product))
			return product;
		
		return null;
	}
	public void UpdateProductList() {
		string[] productIdentifiersArray = new string[ProductIdentifiers.Count];
		ProductIdentifiers.Values.CopyTo(productIdentifiersArray, 0);
		Debug.Log("Requesting Google Play Products");
		// purchaseEvent is also handed over here as the purchase callback.
		IAP.requestProductData(null, productIdentifiersArray, productListReceived, purchaseEvent, null);
	}
	public void RestoreTransactions() {
		// Restored purchases take the same path as new ones, so premium not yet marked owned
		// raises PurchaseEvent.
		IAP.restoreCompletedTransactions(purchaseEvent);
	}
}
