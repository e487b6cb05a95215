/*
 * Opens the leaderboard through Unity's Social API, after logging.
 */
using UnityEngine;

public class MyGooglePlayServicesManager : MonoBehaviour {

	public void ShowLeaderboard () {
		Debug.Log("My GooglePlayServices ShowLeaderboard");
		Social.ShowLeaderboardUI();
	}
}
