/*
 * Fallbacks after a network fails: a banner has none and only logs, while an interstitial goes to
 * the object found as "/AdColonyManager", which plays only if a video is ready.
 */
using UnityEngine;

// Turns to another ad network when one has no ad.
public class MyAdNetworkSelectManager : MonoBehaviour {

	public void ShowBanner_TryAnother (string failedNetwork) {
		Debug.Log("My AdNetworkSelect ShowBanner_TryAnother: no other banner network after " + failedNetwork);
	}

	public void ShowInterstitial_TryAnother (string failedNetwork) {
		Debug.Log("My AdNetworkSelect ShowInterstitial_TryAnother: adcolony after " + failedNetwork);
		GameObject.Find ("/AdColonyManager").GetComponent<MyAdColonyManager> ().ShowInterstitial ();
	}
}
