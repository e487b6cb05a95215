// Stand-in for the Google in-app billing plugin: no store can be reached here, so every purchase
// answers unpaid. Only a test's own call raises purchaseSucceededEvent.
using System;
using UnityEngine;

public static class GoogleIAB {
	public static void purchaseProduct (string sku) {
		Debug.Log("GoogleIAB purchaseProduct: " + sku);
		GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid: no store here");
	}
}

public static class GoogleIABManager {
	public static Action<string> purchaseSucceededEvent, purchaseFailedEvent;
}
