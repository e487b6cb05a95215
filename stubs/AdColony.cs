// Stand-in for the AdColony video ads plugin: no ad network can be reached here, so a video is
// available only when the host says so, and the host raises the video-finished callback.
using System;
using UnityEngine;

public static class AdColony {
	public static bool videoAvailable;
	// Raised when a video ends: true when the ad was shown.
	public static Action<bool> OnVideoFinished;

	public static void Configure (string appVersion, string appId, params string[] zoneIds) {
		Debug.Log("AdColony Configure: " + appId);
	}

	public static bool IsVideoAvailable (string zoneId) { return videoAvailable; }

	public static void ShowVideoAd (string zoneId) {
		Debug.Log("AdColony ShowVideoAd: " + zoneId);
	}
}
