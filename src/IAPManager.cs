using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System;
using System.Collections.Generic;


/// <summary>
/// productId is the internal key that ProcessPurchase matches. The two store ids map that key for
/// each store.
/// </summary>
public class IAPItem
{
	// gia tri luu tren apptore/googlestore (khong phai gia tri hien thi)
	public string productId;
	// id san pham google play store
	public string idGooglePlayStore;
	// id san pham apple store
	public string idAppleStore;
	public ProductType productType;

}

/// <summary>
/// Plain class, not a MonoBehaviour. Unity Purchasing calls back into the instance passed to
/// UnityPurchasing.Initialize.
/// </summary>
public class IAPManager : IStoreListener
{
	public static string  
	kProductIDConsumable =  "consumable",   
	kProductIDNonConsumable =   "nonconsumable",     
	kProductIDSubscription =  "subscription";

	// Google Play Store-specific product identifier subscription product.
	private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original"; 

	/// <summary>
	/// Static, so IsInitialized sees the store set up by any instance.
	/// </summary>
	private static IStoreController       m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider     m_StoreExtensionProvider;   // The store-specific Purchasing subsystems.

	private List<IAPItem> _items;

	private Action<IAPItem> _onPurchaseSuccess;
	private Action _onPurchaseFailed;

	public static IAPManager _instance;

	public static IAPManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new IAPManager();
			}
			return _instance;
		}
	}

	public void Init(List<IAPItem> items)
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing(items);
		}
	}

	/// <summary>
	/// thực hiện các mặt hàng muốn bán
	/// </summary>
	private void InitializePurchasing(List<IAPItem> items) 
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// lưu lại items
		_items = items;

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[] {});

		// tạo thông tin sản phẩm để bán
		for(int i = 0; i < items.Count; ++i) {
			// Each item is registered under its internal productId, with its store ids mapped to
			// the Apple and Google Play stores.
			var item = items[i];

			//cứ một item
			builder.AddProduct(item.productId, item.productType, new IDs
				{
					{ item.idAppleStore, AppleAppStore.Name },
					{ item.idGooglePlayStore, GooglePlay.Name },
				});
		}

		// Asynchronous. The result arrives later in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	/// Initialize()'s
	/// <returns>Whether or not initialization has finished.</returns>
	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Thực hiện mua
	/// </summary>
	/// <param name="productId">Product id cần mua.</param>
	/// <param name="onPurchaseSuccess">On purchase success.</param>
	/// <param name="onPurchaseFailed">On purchase failed.</param>
	public void BuyProductID(string productId, Action<IAPItem> onPurchaseSuccess, Action onPurchaseFailed,Action onInitializeFail)
	{
		// If Purchasing has been initialized ...

		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.

			Product product = m_StoreController.products.WithID(productId);
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				// The callbacks are stored per purchase. A later BuyProductID replaces them, and
				// ProcessPurchase reports to whichever pair was set last.
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

				// ta lưu lại 2 callback này
				_onPurchaseSuccess = onPurchaseSuccess;
				_onPurchaseFailed = onPurchaseFailed;

				// Buy the product, 4 the item we got the event.
				// ASYNC: Cái này nó hiển thị store luôn, không cần phải gọi gì hết
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				// No callback runs when the product is missing or unavailable.
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet.
			// Consider waiting longer or retrying initialization.
			Debug.Log("网络链接失败");
			Debug.Log("BuyProductID FAIL. Not initialized.");
			// Only this path calls onInitializeFail, which is invoked without a null check.
			onInitializeFail.Invoke ();
		}
	}

	// Restore purchases previously made by this customer.
	// May be called at app startup.
	// Apple StoreKit offers a way to recover all non-consumable purchases.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			// IAppleExtensions is requested only on Apple platforms, hence the platform check
			// above.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	#region Step San Pham

	/// <summary>
	/// Sets both references, so IsInitialized becomes true only after this callback.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}

	/// <summary>
	/// Only logged. m_StoreController stays null, so a later Init starts initialization again.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	#endregion

	/// <summary>
	/// Tìm item theo productId
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="productId">Product identifier.</param>
	public IAPItem GetItem(string productId)
	{
		// Relies on _items from InitializePurchasing. The comparison is exact and returns the
		// first match, or null when none matches.
		for(int i = 0; i < _items.Count; ++i)
		{
			if(_items[i].productId.Equals(productId))
			{
				return _items[i];
			}
		}

		return null;
	}

	/// <summary>
	/// xử lý kết quả mua hàng
	/// </summary>
	/// <param name="args">Arguments.</param>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// resolve id để biết đc mình vừa mua product nào
		var productId = args.purchasedProduct.definition.id;

		// definition.id is the internal productId registered with AddProduct, not the store id.
		IAPItem  item = GetItem(productId);
		if (item != null) {
			if (_onPurchaseSuccess != null) {
				_onPurchaseSuccess(item);
			}
		}
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			// call back mua hàng thất bại
			if(_onPurchaseFailed != null)
			{
				_onPurchaseFailed();
			}
		}

		// Always Complete, so the store treats the purchase as consumed even when the product is
		// unrecognised or no callback is set. The reward has to be granted inside the success
		// callback.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// có lỗi xảy ra
	/// </summary>
	/// <param name="product">Product.</param>
	/// <param name="failureReason">Failure reason.</param>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// Logs storeSpecificId, whereas ProcessPurchase looks items up by definition.id.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

		// call back mua hàng thất bại
		if(_onPurchaseFailed != null)
		{
			_onPurchaseFailed();
		}
	}

}
