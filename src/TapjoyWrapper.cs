/*
 * A Unity singleton component that passes user data, events and purchases to the
 * TapjoyUnity.Tapjoy static API. Awake keeps only the registered instance and lets it persist
 * across scene loads. OnEnable and OnDisable attach and detach handlers for the SDK's connection
 * and offer events. Only a connect-success event sets isConnected. Every Set and Track method
 * forwards its call only when both isConnected and IsUseFlag are true, so calls made before
 * connecting are dropped, not queued.
 */
using UnityEngine;

public class TapjoyWrapper : SingletonMonoBehaviour<TapjoyWrapper>
{
	/// <summary>
	/// Serialized so it shows in the Inspector. Only HandleConnectSuccess writes it, and no shown
	/// code sets it back to false.
	/// </summary>
	[SerializeField]
	bool isConnected;
	/// <summary>
	/// Awake forces this to true, overriding any Inspector value. Setting it to false later stops
	/// all forwarding while events are still logged.
	/// </summary>
	[SerializeField]
	public bool IsUseFlag = true;
	
	//****************//
	//   C# Methods   //
	//****************//
	public bool IsConnected()
	{
		return isConnected;
	}

	void Awake()
	{
		// 既にいたら自分を消す
		if (this != SingletonMonoBehaviour<TapjoyWrapper>.Instance)
		{
			// Only the component is destroyed, not its GameObject. Destroy is deferred until the
			// end of the frame, so the duplicate's OnEnable and OnDisable still run, subscribing
			// and then unsubscribing.
			Destroy(this);
			return;
		}
		// Keeps the whole GameObject alive across scene loads, so the subscriptions and
		// isConnected survive.
		DontDestroyOnLoad(gameObject);

		IsUseFlag = true;
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable ()
	{
		DebugCommon.Log("C#: TapjoyWrapper OnEnable");
		
		// Connection Listeners
		TapjoyUnity.Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		// Each += here is matched by a -= in OnDisable, so disable/enable cycles do not stack
		// duplicate handlers.
		TapjoyUnity.Tapjoy.OnConnectFailure += HandleConnectFailure;
		TapjoyUnity.Tapjoy.OnOffersResponse += HandleShowOffers;
		TapjoyUnity.Tapjoy.OnOffersResponseFailure += HandleShowOffersFailure;
	}

	void OnDisable()
	{
		DebugCommon.Log("C#: TapjoyWrapper OnDisable");
		
		// Connection Listeners
		TapjoyUnity.Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		TapjoyUnity.Tapjoy.OnConnectFailure -= HandleConnectFailure;
		TapjoyUnity.Tapjoy.OnOffersResponse -= HandleShowOffers;
		TapjoyUnity.Tapjoy.OnOffersResponseFailure -= HandleShowOffersFailure;
	}
	
	public void HandleConnectSuccess()
	{
		DebugCommon.Log("C#: Handle Connect Success");

		// This is the only place that opens the gate used by every forwarding method.
		isConnected = true;
	}
	
	public void HandleConnectFailure()
	{
		// A failure leaves isConnected unchanged, so a later success can still enable forwarding.
		DebugCommon.Log("C#: Handle Connect Failure");
	}

	public void HandleShowOffers()
	{
		DebugCommon.Log("C#: HandleShowOffers");
	}

	public void HandleShowOffersFailure(string error)
	{
		DebugCommon.Log("C#: HandleShowOffersFailure: " + error);
	}

	//****************//
	//    Methods     //
	//****************//
	/*-------------------------------------------*/
	/*  Managed User Data                        */
	/*-------------------------------------------*/
	public void SetUserId(string userId)
	{
		// The SDK is called only when both flags are true. Otherwise the user ID is dropped with
		// no log.
		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.SetUserID(userId);
		}
	}
	
	public void SetUserLevel(int userLevel)
	{
		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.SetUserLevel(userLevel);
		}
	}
	
	public void SetUserFriendCount(int friendCount)
	{
		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.SetUserFriendCount(friendCount);
		}
	}
	
	public void SetUserCohortVariable(int variableIndex, string value)
	{
		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.SetUserCohortVariable(variableIndex, value);
		}
	}

	/*-------------------------------------------*/
	/*  Track Events                             */
	/*-------------------------------------------*/
	public void TrackEvent(string name, long value = 0)
	{
		// Logging happens before the gate, so events appear in the log even when they are not
		// sent.
		DebugCommon.Log("C#: TrackEvent name:" + name 
		                + " value:" + value);

		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.TrackEvent(name, value);
		}
	}

	public void TrackEvent(string category, string name, long value = 0)
	{
		DebugCommon.Log("C#: TrackEvent  category:" + category 
		                + " name:" + name 
		                + " value:" + value);

		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.TrackEvent(category, name, value);
		}
	}

	/// <summary>
	/// parameter2 defaults to null and is passed on unchanged.
	/// </summary>
	public void TrackEvent(string category, string name, string parameter1, string parameter2 = null, long value = 0)
	{
		DebugCommon.Log("C#: TrackEvent  category:" + category 
		                + " name:" + name 
		                + " parameter1:" + parameter1 
		                + " parameter2:" + parameter2 
		                + " value:" + value);

		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.TrackEvent(category, name, parameter1, parameter2, value);
		}
	}

	/// <summary>
	/// Up to three named values are supported. Unused names default to null and their values to 0,
	/// and all of them are forwarded as given.
	/// </summary>
	public void TrackEvent(string category, string name, string parameter1, string parameter2,
	                       string value1Name, long value1,
	                       string value2Name = null, long value2 = 0,
	                       string value3Name = null, long value3 = 0)
	{
		DebugCommon.Log("C#: TrackEvent  category:" + category 
		                + " name:" + name 
		                + " parameter1:" + parameter1 
		                + " parameter2:" + parameter2 
		                + " value1Name:" + value1Name 
		                + " value1:" + value1 
		                + " value2Name:" + value2Name 
		                + " value2:" + value2 
		                + " value3Name:" + value3Name 
		                + " value3:" + value3);

		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.TrackEvent(category,
                                          name,
			                              parameter1,
			                              parameter2,
			                              value1Name,
			                              value1,
			                              value2Name,
			                              value2,
			                              value3Name,
			                              value3);
		}
	}
	
	/*-------------------------------------------*/
	/*  Track Purchases                          */
	/*-------------------------------------------*/
	public void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId = null)
	{
		// campaignId defaults to null. The price is logged with the default double-to-string
		// formatting.
		DebugCommon.Log("C#: TrackPurchase  productId:" + productId 
		                + " currencyCode:" + currencyCode 
		                + " productPrice:" + productPrice 
		                + " campaignId:" + campaignId);

		if ((isConnected == true) && (IsUseFlag == true))
		{
			TapjoyUnity.Tapjoy.TrackPurchase(productId, currencyCode, productPrice, campaignId);
		}
	}
}
