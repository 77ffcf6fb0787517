// Stand-in for the Partytrack tracking SDK: the calls are logged and nothing is sent.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack start " + appId);
	}

	public static void openDebugInfo()
	{
		Debug.Log("Partytrack openDebugInfo");
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double itemPrice)
	{
		Debug.Log("Partytrack sendPayment " + itemName + " " + itemNum + " " + currency + " " + itemPrice);
	}
}
