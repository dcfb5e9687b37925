/*
 * Drives the ad library. init starts it once, registers static listeners for rewarded-video and
 * interstitial ads, and fetches an ad for the default tag of each kind. The listeners pause game
 * audio while an ad shows, resume it and fetch again on hide, and retry after a failed fetch. A
 * completed rewarded video asks the server to grant coins before adfinished is set.
 */
using System.Collections;
using UnityEngine;

public class ValriRixManager : Singleton<ValriRixManager> {
	private bool initialized = false;
	public bool adfinished = false;

	protected ValriRixManager() { }

	public void init() {
		// The flag means repeated init calls start the library only once.
		if (!initialized) {
			initialized = true;
			Debug.Log ("ValriRixManager Init");
			adsInit ();
			Debug.Log ("ValriRixManager Initialized");
		}
	}

	private void adsInit() {
		HeyzapAds.start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		
		HZIncentivizedAd.setDisplayListener (VideoAdDisplayListener);
			HZInterstitialAd.setDisplayListener(InterstitialAdDisplayListener);

		HZIncentivizedAd.fetch ("default");
		HZInterstitialAd.fetch ("default");
	}

	/// <summary>
	/// The callbacks are static, so they reach instance state, including starting the reward
	/// coroutine, through the singleton.
	/// </summary>
	public static void VideoAdDisplayListener( string adState, string adTag ) {
		if( adState.Equals("show") )
			Singleton<AudioManager>.Instance.pause(true);
		if( adState.Equals("hide")) {
			HZIncentivizedAd.fetch("default");
			Singleton<AudioManager>.Instance.pause(false);
		}
		if( adState.Equals("click") )
			{ }
		if( adState.Equals("failed") )
			{ }
		if( adState.Equals("available") )
			{ }
		if( adState.Equals("fetch_failed") )
			HZIncentivizedAd.fetch("default");
		if( adState.Equals("incentivized_result_complete") ) {
			Singleton<ValriRixManager>.Instance.StartCoroutine(Singleton<ValriRixManager>.Instance.rewardUser());
		}
		if( adState.Equals("incentivized_result_incomplete") ) {
			// An incomplete video still sets adfinished, but no reward is requested.
			Singleton<ValriRixManager>.Instance.adfinished = true;
		}
	}

	IEnumerator rewardUser() {
		yield return StartCoroutine (Singleton<Server_api>.Instance.adreward_win_coins());
		Singleton<ValriRixManager>.Instance.adfinished = true;
	}

	public static void InterstitialAdDisplayListener(string adState, string adTag) {
		if( adState.Equals("show") )
			Singleton<AudioManager>.Instance.pause(true);
		if( adState.Equals("hide") ) {
			HZInterstitialAd.fetch("default");
			Singleton<AudioManager>.Instance.pause(false);
		}
		if( adState.Equals("click") )
		{ }
		if( adState.Equals("failed") )
		{ }
		if( adState.Equals("available") )
		{ }
		if( adState.Equals("fetch_failed") )
			HZInterstitialAd.fetch("default");
		if( adState.Equals("audio_starting") )
		{ }
		if( adState.Equals("audio_finished") )
		{ }
	}

	public bool showIncentivedVideoAd() {
		if (HZIncentivizedAd.isAvailable ("default")) {
			// adfinished is cleared before showing so a caller can wait for a listener to set it
			// again. When no rewarded ad is loaded, nothing is shown and false is returned.
			adfinished = false;
			HZIncentivizedAd.show ("default");
			return true;
		}
		return false;
	}

	public void showAd() {
		if (HZInterstitialAd.isAvailable("default")) {
			HZInterstitialAd.show ("default");
		}
	}
}
