/*
 * Plays AdColony's videos and pays coinsForVideo coins when a rewarded one finishes shown.
 * OnEnable hooks the static OnVideoFinished callback and OnDisable unhooks it, so a destroyed
 * scene leaves no handler. verifyIfPlayVideo sets isRewardedVideoPlaying before a rewarded video
 * starts, and the callback pays only while that flag is set, then clears it.
 */
using UnityEngine;

// AdColony's videos. A rewarded video, AdColony's or Flurry's, pays coins.
public class MyAdColonyManager : MonoBehaviour {

	private int coinsForVideo = 10;
	private bool isRewardedVideoPlaying = false;

	void OnEnable() {
		AdColony.OnVideoFinished += OnVideoFinished;
	}

	void OnDisable() {
		AdColony.OnVideoFinished -= OnVideoFinished;
	}

	void Start () {
		AdColony.Configure ("1.0", "YOUR_ADCOLONY_APP_ID", "YOUR_ADCOLONY_VIDEO_ZONE", "YOUR_ADCOLONY_INTERSTITIAL_ZONE");
	}

	// Plays AdColony's own video when it has one ready, and then Flurry is not asked.
	public bool verifyIfPlayVideo () {
		if(AdColony.IsVideoAvailable ("YOUR_ADCOLONY_VIDEO_ZONE")) {
			isRewardedVideoPlaying = true;
			AdColony.ShowVideoAd ("YOUR_ADCOLONY_VIDEO_ZONE");
			// False tells the caller not to fetch a video elsewhere; true means AdColony has none
			// ready.
			return false;
		}
		return true;
	}

	public void ShowInterstitial () {
		if(AdColony.IsVideoAvailable ("YOUR_ADCOLONY_INTERSTITIAL_ZONE")) {
			// Clearing the flag keeps an interstitial's finish from paying coins.
			isRewardedVideoPlaying = false;
			AdColony.ShowVideoAd ("YOUR_ADCOLONY_INTERSTITIAL_ZONE");
		}
	}

	public void giveCoinsForPlayingVideo () {
		// Adds to the saved total, e.g. 30 saved coins become 40.
		MyPlayerPrefsManager.saveCoins (MyPlayerPrefsManager.loadCoins () + coinsForVideo);
		Debug.Log("My AdColony giveCoinsForPlayingVideo: " + MyPlayerPrefsManager.loadCoins ());
	}

	void OnVideoFinished(bool adShown) {
		Debug.Log("My AdColony OnVideoFinished: " + adShown);
		if(adShown && isRewardedVideoPlaying) {
			giveCoinsForPlayingVideo ();
		}
		// Cleared even when the ad was not shown, so a later finish of another kind pays nothing.
		isRewardedVideoPlaying = false;
	}
}
