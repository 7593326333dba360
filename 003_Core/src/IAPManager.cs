/*
 * Wraps Google Play in-app billing through the GoogleIAB plugin and republishes its results as
 * static events. Awake subscribes to the plugin and starts initialisation. On success, the
 * inventory is queried for every product ID in the products dictionary; consumables found still
 * owned are consumed and prices are updated from the store. Purchase records the product as
 * pending. If the inventory has not been queried yet, Purchase queries it first, and the purchase
 * is retried when that query succeeds. A purchase result clears the pending product.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using Core;

public class IAPManager : Singleton<IAPManager> 
{
	/// <summary>
	/// Price and currency start as given and are replaced by the store's values after a successful
	/// inventory query.
	/// </summary>
	public class Product
	{
		public string id { get; private set; }
		public string name { get; private set; }
		public string description { get; private set; }
		public string price { get; private set; }
		public string currency { get; private set; }
		public ProductType type {get; private set;}
		
		public Product(string id, string name, string description, string price, string currency, ProductType type)
		{						
			this.id = id;
			this.name = name;
			this.description = description;
			this.price = price;	
			this.currency = currency;
			this.type = type;
		}	
		
		public void UpdatePrice(string price, string currency)
		{
			this.price = price;
			this.currency = currency;
		}
	}
	
	public delegate void PurchaseAction (Product product);
	public delegate void State();
	public delegate void StoreAction(string item);

	/// <summary>
	/// Static, so listeners need no instance; they fire from the billing plugin's callbacks.
	/// </summary>
	public static event State OnInitStart;
	public static event State OnInitialised;
	public static event State OnQueryProductsStart;
	public static event State OnQueryProductsSucceeded;
	public static event State OnPurchaseStart;
	
	public static event StoreAction OnInitialisationFailed;
	public static event StoreAction OnQueryProductsFailed;

	public static event StoreAction OnPurchaseCancelled;
	public static event StoreAction OnPurchaseFailed;
	
	public static event PurchaseAction OnPurchaseSucceeded;

	private void Awake()
	{
		pendingPurchase = null;

		// Handlers are attached before InitAsync so they are in place when billing reports back.
		GoogleIABManager.billingSupportedEvent += Initialised;
		GoogleIABManager.billingNotSupportedEvent += InitialisationFailed;		
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailed;		
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerification;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;

		InitAsync();
	}
	
	private void Start()
	{
		if (PlayerPrefs.GetInt("IAPManager.Installed", 0) == 0)
		{
			OnGameFirstLaunch();
			PlayerPrefs.SetInt("IAPManager.Installed", 1);
		}
	}
		
	private void InitAsync()
	{
		// Skipped once billing is initialised. QueryInventory calls this again while
		// initialisation has not succeeded.
		if (false == isInitialised)
		{
			if (null != OnInitStart)
			{
				OnInitStart();
			}
			GoogleIAB.setAutoVerifySignatures(true);			
			GoogleIAB.init("GOOGLE_PLAY_LICENSE_KEY");
		}
	}
	
	private void Initialised()
	{
		isInitialised = true;
		if (null != OnInitialised)
		{
			OnInitialised();
		}
		// With no products added yet, this query sends nothing.
		QueryInventory();		
	}
	
	private void InitialisationFailed(string error)
	{	
		isInitialised = false;
		if (null != OnInitialisationFailed)
		{
			OnInitialisationFailed(error);
		}		
	}

	public void QueryInventory()
	{
		if (false == isInitialised)
		{
			InitAsync();
			return;
		}		

		if (false == isInventoryQueried)
		{
			// An empty product list sends no request and leaves isInventoryQueried false, so a
			// Purchase only asks again.
			if (0 != products.Count)
			{				
				string[] productIds = new string[products.Count];
				int index = 0;
				foreach(KeyValuePair<string, Product> pair in products)
				{
					productIds[index] = pair.Key;
					++index;
				}
				if (null != OnQueryProductsStart)
				{
					OnQueryProductsStart();
				}
				GoogleIAB.queryInventory(productIds);				
			}
		}
	}
	
	private void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		foreach(GooglePurchase item in purchases)
		{
			// Indexing by the store's ID throws KeyNotFoundException for an ID missing from
			// products.
			if (ProductType.Consumable == products[item.productId].type)
			{
				// Consumables still owned are consumed so they can be bought again.
				GoogleIAB.consumeProduct(item.productId);
			}
		}

		foreach(GoogleSkuInfo item in skus)
		{
			products[item.productId].UpdatePrice(item.price,item.priceCurrencyCode);
		}

		isInventoryQueried = true;

		if (null != OnQueryProductsSucceeded)
		{
			OnQueryProductsSucceeded();
		}

		if(null != pendingPurchase)
		{
			// Resumes a purchase that Purchase deferred until this query finished.
			Purchase(pendingPurchase);
		}
	}
	
	private void QueryInventoryFailed(string error)
	{	
		// The flag stays false, so the next Purchase or QueryInventory retries the query.
		isInventoryQueried = false;
		if (null != OnQueryProductsFailed)
		{
			OnQueryProductsFailed(error);
		}
	}

	public void AddProducts(Dictionary<string, Product> newProductList)
	{
		// If the inventory was already queried, the flag stays set and no query is sent for the
		// new products.
		products = newProductList;
		QueryInventory();
	}
	
	public void Purchase(Product product)
	{
		// Stored before the check so that QueryInventorySucceeded can resume it.
		pendingPurchase = product;
		if (false == isInventoryQueried)
		{
			QueryInventory();
			return;
		}

		if (null != OnPurchaseStart)
		{
			OnPurchaseStart();
		}

		GoogleIAB.purchaseProduct(product.id);		
	}
	
	private void PurchaseSucceeded(GooglePurchase purchase)
	{
		pendingPurchase = null;

		// Consumables are consumed before listeners are told of the purchase.
		if (ProductType.Consumable == products[purchase.productId].type)
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}

		if (null != OnPurchaseSucceeded) 
			{
				OnPurchaseSucceeded(products[purchase.productId]);
			}
	}

	void PurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{		
	}
	
	void PurchaseFailed(string error, int response)
	{	
		pendingPurchase = null;
		if (null != OnPurchaseFailed) 
		{		
			OnPurchaseFailed(error);
		}
	}
	
	void RestorePurchases()
	{		
	}
	
	private void OnGameFirstLaunch()
	{
		RestorePurchases();
	}
	
	private bool isInitialised = false;	
	private bool isInventoryQueried = false;
	private Dictionary<string, Product> products = new Dictionary<string, Product>();
	/// <summary>
	/// The product awaiting the inventory query or its purchase result; null otherwise.
	/// </summary>
	private Product pendingPurchase;
}
