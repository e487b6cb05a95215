// Stand-in for the Flurry ads plugin for Android: no ad network can be reached here, so each call
// only logs what it was asked, and the host raises the events as the network would.
using System;
using UnityEngine;

public enum FlurryAdPlacement { Banner_Bottom, Interstitial_General }

public static class FlurryAndroid {
	// The space of the last fetch, for the host to answer.
	public static string lastFetchedSpace;

	public static void onStartSession (string apiKey, bool enableAds, bool enableTestAds) {
		Debug.Log("Flurry onStartSession: " + apiKey);
	}

	public static void fetchAdsForSpace (string adSpace, FlurryAdPlacement placement) {
		Debug.Log("Flurry fetchAdsForSpace: " + adSpace + ", " + placement);
		lastFetchedSpace = adSpace;
	}

	public static void displayAd (string adSpace, FlurryAdPlacement placement, long timeout) {
		Debug.Log("Flurry displayAd: " + adSpace + ", " + placement);
	}

	public static void removeAd (string adSpace) {
		Debug.Log("Flurry removeAd: " + adSpace);
	}
}

public static class FlurryAndroidManager {
	public static Action<string> adAvailableForSpaceEvent, adNotAvailableForSpaceEvent, onAdClosedEvent, onApplicationExitEvent, onRenderFailedEvent,
		spaceDidFailToReceiveAdEvent, spaceDidReceiveAdEvent, onAdClickedEvent, onAdOpenedEvent, onVideoCompletedEvent;
}
