/*
 * Drives Flurry ads on Android. Banner, interstitial and video spaces are fetched on request and
 * shown only when the library reports an ad received. Handlers are attached to
 * FlurryAndroidManager events in OnEnable and detached in OnDisable, so they run only while the
 * component is enabled. Two flags stop a banner or interstitial from being shown twice per fetch.
 * When one cannot be had, it goes back to the ad network selector tagged "flurry" to try another
 * network, and a finished video asks the AdColony manager to grant coins.
 */
using UnityEngine;

public class MyFlurryManager : MonoBehaviour {
	public GameObject AdNetworkSelectManager;

	/// <summary>
	/// Set false by each fetch and true once the matching ad is displayed, so a repeated receive
	/// event does not display it again.
	/// </summary>
	private bool isBannerVisible = false;
	private bool isInterstitialVisible = false;

	void OnEnable() {
		FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent += onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent += onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent += onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;

		FlurryAndroidManager.onAdClickedEvent += onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent += onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent += onVideoCompletedEvent;
	}

	void OnDisable() {
		FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent -= onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent -= onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent -= onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;

		FlurryAndroidManager.onAdClickedEvent -= onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent -= onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent -= onVideoCompletedEvent;
	}
	
	void Start () {
		FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY", true, false);
	}
	
	public void ShowBanner (MyBannerSizeEnum selectedBannerSize) {
		// An Empty size means no banner is wanted, so nothing is fetched and the flag stays as it
		// was.
		if(selectedBannerSize == MyBannerSizeEnum.Empty) {
			return;
		}

		isBannerVisible = false;
		// Only requests the ad. It is shown later in spaceDidReceiveAdEvent, which matches on this
		// exact space name.
		FlurryAndroid.fetchAdsForSpace("Happy Face Up - Banner", FlurryAdPlacement.Banner_Bottom);
	}

	public void ShowInterstitial() {
		isInterstitialVisible = false;
		FlurryAndroid.fetchAdsForSpace("Happy Face Up - Interstitial", FlurryAdPlacement.Interstitial_General);
	}

	public void PlayVideo() {
		// The video is fetched only when the AdColony manager's verifyIfPlayVideo check passes;
		// otherwise nothing happens.
		if(GameObject.Find ("/AdColonyManager").GetComponent<MyAdColonyManager> ().verifyIfPlayVideo()) {
			FlurryAndroid.fetchAdsForSpace("Happy Face Up - Video", FlurryAdPlacement.Interstitial_General);
		}
	}

	public void DestroyBanner() {
		Debug.Log("My Flurry DestroyBanner");

		// Removes the banner space but leaves isBannerVisible unchanged; the next ShowBanner
		// resets it.
		FlurryAndroid.removeAd("Happy Face Up - Banner");
	}

	void adAvailableForSpaceEvent(string adSpace) {
		Debug.Log("My Flurry adAvailableForSpaceEvent: " + adSpace);
	}

	void adNotAvailableForSpaceEvent(string adSpace) {
		Debug.Log("My Flurry adNotAvailableForSpaceEvent: " + adSpace);
		// Space names must match the strings used when fetching. Any other name is only logged.
		if(adSpace.Equals("Happy Face Up - Banner")) {
			// Passing "flurry" tells the selector which network failed. The banner space is not
			// removed here, unlike the interstitial and video spaces.
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowBanner_TryAnother("flurry");
			isBannerVisible = false;
		} else if (adSpace.Equals("Happy Face Up - Interstitial")) {
			FlurryAndroid.removeAd(adSpace);
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("flurry");
			isInterstitialVisible = false;
		} else if (adSpace.Equals("Happy Face Up - Video")) {
			FlurryAndroid.removeAd(adSpace);
		}
	}

	/// <summary>
	/// A failed receive is handled exactly like an unavailable ad, so both paths hand the banner
	/// and interstitial on to another network.
	/// </summary>
	void spaceDidFailToReceiveAdEvent(string adSpace) {
		Debug.Log("My Flurry spaceDidFailToReceiveAdEvent: " + adSpace);
		if(adSpace.Equals("Happy Face Up - Banner")) {
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowBanner_TryAnother("flurry");
			isBannerVisible = false;
		} else if (adSpace.Equals("Happy Face Up - Interstitial")) {
			FlurryAndroid.removeAd(adSpace);
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("flurry");
			isInterstitialVisible = false;
		} else if (adSpace.Equals("Happy Face Up - Video")) {
			FlurryAndroid.removeAd(adSpace);
		}
	}

	void spaceDidReceiveAdEvent(string adSpace) {
		Debug.Log("My Flurry spaceDidReceiveAdEvent: " + adSpace);
		if(adSpace.Equals("Happy Face Up - Banner")) {
			// Displays only on the first receive after a fetch. The video space has no flag and is
			// displayed on every receive.
			if(!isBannerVisible) {
				FlurryAndroid.displayAd("Happy Face Up - Banner", FlurryAdPlacement.Banner_Bottom, 1000);
				isBannerVisible = true;
			}
		} else if (adSpace.Equals("Happy Face Up - Interstitial")) {
			if(!isInterstitialVisible) {
				FlurryAndroid.displayAd("Happy Face Up - Interstitial", FlurryAdPlacement.Interstitial_General, 1000);
				isInterstitialVisible = true;
			}
		} else if (adSpace.Equals("Happy Face Up - Video")) {
			FlurryAndroid.displayAd("Happy Face Up - Video", FlurryAdPlacement.Interstitial_General, 1000);
		}
	}

	void onVideoCompletedEvent(string adSpace) {
		// Removes the video space first, then grants coins through the AdColony manager found at
		// the scene root.
		FlurryAndroid.removeAd(adSpace);
		Debug.Log("My Flurry onVideoCompletedEvent: " + adSpace);

		GameObject.Find ("/AdColonyManager").GetComponent<MyAdColonyManager> ().giveCoinsForPlayingVideo ();
	}

	void onAdClosedEvent(string adSpace) {
		Debug.Log("My Flurry onAdClosedEvent: " + adSpace);
		// Any closed space is removed by name, whichever of the three it was.
		FlurryAndroid.removeAd(adSpace);
	}

	void onApplicationExitEvent(string adSpace) {
		// This and the remaining handlers only log the event.
		Debug.Log("My Flurry onApplicationExitEvent: " + adSpace);
	}

	void onRenderFailedEvent(string adSpace) {
		Debug.Log("My Flurry onRenderFailedEvent: " + adSpace);
	}

	void onAdClickedEvent(string adSpace) {
		Debug.Log("My Flurry onAdClickedEvent: " + adSpace);
	}

	void onAdOpenedEvent(string adSpace) {
		Debug.Log("My Flurry onAdOpenedEvent: " + adSpace);
	}
}
