using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// A general purchasing system.
/// On Start, this script Initializes Unity Purchasing if it has not already been setup.
/// Implements IStoreListener to check the status of an in-app purchase, giving the appropriate response with PurchaseFailureReason for fail.
/// Also provides the ability to RestorePurchases and manually BuyProductID(productId)
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// These ids must match the products set up in the store. Indices 0..3 in BuyConsumableCash and
	/// cash0..cash3 follow the same order.
	/// </summary>
	public static string consumableCash0 = "cash_50k";
	public static string consumableCash1 = "cash_125k";
	public static string consumableCash2 = "cash_300k";
	public static string consumableCash3 = "cash_750k";

	public Text purchaseMessage;
	public float purchaseMessageSeconds;

	public ShopItem0 cash0;
	public ShopItem1 cash1;
	public ShopItem2 cash2;
	public ShopItem3 cash3;

	// Unity Purchasing controller.
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// The controller is static, so a Purchaser created by a reloaded scene reuses an existing
	/// store connection instead of initializing again.
	/// </summary>
	void Start()
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}

	/// <summary>
	/// Initialization is asynchronous and answers through OnInitialized or OnInitializeFailed.
	/// Until it succeeds, purchases and restores only log.
	/// </summary>
	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}

		// Consumable products can be bought again and again.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.

		builder.AddProduct(consumableCash0, ProductType.Consumable);
		builder.AddProduct(consumableCash1, ProductType.Consumable);
		builder.AddProduct(consumableCash2, ProductType.Consumable);
		builder.AddProduct(consumableCash3, ProductType.Consumable);
		
		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyConsumableCash(int id)
	{
		// Ids outside 0..3 do nothing.
		if (id == 0)
		{
			BuyProductID(consumableCash0);
		}
		else if (id == 1)
		{
			BuyProductID(consumableCash1);
		}
		else if (id == 2)
		{
			BuyProductID(consumableCash2);
		}
		else if (id == 3)
		{
			BuyProductID(consumableCash3);
		}
	}

	/// <summary>
	/// Failures here are only logged. Nothing is shown to the player.
	/// </summary>
	private void BuyProductID(string productId)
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
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect an asynchronous response
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	// Restore purchases previously made by this customer.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			// Restoring is attempted only on Apple platforms. Elsewhere it only logs.
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		// All four ids were registered in InitializePurchasing, so each shop item gets its
		// store-formatted local price.
		cash0.SetPrice(controller.products.WithID(consumableCash0).metadata.localizedPriceString);
		cash1.SetPrice(controller.products.WithID(consumableCash1).metadata.localizedPriceString);
		cash2.SetPrice(controller.products.WithID(consumableCash2).metadata.localizedPriceString);
		cash3.SetPrice(controller.products.WithID(consumableCash3).metadata.localizedPriceString);
	}


	/// <summary>
	/// The references stay null after a failure, so the next Start tries again.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Unity Purchasing calls this once for each purchase it delivers.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		GetComponent<AudioSource>().Play();
		print("Played sound");

		// Any delivered purchase, including an unrecognised product, switches ads off. The
		// preference is saved before the cash is credited.
		GameManager.dontShowAds = true;
		GameManager.SavePreferences();
		print("saved dont show ads");
		if (String.Equals(args.purchasedProduct.definition.id, consumableCash0))
		{

			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// Crediting goes through the shop item's static method, so it works without a scene
			// reference.
			ShopItem0.OnPurchaseCompleted();
			print("Updated purchase cash saved");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, consumableCash1))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			ShopItem1.OnPurchaseCompleted();
			print("Updated purchase cash saved");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, consumableCash2))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			ShopItem2.OnPurchaseCompleted();
			print("Updated purchase cash saved");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, consumableCash3))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			ShopItem3.OnPurchaseCompleted();
			print("Updated purchase cash saved");
		}
		// Or ... an unknown product has been purchased by this user.
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		// The analytics event gets the store-specific id and the price cast from decimal to float.
		GameObject.FindGameObjectWithTag("UnityAnalytics")
			.GetComponent<PurchaseTransaction>()
			.SendTransactionEvent(args.purchasedProduct.definition.storeSpecificId, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, args.purchasedProduct.receipt);

		GameObject.FindGameObjectWithTag("UnityAnalytics")
			.GetComponent<InAppPurchasePerformed>()
			.SendCustomEvent();

		// Returning Complete tells the store the purchase is fully handled, so it is not delivered
		// again at the next launch.
		StartCoroutine(purchaseNotification("purchase successful!"));
		print("Notified coroutine");

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}


	/// <summary>
	/// A failed purchase is only logged. No message reaches the player.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	IEnumerator purchaseNotification(string message)
	{
		purchaseMessage.text = message;
		yield return new WaitForSeconds(purchaseMessageSeconds);
		// ProcessPurchase always sets dontShowAds, so after a purchase this branch shows the
		// ads-removed text.
		if (GameManager.dontShowAds)
		{
			purchaseMessage.text = "all ads are removed";
		}
		else
		{
			purchaseMessage.text = "any purchase removes all ads";
		}
	}
}
