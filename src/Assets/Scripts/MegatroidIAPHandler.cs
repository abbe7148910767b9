/*
 * Runs one store purchase at a time, through Google Play billing on Android or StoreKit on iPhone.
 * PurchaseProduct stores the product id and the callback in static fields. The store's success,
 * cancel and failure events all lead to Finish, which clears that state and invokes the callback
 * once. CanBuy gates every purchase: on Android it waits for the billing-supported event after
 * init, and on iPhone it is read once in Start. Handlers attach in OnEnable and detach in
 * OnDisable, and eventsadded keeps them from attaching twice.
 */
using UnityEngine;
using System;
using Prime31;

// The game's wrapper over the store plugins: Google Play billing (IABAndroid) and StoreKit.
public class MegatroidIAPHandler : MonoBehaviour
{
	public enum PurchaseResult { SUCCEEDED, CANCELLED, FAILED }
	
	public string AndroidPublicKey;
	
	private static Action<PurchaseResult> mCallback;
	private static string mProductID;
	private bool eventsadded = false;
	
	// Billing answers whether it is supported; until then nothing can be bought.
	public static bool CanBuy { get; private set; }
	
	public static bool CurrentlyBuying
	{
		// A non-null callback marks a pending purchase; a successful PurchaseProduct always stores
		// one, using an empty delegate when null is passed.
		get { return mCallback != null; }
	}
	
	void Start()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			IABAndroid.init(AndroidPublicKey);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			CanBuy = StoreKitBinding.canMakePayments();
		}
	}
	
	void OnEnable()
	{
		if(!eventsadded)
		{
			IABAndroidManager.billingSupportedEvent += billingSupported;
			IABAndroidManager.purchaseSucceededEvent += purchaseSucceeded;
			IABAndroidManager.purchaseCancelledEvent += purchaseCancelled;
			IABAndroidManager.purchaseFailedEvent += purchaseFailed;
			IABAndroidManager.purchaseRefundedEvent += purchaseRefunded;
			StoreKitManager.purchaseSuccessfulEvent += storeKitPurchaseSuccessful;
			StoreKitManager.purchaseCancelledEvent += purchaseCancelled;
			StoreKitManager.purchaseFailedEvent += purchaseFailed;
			eventsadded = true;
		}
	}
	
	void OnDisable()
	{
		if(eventsadded)
		{
			IABAndroidManager.billingSupportedEvent -= billingSupported;
			IABAndroidManager.purchaseSucceededEvent -= purchaseSucceeded;
			IABAndroidManager.purchaseCancelledEvent -= purchaseCancelled;
			IABAndroidManager.purchaseFailedEvent -= purchaseFailed;
			IABAndroidManager.purchaseRefundedEvent -= purchaseRefunded;
			StoreKitManager.purchaseSuccessfulEvent -= storeKitPurchaseSuccessful;
			StoreKitManager.purchaseCancelledEvent -= purchaseCancelled;
			StoreKitManager.purchaseFailedEvent -= purchaseFailed;
			eventsadded = false;
		}
	}
	
	// Starts a purchase; false when billing is unavailable or another purchase is under way.
	// The callback gets the result when the store answers.
	public static bool PurchaseProduct(string productID, Action<PurchaseResult> callback)
	{
		if(!CanBuy || CurrentlyBuying || string.IsNullOrEmpty(productID))
		{
			return false;
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			IABAndroid.purchaseProduct(productID);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StoreKitBinding.purchaseProduct(productID, 1);
		}
		else
		{
			// On other platforms the call returns false before any state is stored.
			return false;
		}
		
		Debug.Log("IAP purchasing " + productID);
		mProductID = productID;
		mCallback = callback != null ? callback : delegate(PurchaseResult r) {};
		return true;
	}
	
	// Android gives no answer when the player backs out of the store: treat it as cancelled.
	public static void CancelPurchaseAndroid()
	{
		Finish(PurchaseResult.CANCELLED);
	}
	
	static void Finish(PurchaseResult result)
	{
		// Repeated or stray store events find no callback and are ignored.
		if(mCallback == null)
		{
			return;
		}
		Debug.Log("IAP " + mProductID + ": " + result);
		// The callback is cleared before it runs, so it can start the next purchase.
		Action<PurchaseResult> callback = mCallback;
		mCallback = null;
		mProductID = null;
		callback(result);
	}
	
	void billingSupported(bool supported)
	{
		Debug.Log("IAP billing supported: " + supported);
		CanBuy = supported;
	}
	
	void purchaseSucceeded(string productID)
	{
		// A success for a different product id leaves the pending purchase open.
		if(productID == mProductID)
		{
			Finish(PurchaseResult.SUCCEEDED);
		}
	}
	
	void storeKitPurchaseSuccessful(StoreKitTransaction transaction)
	{
		purchaseSucceeded(transaction.productIdentifier);
	}
	
	void purchaseCancelled(string error)
	{
		// Cancels and failures finish whatever purchase is pending, whatever product they name.
		Finish(PurchaseResult.CANCELLED);
	}
	
	void purchaseFailed(string error)
	{
		Debug.Log("IAP purchase failed: " + error);
		Finish(PurchaseResult.FAILED);
	}
	
	void purchaseRefunded(string productID)
	{
		// Refunds skip the pending-purchase state entirely.
		RefundManager.HandleRefund(productID);
	}
}
