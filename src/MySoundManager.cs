/*
 * Plays the click through the AudioSource on this same object.
 */
using UnityEngine;

public class MySoundManager : MonoBehaviour {

	public void PlaySoundClick () {
		Debug.Log("My SoundManager PlaySoundClick");
		GetComponent<AudioSource>().Play();
	}
}
