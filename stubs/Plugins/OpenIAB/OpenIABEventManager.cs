// Stand-in for OpenIAB's event manager: the store stand-in raises these events, on a later frame, with its answers.
using System;
using OnePF;
using UnityEngine;

/// <summary>
/// Only OpenIAB raises the events.
/// </summary>
public class OpenIABEventManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// Nothing in this stub raises this event or queryInventoryFailedEvent, so neither ever fires,
	/// unlike OpenIAB, which raises them when the store reports billing unsupported or an inventory
	/// query failing.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void OnBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void OnQueryInventorySucceeded(Inventory inventory)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
	}

	internal static void OnPurchaseSucceeded(Purchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void OnPurchaseFailed(int errorCode, string errorMessage)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, errorMessage);
	}

	internal static void OnConsumePurchaseSucceeded(Purchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void OnConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
