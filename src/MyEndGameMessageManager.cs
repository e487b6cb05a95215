/*
 * Runs the end-of-game screen: it wires five buttons to handlers, returns to the Start scene on
 * Escape, and shares a screenshot through an Android send intent. Start hides the ad-free purchase
 * button when the saved ad-free flag is 1. Sharing runs as a coroutine: it saves the screen to a
 * file and passes that path to the intent.
 */
using System.Collections;
using UnityEngine;

public class MyEndGameMessageManager : MonoBehaviour {
	
	public GameObject StartButton;
	public GameObject LeaderboardButton;
	public GameObject ShareButton;
	public GameObject HomeButton;
	public GameObject BuyAdFreeButton;

	void Update () {
		// Checked every frame, so Escape leaves this screen at any time.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("Start");
		}
	}

	void Awake() {
		// Assigning onClick replaces any handler already on each button rather than adding
		// another.
		UIEventListener.Get (HomeButton).onClick = HomeButtonOnClick;
		UIEventListener.Get (StartButton).onClick = StartButtonOnClick;
		UIEventListener.Get (LeaderboardButton).onClick = LeaderboardButtonOnClick;
		UIEventListener.Get (ShareButton).onClick = ShareButtonOnClick;
		UIEventListener.Get (BuyAdFreeButton).onClick = BuyAdFreeButtonOnClick;
	}

	void Start() {
		if(MyPlayerPrefsManager.loadAdFree() == 1) {
			HideAdFreeButton ();
		}
	}

	public void HideAdFreeButton() {
		BuyAdFreeButton.SetActive (false);
	}

	void StartButtonOnClick(GameObject receivedGO) {
		// Stores 0 for the new-mode flag before loading InfiniteModePlay. This is the only button
		// that plays no click sound.
		MyPlayerPrefsManager.saveIsNewMode (0);
		Application.LoadLevel("InfiniteModePlay");
	}
	
	void HomeButtonOnClick(GameObject receivedGO) {
		// Managers are found by root path on each click, so a SoundManager object must exist at
		// the scene root or this lookup fails.
		GameObject.Find("/SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		Application.LoadLevel("Start");
	}
	
	void ShareButtonOnClick(GameObject receivedGO) {
		GameObject.Find("/SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		StartCoroutine (CaptureAndShare ());
	}
	
	void LeaderboardButtonOnClick(GameObject receivedGO) {
		GameObject.Find("/SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		GameObject.Find("/GooglePlayServicesManager").GetComponent<MyGooglePlayServicesManager>().ShowLeaderboard();
	}

	void BuyAdFreeButtonOnClick(GameObject receivedGO) {
		GameObject.Find("/SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		GameObject.Find("/BuyAdFreeManager").GetComponent<MyBuyAdFreeManager>().PurchaseAdFreePack();
	}

	IEnumerator CaptureAndShare() {
		// The screen can be read only once the frame is drawn.
		yield return new WaitForEndOfFrame();
		// save screenshot
		string path = SaveScreenshot();

		// share
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + path);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		// Started from Unity's current activity. The coroutine ends here without waiting for the
		// share.
		currentActivity.Call("startActivity", intentObject);
	}

	string SaveScreenshot()
	{
		// Reads the whole screen into an RGB24 texture without mipmaps and encodes it as PNG. The
		// texture is destroyed once the bytes are held. The file is written under
		// persistentDataPath, replacing any earlier file of that name.
		Texture2D screenTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
		screenTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0,false);
		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);

		string destination = System.IO.Path.Combine(Application.persistentDataPath, "dratavan_screen.png");
		System.IO.File.WriteAllBytes(destination, dataToSave);
		return destination;
	}
}
