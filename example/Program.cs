// The start: does the engine's part and no more, and prints what each job did.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds one scene at a time and drives the engine's messages to it. Each builder opens a fresh
/// scene, adds and wires the scripts, then calls Begin, so Awake, OnEnable and Start see filled
/// fields.
/// </summary>
public static class Scene {
	// Loading a scene destroys the objects of the one before, on a 1080 x 1920 screen.
	static void Open () {
		// ToArray is needed because Destroy removes each object from GameObject.scene, and
		// changing a List while enumerating it throws. Destroy also sends OnDisable, so the old
		// scripts unhook their static events.
		Array.ForEach(GameObject.scene.ToArray(), GameObject.Destroy);
		// These sizes set Camera.aspect to 1080/1920 = 0.5625.
		Screen.width = 1080;
		Screen.height = 1920;
	}

	// Each public GameObject or Transform field gets a new object of its name.
	static void Wire (MonoBehaviour script) {
		// GetFields() returns only public fields; fields of any other type are left as they are.
		// Each new object joins the scene under its field's name, which is what later lookups by
		// name such as Find("LeftLimit") rely on.
		foreach(FieldInfo field in script.GetType().GetFields()) {
			if(field.FieldType == typeof(GameObject)) field.SetValue(script, new GameObject(field.Name));
			if(field.FieldType == typeof(Transform)) field.SetValue(script, new GameObject(field.Name).transform);
		}
	}

	public static void Send (string message) {
		// Goes over a copy, so a handler may add or destroy objects. Objects added during the pass
		// miss this message, and inactive objects still get it.
		foreach(GameObject go in GameObject.scene.ToArray()) go.SendMessage(message);
	}

	static void Begin () {
		// Every object gets Awake before any gets OnEnable, and Start comes last.
		Send("Awake");
		Send("OnEnable");
		Send("Start");
	}

	// The frame with the tap is drawn, then the waiting routines go on.
	public static void Tap (GameObject button) {
		// The button's components get OnClick, e.g. a UIEventListener, which calls its onClick
		// delegate.
		button.SendMessage("OnClick");
		// frameDrawn is set while the routines resume, so a ReadPixels call inside them does not
		// throw.
		Texture2D.frameDrawn = true;
		// Each routine moves on once past its first yield. The list is then cleared, so a routine
		// that yields again is dropped.
		MonoBehaviour.waiting.ForEach(routine => routine.MoveNext());
		MonoBehaviour.waiting.Clear();
		Texture2D.frameDrawn = false;
	}

	public static void Press (KeyCode key) {
		// The key counts as pressed for this single Update pass only, then is reset.
		Input.keyDown = key;
		Send("Update");
		Input.keyDown = KeyCode.None;
	}

	public static void Climb (Transform player, float dy, int frames) {
		// Moves the player by dy before each Update; e.g. dy 0.1 over 60 frames lifts it 6 units.
		for(int frame = 0; frame < frames; frame++) {
			player.position = player.position + new Vector3(0, dy, 0);
			Send("Update");
		}
	}

	static T CameraScene<T> () where T : MonoBehaviour, new() {
		Open();
		GameObject camera = new GameObject("Main Camera");
		// The Camera goes on before the manager, so the manager's camera lookup finds it.
		camera.AddComponent<Camera>();
		T manager = camera.AddComponent<T>();
		Wire(manager);
		// Both limits exist only because Wire created objects named after the manager's LeftLimit
		// and RightLimit fields; each gets a 100-wide sprite.
		GameObject.Find("LeftLimit").AddComponent<UISprite>().width = 100;
		GameObject.Find("RightLimit").AddComponent<UISprite>().width = 100;
		// Begin is left to the caller, so it can add scripts or set fields before Awake and Start.
		return manager;
	}

