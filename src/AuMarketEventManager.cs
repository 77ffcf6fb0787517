/*
 * Relays billing results to static events. The billing component calls the On methods from its
 * library callbacks, and each method raises the matching event only when something is subscribed,
 * so a result with no listener is dropped. Awake renames the object so it can be found by name,
 * and the object persists across scenes.
 */
using UnityEngine;
using System;
using AuMarketPF;

/// <summary>
/// AU課金中に発生したイベントをDispatcherへ通知するクラス.
/// </summary>
public class AuMarketEventManager : MonoBehaviour
{
    public static event System.Action billingSupportedEvent;
	public static event System.Action<string> billingNotSupportedEvent;
	public static event System.Action<AuMarketPF.AuInventory> queryInventorySucceededEvent;
	public static event System.Action<string> queryInventoryFailedEvent;
	public static event System.Action<AuMarketPF.AuPurchase> purchaseSucceededEvent;
	public static event System.Action<AuSmartPass.AlmlCallbackResultCode> purchaseFailedEvent;
	public static event System.Action<AuMarketPF.AuPurchase> consumePurchaseSucceededEvent;
	public static event System.Action<string> consumePurchaseFailedEvent;

    void Awake()
    {
        // Renames the object to the type name, which is the name AuMarketBindFenbeNo.Awake
        // looks up.
        gameObject.name = this.GetType().ToString();
        DontDestroyOnLoad(this);
    }

	/// <summary>
	/// The string argument is ignored.
	/// </summary>
	public void OnBillingSupported(string empty)
    {
        if (billingSupportedEvent != null)
        {
			billingSupportedEvent();
        }
    }

	public void OnBillingNotSupported(string error)
    {
        if (billingNotSupportedEvent != null)
        {
            billingNotSupportedEvent(error);
        }
    }

	public void OnQueryInventorySucceeded(AuSmartPass _mAlmlObj, AuSmartPass.AlmlReceiptResponce _almlReceiptResponce, string _commodity)
    {
        if (queryInventorySucceededEvent != null)
        {
			// The inventory is built only when a listener exists, so nothing is constructed for an
			// unsubscribed event.
			AuInventory inventory = new AuInventory(_mAlmlObj, _almlReceiptResponce, _commodity);
			queryInventorySucceededEvent(inventory);
        }        
    }

    public void OnQueryInventoryFailed(string error)
    {
        if (queryInventoryFailedEvent != null)
        {
            queryInventoryFailedEvent(error);
        }
    }

	public void OnPurchaseSucceeded(AuMarketPF.AuPurchase _auPurchase)
    {
        if (purchaseSucceededEvent != null)
        {
			purchaseSucceededEvent(_auPurchase);
        }        
    }
	
	public void OnPurchaseFailed(AuSmartPass.AlmlCallbackResultCode _errorCode)
    {
        if (purchaseFailedEvent != null)
        {
			purchaseFailedEvent(_errorCode);
        }        
    }

	public void OnConsumePurchaseSucceeded(AuMarketPF.AuPurchase _auPurchase)
    {
        if (consumePurchaseSucceededEvent != null)
        {
			consumePurchaseSucceededEvent(_auPurchase);
        }        
    }

	public void OnConsumePurchaseFailed(string error)
    {
        if (consumePurchaseFailedEvent != null)
        {
            consumePurchaseFailedEvent(error);
        }        
    }
}
