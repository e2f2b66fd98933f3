// Ad plug-in stand-in: keeps banner and interstitial state and reports each call as an "ad" line. Nothing loads by itself:
// the host or a test raises the loaded/failed events with the AdMobAndroidManager.Raise* methods.
using System;
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroidManager {
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	public static void RaiseReceivedAd() {
		AdMobAndroid.bannerLoaded = true;
		if (receivedAdEvent != null) receivedAdEvent();
	}

	public static void RaiseFailedToReceiveAd(string error) {
		if (failedToReceiveAdEvent != null) failedToReceiveAdEvent(error);
	}

	public static void RaiseInterstitialReceived() {
		AdMobAndroid.interstitialLoaded = true;
		if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent();
	}

	public static void RaiseInterstitialFailed(string error) {
		if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(error);
	}
}

public static class AdMobAndroid {
	public static bool bannerCreated, bannerHidden, bannerLoaded;
	public static bool interstitialRequested, interstitialLoaded;

	public static void init(string publisherId) {
		Engine.Emit("ad", "call", "init", "id", publisherId);
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) {
		bannerCreated = true;
		bannerHidden = false;
		bannerLoaded = false;
		Engine.Emit("ad", "call", "createBanner", "type", type, "placement", placement);
	}

	public static void refreshAd() {
		Engine.Emit("ad", "call", "refreshAd");
	}

	public static void hideBanner(bool hide) {
		bannerHidden = hide;
		Engine.Emit("ad", "call", "hideBanner", "hide", hide);
	}

	public static void requestInterstital(string publisherId) {
		interstitialRequested = true;
		Engine.Emit("ad", "call", "requestInterstitial", "id", publisherId);
	}

	/// <summary>
	/// Nothing is shown here: the call is only reported, with whether an interstitial had been
	/// raised as loaded. Both flags are then cleared, so a later display reports loaded false until
	/// RaiseInterstitialReceived runs again.
	/// </summary>
	public static void displayInterstital() {
		Engine.Emit("ad", "call", "displayInterstitial", "loaded", interstitialLoaded);
		interstitialRequested = interstitialLoaded = false;
	}
}