	public static MyCameraManager InfiniteMode () {
		MyCameraManager manager = CameraScene<MyCameraManager>();
		// Each block gets a MyHorizontalBlockManager whose Diamond field Wire fills with a new
		// object.
		foreach(GameObject block in new[] { manager.HorizontalBlock1, manager.HorizontalBlock2, manager.HorizontalBlock3 })
			Wire(block.AddComponent<MyHorizontalBlockManager>());
		Begin();
		return manager;
	}

	public static MyCamera_NewModeManager NewMode (bool onlyUp) {
		MyCamera_NewModeManager manager = CameraScene<MyCamera_NewModeManager>();
		// Set before Begin so that Start already sees it.
		manager.OnlyUp = onlyUp;
		Begin();
		return manager;
	}

	public static MyEndGameMessageManager EndGame () {
		Open();
		// The AudioSource is added first because MySoundManager plays through
		// GetComponent<AudioSource>(). The object names here are the ones scripts and tests look
		// up with Find.
		new GameObject("SoundManager").AddComponent<AudioSource>().gameObject.AddComponent<MySoundManager>();
		new GameObject("GooglePlayServicesManager").AddComponent<MyGooglePlayServicesManager>();
		new GameObject("BuyAdFreeManager").AddComponent<MyBuyAdFreeManager>();
		// The name "EndGameMessage" is what MyBuyAdFreeManager finds after a purchase.
		MyEndGameMessageManager screen = new GameObject("EndGameMessage").AddComponent<MyEndGameMessageManager>();
		Wire(screen);
		Begin();
		return screen;
	}

	public static MyFlurryManager Ads () {
		Open();
		// With no AdColony video ready, video requests go to Flurry until a step sets this to
		// true.
		AdColony.videoAvailable = false;
		// MyAdNetworkSelectManager finds this object as "/AdColonyManager"; Find trims the leading
		// slash.
		new GameObject("AdColonyManager").AddComponent<MyAdColonyManager>();
		MyFlurryManager flurry = new GameObject("FlurryManager").AddComponent<MyFlurryManager>();
		Wire(flurry);
		// AdNetworkSelectManager is a GameObject field that Wire filled; the fallback script goes
		// on it.
		flurry.AdNetworkSelectManager.AddComponent<MyAdNetworkSelectManager>();
		Begin();
		return flurry;
	}
}

