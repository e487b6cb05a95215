/*
 * Static wrappers over three PlayerPrefs int keys: AdFree, IsNewMode and Coins. A missing AdFree
 * or Coins reads as 0, and AdFree 1 marks the pack as bought.
 */
using UnityEngine;

public class MyPlayerPrefsManager {

	public static int loadAdFree () {
		return PlayerPrefs.GetInt ("AdFree", 0);
	}

	public static void saveAdFree (int value) {
		PlayerPrefs.SetInt ("AdFree", value);
	}

	public static void saveIsNewMode (int value) {
		PlayerPrefs.SetInt ("IsNewMode", value);
	}

	public static int loadCoins () {
		return PlayerPrefs.GetInt ("Coins", 0);
	}

	public static void saveCoins (int value) {
		PlayerPrefs.SetInt ("Coins", value);
	}
}
