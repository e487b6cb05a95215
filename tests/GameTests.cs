/*
 * xUnit tests that build each scene through Scene, drive frames, taps, key presses and plugin
 * events, then check positions, saved prefs, the loaded level and the log. The scene list,
 * PlayerPrefs, plugin events and AdColony.videoAvailable are static and shared. For that reason
 * parallel runs are turned off, and tests read coins first or reset AdFree before relying on them.
 * The constructor routes Console into a private writer, and Logged reads what Debug.Log printed
 * there.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the scripts in the example's own scenes, as the start joins them.
public class GameTests {
	// Half the view's width, and half of a 100-wide sprite scaled to 150 of 1920 pixels (10 units).
	const float LimitX = 2.8125f + 75f / 192f;

	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so each test logs into a fresh writer.
	/// </summary>
	public GameTests () { Console.SetOut(log); }

	// What the scripts and the stand-ins logged since the last call.
	string Logged () {
		string text = log.ToString();
		// Clearing means the next call sees only text logged after this one.
		log.GetStringBuilder().Clear();
		return text;
	}

	/// <summary>
	/// Each EndGame scene makes a new AudioSource, so this is true only if a click played in the
	/// current scene.
	/// </summary>
	static bool ClickPlayed () { return GameObject.Find("/SoundManager").GetComponent<AudioSource>().isPlaying; }

	[Fact]
	public void InfiniteCameraSetsTheLimitsAndNeverScrollsDown () {
		MyCameraManager camera = Scene.InfiniteMode();
		// LimitX is 5 × 1080/1920 = 2.8125 plus 75/192 ≈ 0.3906, about 3.2031. Precision 3
		// compares to three decimals.
		Assert.Equal(-LimitX, camera.LeftLimit.transform.position.x, 3);
		Assert.Equal(LimitX, camera.RightLimit.transform.position.x, 3);
		float last = 0;
		for(int frame = 0; frame < 180; frame++) {
			// 60 frames up by 0.1 (6 units), then 120 frames down.
			Scene.Climb(camera.Player, frame < 60 ? 0.1f : -0.1f, 1);
			Assert.True(camera.transform.position.y >= last);
			last = camera.transform.position.y;
		}
		// Ending between 5 and 6 means the camera followed most of the 6-unit climb and stayed
		// there.
		Assert.InRange(last, 5f, 6f);
	}

	[Fact]
	public void PassingTheLastBlockMovesTheNextAboveTheView () {
		MyCameraManager camera = Scene.InfiniteMode();
		// Expected order of moves: passing block 1 moves block 2 above the view, then 3, then 1,
		// then 2 again. The short blocks 5, 6, 4 and 5 move with them.
		GameObject[] blocks = { camera.HorizontalBlock2, camera.HorizontalBlock3, camera.HorizontalBlock1, camera.HorizontalBlock2 };
		GameObject[] shortBlocks = { camera.ShortBlock5, camera.ShortBlock6, camera.ShortBlock4, camera.ShortBlock5 };
		GameObject passed = camera.HorizontalBlock1;
		for(int i = 0; i < blocks.Length; i++) {
			GameObject diamond = blocks[i].GetComponent<MyHorizontalBlockManager>().Diamond;
			// Hidden first, so being active after Update proves the move showed the diamond again.
			diamond.SetActive(false);
			camera.Player.position = passed.transform.position + new Vector3(0, 0.1f, 0);
			Scene.Send("Update");
			// The world y at the top of the view: viewport y 1 is camera y plus orthographicSize
			// 5.
			float top = camera.camera.ViewportToWorldPoint(new Vector3(0.5f, 1f, 0)).y;
			Assert.True(blocks[i].transform.position.y > top);
			// 5.625 is the full view width (10 × 0.5625), so x must stay within ±1.125.
			Assert.InRange(blocks[i].transform.position.x, -0.2f * 5.625f, 0.2f * 5.625f);
			Assert.True(shortBlocks[i].transform.position.y > top);
			Assert.True(diamond.activeSelf);
			passed = blocks[i];
		}
		Vector3 next = camera.HorizontalBlock3.transform.position;
		// Just below the block passed last, nothing may move.
		camera.Player.position = passed.transform.position - new Vector3(0, 0.1f, 0);
		Scene.Send("Update");
		Assert.Equal(next, camera.HorizontalBlock3.transform.position);
	}

	[Fact]
	public void NewModeCameraFollowsDownOnlyWithoutOnlyUp () {
		foreach(bool onlyUp in new[] { false, true }) {
			MyCamera_NewModeManager camera = Scene.NewMode(onlyUp);
			Assert.Equal(-LimitX, camera.LeftLimit.transform.position.x, 3);
			Scene.Climb(camera.Player, 0.1f, 60);
			// The player ends 6 units below its start. With OnlyUp the camera must stay above 5;
			// without it, the camera must follow below -5.
			Scene.Climb(camera.Player, -0.1f, 120);
			Assert.True(onlyUp ? camera.transform.position.y > 5f : camera.transform.position.y < -5f);
		}
	}

	[Fact]
	public void PlayAgainSavesInfiniteModeAndLoadsIt () {
		MyEndGameMessageManager screen = Scene.EndGame();
		// Set to 1 first, so reading 0 afterwards proves the tap wrote it.
		MyPlayerPrefsManager.saveIsNewMode(1);
		Scene.Tap(screen.StartButton);
		Assert.Equal(0, PlayerPrefs.GetInt("IsNewMode", -1));
		Assert.Equal("InfiniteModePlay", Application.loadedLevelName);
	}

	[Fact]
	public void HomeButtonAndBackKeyLoadStart () {
		MyEndGameMessageManager screen = Scene.EndGame();
		// Cleared, so a plain Update with no key must leave it null.
		Application.loadedLevelName = null;
		Scene.Send("Update");
		Assert.Null(Application.loadedLevelName);
		Scene.Press(KeyCode.Escape);
		Assert.Equal("Start", Application.loadedLevelName);
		Application.loadedLevelName = null;
		Scene.Tap(screen.HomeButton);
		Assert.True(ClickPlayed());
		Assert.Equal("Start", Application.loadedLevelName);
	}

	[Fact]
	public void LeaderboardButtonClicksAndShowsIt () {
		Scene.Tap(Scene.EndGame().LeaderboardButton);
		Assert.Contains("ShowLeaderboardUI", Logged());
		Assert.True(ClickPlayed());
	}

	[Fact]
	public void ShareSavesAPngAndStartsTheShareIntentWithIt () {
		MyEndGameMessageManager screen = Scene.EndGame();
		// Old PNGs are removed, so exactly one new file must appear.
		Array.ForEach(Directory.GetFiles(Application.persistentDataPath, "*.png"), File.Delete);
		Scene.Tap(screen.ShareButton);
		string file = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
		// These are the first four bytes of the PNG signature.
		Assert.Equal(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, File.ReadAllBytes(file)[..4]);
		// The text is the Android call log printed by AndroidJavaObject.ToString, with the calls
		// in braces joined by "; ".
		Assert.Contains("currentActivity.startActivity(android.content.Intent {setAction(android.content.Intent.ACTION_SEND); "
			+ "putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse(file://" + file + ")); setType(image/png)})", Logged());
		Assert.True(ClickPlayed());
	}

	[Fact]
	public void OnlyABoughtAdFreePackSavesItAndHidesTheBuyButton () {
		// Reset, since PlayerPrefs carry over between tests in one process.
		MyPlayerPrefsManager.saveAdFree(0);
		MyEndGameMessageManager screen = Scene.EndGame();
		Scene.Tap(screen.BuyAdFreeButton);
		Assert.Contains("purchaseProduct: ad_free", Logged());
		Assert.True(ClickPlayed());
		// Any other SKU must change neither the pref nor the button.
		GoogleIABManager.purchaseSucceededEvent("another_pack");
		Assert.Equal(0, MyPlayerPrefsManager.loadAdFree());
		Assert.True(screen.BuyAdFreeButton.activeSelf);
		GoogleIABManager.purchaseSucceededEvent("ad_free");
		Assert.Equal(1, MyPlayerPrefsManager.loadAdFree());
		Assert.False(screen.BuyAdFreeButton.activeSelf);
		// A fresh end-game scene also starts with the button hidden once AdFree is 1.
		Assert.False(Scene.EndGame().BuyAdFreeButton.activeSelf);
	}

	[Fact]
	public void FlurryStartsItsSessionFetchesAndDisplaysTheBannerOnceAndRemovesEveryHandler () {
		MyFlurryManager flurry = Scene.Ads();
		Assert.Contains("onStartSession", Logged());
		// Every public event field must have a handler after Begin and be null after OnDisable, so
		// each subscription is removed.
		FieldInfo[] events = typeof(FlurryAndroidManager).GetFields();
		Assert.All(events, e => Assert.NotNull(e.GetValue(null)));
		flurry.ShowBanner(MyBannerSizeEnum.Empty);
		// An Empty banner must log nothing at all.
		Assert.Equal("", Logged());
		flurry.ShowBanner(MyBannerSizeEnum.Banner_320x50);
		string banner = FlurryAndroid.lastFetchedSpace;
		Assert.Contains("fetchAdsForSpace: " + banner + ", Banner_Bottom", Logged());
		FlurryAndroidManager.spaceDidReceiveAdEvent(banner);
		FlurryAndroidManager.spaceDidReceiveAdEvent(banner);
		flurry.DestroyBanner();
		string logged = Logged();
		// Two receipts for the space must display it only once.
		Assert.Single(Regex.Matches(logged, "displayAd: " + banner));
		Assert.Contains("removeAd: " + banner, logged);
		// Sends OnDisable to every object without destroying any of them.
		Scene.Send("OnDisable");
		Assert.All(events, e => Assert.Null(e.GetValue(null)));
	}

	[Fact]
	public void InterstitialIsDisplayedOncePerFetchAndRemovedWhenClosed () {
		MyFlurryManager flurry = Scene.Ads();
		flurry.ShowInterstitial();
		string interstitial = FlurryAndroid.lastFetchedSpace;
		// Drops the fetch's log, so the next check sees only what the events did.
		Logged();
		FlurryAndroidManager.spaceDidReceiveAdEvent(interstitial);
		FlurryAndroidManager.spaceDidReceiveAdEvent(interstitial);
		FlurryAndroidManager.onAdClosedEvent(interstitial);
		string logged = Logged();
		Assert.Single(Regex.Matches(logged, "displayAd: " + interstitial + ", Interstitial_General"));
		Assert.Contains("removeAd: " + interstitial, logged);
		// After the close, a new fetch and receipt must display again.
		flurry.ShowInterstitial();
		FlurryAndroidManager.spaceDidReceiveAdEvent(interstitial);
		Assert.Contains("displayAd", Logged());
	}

	[Fact]
	public void NoFlurryBannerOrInterstitialTriesAnotherNetworkButAFailedVideoIsOnlyRemoved () {
		MyFlurryManager flurry = Scene.Ads();
		int coins = MyPlayerPrefsManager.loadCoins();
		// Both failure events must lead to the same results.
		foreach(Action<string> noAd in new[] { FlurryAndroidManager.adNotAvailableForSpaceEvent, FlurryAndroidManager.spaceDidFailToReceiveAdEvent }) {
			flurry.ShowBanner(MyBannerSizeEnum.Banner_320x50);
			noAd(FlurryAndroid.lastFetchedSpace);
			// With AdColony ready, the interstitial falls back to AdColony's interstitial zone.
			// Its finish with true must pay nothing, because it is not a rewarded video.
			AdColony.videoAvailable = true;
			flurry.ShowInterstitial();
			noAd(FlurryAndroid.lastFetchedSpace);
			AdColony.OnVideoFinished(true);
			Assert.Equal(coins, MyPlayerPrefsManager.loadCoins());
			string logged = Logged();
			Assert.Contains("ShowBanner_TryAnother", logged);
			Assert.Contains("AdColony ShowVideoAd: YOUR_ADCOLONY_INTERSTITIAL_ZONE", logged);
			// No AdColony video, so PlayVideo fetches from Flurry. The failure must remove that ad
			// and try no other network.
			AdColony.videoAvailable = false;
			flurry.PlayVideo();
			noAd(FlurryAndroid.lastFetchedSpace);
			logged = Logged();
			Assert.Contains("removeAd: " + FlurryAndroid.lastFetchedSpace, logged);
			Assert.DoesNotContain("TryAnother", logged);
		}
	}

	[Fact]
	public void RewardedVideoComesFromFlurryOnlyWhenAdColonyHasNoneAndPaysCoins () {
		MyFlurryManager flurry = Scene.Ads();
		int coins = MyPlayerPrefsManager.loadCoins();
		flurry.PlayVideo();
		string video = FlurryAndroid.lastFetchedSpace;
		FlurryAndroidManager.spaceDidReceiveAdEvent(video);
		// Completing the video pays coinsForVideo, 10 coins.
		FlurryAndroidManager.onVideoCompletedEvent(video);
		string logged = Logged();
		Assert.Contains("fetchAdsForSpace: " + video, logged);
		Assert.Contains("displayAd: " + video, logged);
		Assert.Equal(coins + 10, MyPlayerPrefsManager.loadCoins());
		AdColony.videoAvailable = true;
		Logged();
		flurry.PlayVideo();
		logged = Logged();
		// With AdColony ready, Flurry must not be fetched.
		Assert.DoesNotContain("fetchAdsForSpace", logged);
		Assert.Contains("AdColony ShowVideoAd: YOUR_ADCOLONY_VIDEO_ZONE", logged);
		// A finish that was not shown pays nothing; the next, shown, finish pays 10 more, 20 in
		// all.
		AdColony.OnVideoFinished(false);
		Assert.Equal(coins + 10, MyPlayerPrefsManager.loadCoins());
		flurry.PlayVideo();
		AdColony.OnVideoFinished(true);
		Assert.Equal(coins + 20, MyPlayerPrefsManager.loadCoins());
	}
}
