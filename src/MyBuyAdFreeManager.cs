/*
 * Starts the store purchase of the "ad_free" product and listens to the billing plugin's static
 * events. It hooks them in OnEnable and unhooks them in OnDisable.
 */
using UnityEngine;

// Only the store's success for the ad-free pack saves it and hides the end-game screen's button.
public class MyBuyAdFreeManager : MonoBehaviour {

	void OnEnable() {
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	void OnDisable() {
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	public void PurchaseAdFreePack () {
		Debug.Log("My BuyAdFree PurchaseAdFreePack");
		GoogleIAB.purchaseProduct("ad_free");
	}

	void purchaseSucceededEvent(string sku) {
		Debug.Log("My BuyAdFree purchaseSucceededEvent: " + sku);
		// Any other SKU, e.g. "another_pack", is only logged.
		if(sku.Equals("ad_free")) {
			MyPlayerPrefsManager.saveAdFree (1);
			// Needs an active object named "EndGameMessage"; if Find returns null, this line
			// throws a NullReferenceException.
			GameObject.Find ("EndGameMessage").GetComponent<MyEndGameMessageManager> ().HideAdFreeButton ();
		}
	}

	void purchaseFailedEvent(string error) {
		Debug.Log("My BuyAdFree purchaseFailedEvent: " + error);
	}
}
