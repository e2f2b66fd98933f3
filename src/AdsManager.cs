/*
 * Keeps one persistent banner ad object alive across scenes unless the stored AdsDisabled flag is
 * 1. The banner state, the auto-hide timer and the auto-hide flag are static fields, so the static
 * Show, Hide and AutoHide calls from any scene act on the same state. Load events from the ad
 * plugin are subscribed while the component is enabled. A banner load starts a countdown
 * coroutine, and when it expires the banner is either refreshed or hidden depending on
 * QualityManager's current quality. A full-screen ad is requested on demand and shown as soon as
 * it loads.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public bool tests = true;

	public static String AdMobID = "YOUR_ADMOB_ID";
	/// <summary>
	/// Tracks what the game has asked for, not what the plugin has loaded, so the load callback can
	/// suppress a banner that was hidden meanwhile.
	/// </summary>
	private static bool bannerVisible = false;
	private static bool fullscreenVisible = false;
	private static bool usingMobBanner = false;
	/// <summary>
	/// Seconds left before the banner may refresh or auto-hide; a value above zero also marks the
	/// countdown coroutine as running.
	/// </summary>
	private static float bannerTimer = 0.0f;
	private static float maxBannerTime = 55.0f;
	private static bool autohideBanner = false;

	[SerializeField] public static List<Reciver> recivers = new List<Reciver>();

	public static int currentAdvert = -1;

	void Awake() 
	{  
		// With ads disabled, the whole object is destroyed before any plugin setup, so none of the
		// static calls below have run init.
		if(PlayerPrefs.GetInt("AdsDisabled") == 1)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		} else
		{
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);	
			AdMobAndroid.init(AdMobID);
			ShowBanner();
		}
	}

	private void OnEnable()
	{	
		// Listen to all impression-related events
		AdMobAndroidManager.receivedAdEvent += MobBannerLoaded;
		AdMobAndroidManager.failedToReceiveAdEvent += MobBannerFailed;
		AdMobAndroidManager.interstitialReceivedAdEvent += MobFullscreenLoaded;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += MobFullscreenFailed;
	}
	
	private void OnDisable()
	{
		AdMobAndroidManager.receivedAdEvent -= MobBannerLoaded;
		AdMobAndroidManager.failedToReceiveAdEvent -= MobBannerFailed;
		AdMobAndroidManager.interstitialReceivedAdEvent -= MobFullscreenLoaded;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= MobFullscreenFailed;
	}

	#region Public methods

		public static void ShowBanner()
		{
			// A repeated show only cancels a pending auto-hide; it does not create a second
			// banner.
			if(bannerVisible) 
			{
				autohideBanner = false;
				return;
			}
			autohideBanner = false;
			bannerVisible = true;
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
				AdMobAndroid.refreshAd();
		}

		public static void HideBanner()
		{
			bannerVisible = false;
				AdMobAndroid.hideBanner(true);
		}

		public static void AutoHideBanner()
		{
			// Two steps are needed: the first call only arms the flag, and a later call hides the
			// banner only if the countdown has already reached zero. If the timer is still
			// running, the coroutine does the hiding when it expires.
			if(autohideBanner && bannerTimer <= 0.0f)
			{
				HideBanner();
			}
			autohideBanner = true;
		}

		public static void RequestFullscreenAd()
		{
			// Request a new ad from the web.
			AdMobAndroid.requestInterstital(AdMobID);
		}
	
	#endregion

	#region Admob events
	
		private void MobBannerLoaded()
		{
			StartCoroutine(BannerAutohideTimer());
			// Covers a load that arrives after HideBanner was called, so the banner does not
			// reappear.
			if(!bannerVisible)
				AdMobAndroid.hideBanner(true);
		}

		private void MobBannerFailed(string error)
		{
			bannerVisible = false;
		}

		private void MobFullscreenLoaded()
		{
			AdMobAndroid.displayInterstital();
		}
		
		private void MobFullscreenFailed(string error)
		{
		}

	#endregion

	#region Coroutines

		IEnumerator CheckConnection() 
		{
			yield return null;
			WWW website = new WWW ("https://www.google.pl/");
			while (!website.isDone && website.error == null)
			{
				yield return new WaitForSeconds (3f);
			}
			
			if (website.error != null) 
			{
			}
		}


		IEnumerator BannerAutohideTimer()
		{
			// Keeps a single countdown at a time; further load events while one is running start
			// no new timer.
			if(bannerTimer > 0.0f)
			{
				yield break;
			}
			// Waits one frame before arming the timer.
			yield return null;
			bannerTimer = maxBannerTime;
			while(bannerTimer > 0.0f)
			{
				bannerTimer -= Time.deltaTime;
				yield return null;
			}
			// On High quality the banner is rebuilt and the countdown starts again, so it
			// refreshes about every 55 seconds. On Low quality it is hidden only if AutoHideBanner
			// armed the flag. This needs QualityManager.Instance to exist by then.
			if(QualityManager.Instance.CurrentQuality == QualityManager.Quality.High)
			{
				AdMobAndroid.hideBanner(true);
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
				AdMobAndroid.refreshAd();
				StartCoroutine(BannerAutohideTimer());
			}
			else if(QualityManager.Instance.CurrentQuality != QualityManager.Quality.High && autohideBanner) 
			{
				bannerTimer = 0.0f;
				HideBanner();		
			}
		}
		
	#endregion

	/// <summary>
	/// Plain serialisable record of a target object and two method names.
	/// </summary>
	[Serializable]
	public class Reciver {
		public GameObject target;
		public string FullscreenLoadedMethod;
		public string FullscreenFailedMethod;
	}
}