public static class Program {
	static void Main () {
		Console.WriteLine("== 1, 2. Infinite-mode camera and block recycling");
		MyCameraManager infinite = Scene.InfiniteMode();
		Console.WriteLine("Limits " + infinite.LeftLimit.transform.position + ", " + infinite.RightLimit.transform.position);
		GameObject[] blocks = { infinite.HorizontalBlock1, infinite.HorizontalBlock2, infinite.HorizontalBlock3 };
		GameObject[] diamonds = Array.ConvertAll(blocks, block => block.GetComponent<MyHorizontalBlockManager>().Diamond);
		for(int frame = 0; frame < 300; frame++) {
			// All diamonds are hidden first, so any diamond active after the frame was shown
			// during it, which marks its block as moved.
			Array.ForEach(diamonds, diamond => diamond.SetActive(false));
			// 300 frames at 0.1 raise the player 30 units.
			Scene.Climb(infinite.Player, 0.1f, 1);
			for(int i = 0; i < 3; i++)
				if(diamonds[i].activeSelf) Console.WriteLine(blocks[i].name + " to " + blocks[i].transform.position + " (camera " + infinite.transform.position + "), diamond shown");
		}
		// A 5-unit fall; the printed camera position shows whether the camera followed it down.
		Scene.Climb(infinite.Player, -0.1f, 50);
		Console.WriteLine("Player fell to " + infinite.Player.position + ", camera " + infinite.transform.position);

		// Each NewMode call opens a fresh scene, destroying the previous mode's objects.
		foreach(bool onlyUp in new[] { false, true }) {
			MyCamera_NewModeManager newMode = Scene.NewMode(onlyUp);
			Console.WriteLine("== 3. New-mode camera, OnlyUp " + onlyUp + ": limits " + newMode.LeftLimit.transform.position + ", " + newMode.RightLimit.transform.position);
			// 60 frames up at 0.1 (6 units), then 60 down at 0.2 (12 units), ending 6 units below
			// the start.
			foreach(float dy in new[] { 0.1f, -0.2f }) {
				Scene.Climb(newMode.Player, dy, 60);
				Console.WriteLine("Player " + newMode.Player.position + ", camera " + newMode.transform.position);
			}
		}

		MyEndGameMessageManager screen = Scene.EndGame();
		Scene.Press(KeyCode.Escape);
		Console.WriteLine("== 5. Back key: level " + Application.loadedLevelName);
		Scene.Tap(screen.StartButton);
		Console.WriteLine("== 4. Play again: IsNewMode " + PlayerPrefs.GetInt("IsNewMode", -1) + ", level " + Application.loadedLevelName);
		Scene.Tap(screen.HomeButton);
		Console.WriteLine("== 5. Home button: level " + Application.loadedLevelName);
		Console.WriteLine("== 6. Leaderboard");
		Scene.Tap(screen.LeaderboardButton);
		Console.WriteLine("== 7. Share");
		Scene.Tap(screen.ShareButton);
		// The folder is a fixed temp path that is never cleared here, so files from earlier runs
		// are listed too.
		Console.WriteLine("Saved: " + string.Join(", ", Directory.GetFiles(Application.persistentDataPath, "*.png")));
		Console.WriteLine("== 8. Buy ad-free");
		Scene.Tap(screen.BuyAdFreeButton);
		// The purchase here always raises purchaseFailedEvent, so AdFree keeps its value and the
		// button stays shown.
		Console.WriteLine("Ad-free " + MyPlayerPrefsManager.loadAdFree() + ", button shown " + screen.BuyAdFreeButton.activeSelf);

		MyFlurryManager flurry = Scene.Ads();
		// Copying the delegate keeps the handlers subscribed at this moment, after Begin has run
		// OnEnable.
		Action<string> received = FlurryAndroidManager.spaceDidReceiveAdEvent;
		Console.WriteLine("== 9. Banner: Empty, then one received twice");
		flurry.ShowBanner(MyBannerSizeEnum.Empty);
		flurry.ShowBanner(MyBannerSizeEnum.Banner_320x50);
		// fetchAdsForSpace records its space, so the program can answer as the network would.
		string banner = FlurryAndroid.lastFetchedSpace;
		received(banner);
		// A second receipt of the same space; the tests expect only one displayAd for it.
		received(banner);
		flurry.DestroyBanner();
		Console.WriteLine("== 10. Interstitial received twice");
		flurry.ShowInterstitial();
		string interstitial = FlurryAndroid.lastFetchedSpace;
		received(interstitial);
		received(interstitial);
		FlurryAndroidManager.onAdClosedEvent(interstitial);
		Console.WriteLine("== 11. No banner, interstitial or video");
		flurry.ShowBanner(MyBannerSizeEnum.Banner_320x50);
		FlurryAndroidManager.adNotAvailableForSpaceEvent(banner);
		// With an AdColony video ready, the failed interstitial falls back to AdColony's
		// interstitial zone.
		AdColony.videoAvailable = true;
		flurry.ShowInterstitial();
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent(interstitial);
		// Turned off so that PlayVideo fetches from Flurry, whose failure is then raised.
		AdColony.videoAvailable = false;
		flurry.PlayVideo();
		string video = FlurryAndroid.lastFetchedSpace;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent(video);
		Console.WriteLine("== 12. Video from Flurry, then AdColony");
		flurry.PlayVideo();
		received(video);
		FlurryAndroidManager.onVideoCompletedEvent(video);
		// Now AdColony's video zone plays instead of a Flurry fetch, and the finish with true pays
		// the coins.
		AdColony.videoAvailable = true;
		flurry.PlayVideo();
		AdColony.OnVideoFinished(true);
	}
}
