/*
 * A static ad helper that combines Chartboost interstitials and Unity Ads videos. Init runs once:
 * it subscribes the Chartboost callbacks, caches interstitials for both locations and initializes
 * Unity Ads, and the show methods rely on this. ShowAd counts calls and picks an interstitial or a
 * video on a fixed cycle. Each show method then calls its per-platform methods in turn. Video
 * progress reaches listeners through the three static Action events.
 */
using System;
using UnityEngine;
using ChartboostSDK;
using UnityEngine.Advertisements;


public class Reklama : MonoBehaviour
{

#region events
	
	/// <summary>
	/// Raised by the video paths below. Every raise is null-checked, so having no listener is
	/// allowed.
	/// </summary>
	public static Action OnVideoStarted;
	public static Action OnVideoWatched;
	public static Action OnVideoEnded;
#endregion events

	/// <summary>
	/// Counts ShowAd calls. It is static, so it persists across scene loads until the app restarts.
	/// </summary>
	private static int AdCounter = 0;
	private static string AdColonyZoneString = string.Empty;
	private static bool isInitialized = false;

	public static string  Location = "Startup";
	

	public static void Init ()
	{
		// The isInitialized guard stops repeated calls from subscribing each Chartboost handler
		// again, which would make every callback run twice.
		if (!isInitialized) {

			OnEnable();
			InitAmazon();
			InitAndroid ();
			InitIOS ();

			isInitialized = true;
		}
	}


	public static void ShowAd() 
	{
		GameObject pPrefs = GameObject.FindGameObjectWithTag("PlayerPreferences");

		int numberOfLevelsPerAd = 4;
		
		// The check uses the count before it is incremented, and 0 is excluded. With 4 per ad,
		// counts 4 and 8 show an interstitial and 12 shows a video, and the cycle repeats at 16,
		// 20 and 24. The fifth call is therefore the first to show anything.
		if (AdCounter > 0 && AdCounter % numberOfLevelsPerAd == 0)
		{

			if (AdCounter % (3*numberOfLevelsPerAd) == 0)
			{

				ShowVideolAd ();
			}
			else ShowInterstitialAd ("Startup");
		}
	
		AdCounter++;
	}

	public static void ShowInterstitialAd(string location = "Startup"){



		// Tries each platform in turn; each platform method decides for itself whether anything is
		// shown.
		ShowInterstitialAdAmazon (location);
		ShowInterstitialAdAndroid (location);
		ShowInterstitialAdIOS (location);


	
	}
	
	public static void ShowVideolAd()
	{


		
		ShowVideolAdAmazon();

		ShowVideolAdAndroid ();

		ShowVideolAdIOS ();
	}

	static void AdColonyOnStarted()
	{
		if(OnVideoStarted != null) OnVideoStarted();
	}
	
	/// <summary>
	/// An unwatched video raises only OnVideoEnded; a watched one raises OnVideoWatched first.
	/// </summary>
	static void AdColonyOnWatched(bool watched)
	{
			if(watched && OnVideoWatched != null) OnVideoWatched();

			if(OnVideoEnded!= null) OnVideoEnded();
	}

	static void VungleOnStarted()
	{
		if(OnVideoStarted != null) OnVideoStarted();
	}
	
	/// <summary>
	/// Raises OnVideoWatched whatever durations are passed; OnVideoEnded comes separately from
	/// VungleOnEnded.
	/// </summary>
	static void VungleOnWatched(double watchedDuration, double totalDuration)
	{
		if(OnVideoWatched!= null) OnVideoWatched();
	}

	static void VungleOnEnded()
	{
		if(OnVideoEnded!= null) OnVideoEnded();
	}

	#region Chartboost

	/// <summary>
	/// Maps the two location names used here to Chartboost locations. Any other string throws,
	/// including when it arrives through ShowInterstitialAd.
	/// </summary>
	public static CBLocation GetChartboostLocation(string location)
	{
		
		if (location == "Startup") return CBLocation.Startup;
		if (location == "GameOver") return CBLocation.GameOver;

		
		throw new Exception ("Chybka");
	}

	public static string GetAdBuddizBindingLocation(string location)
	{
		// Returns the name unchanged.
		return location;
	}

	
	/// <summary>
	/// These are static, so Unity never calls them as messages on this MonoBehaviour; Init calls
	/// OnEnable once to hook up the Chartboost callbacks.
	/// </summary>
	public static void OnEnable()
	{
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.willDisplayVideo += willDisplayVideo;
		// Allows interstitial requests during the first session as well.
		Chartboost.setShouldRequestInterstitialsInFirstSession (true);
	}

	
	/// <summary>
	/// Removes each handler that OnEnable added. isInitialized stays true afterwards, so calling
	/// Init again will not resubscribe.
	/// </summary>
	public static void OnDisable()
	{
		// remove all event handlers
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		Chartboost.willDisplayVideo -= willDisplayVideo;
	}
	

	#region Chartboost methods
	
	/// <summary>
	/// Each handler from here on logs its event and arguments and changes no state.
	/// </summary>
	static void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format(" smoula didFailToLoadInterstitial: {0} at location {1}", error, location));
	}

	static void didDismissInterstitial(CBLocation location)
	{
		Debug.Log("didDismissInterstitial: " + location);
	}

	static void didCloseInterstitial(CBLocation location)
	{
		Debug.Log("didCloseInterstitial: " + location);
	}

	static void didClickInterstitial(CBLocation location)
	{
		Debug.Log("didClickInterstitial: " + location);
	}

	static void didCacheInterstitial(CBLocation location)
	{
		Debug.Log("didCacheInterstitial: " + location);
	}

	static bool shouldDisplayInterstitial(CBLocation location)
	{
		Debug.Log("shouldDisplayInterstitial: " + location);

		// Returning true lets Chartboost show the ad every time; shouldDisplayMoreApps and
		// shouldDisplayRewardedVideo do the same.
		return true;
	}

	static void didDisplayInterstitial(CBLocation location)
	{
		Debug.Log("didDisplayInterstitial: " + location);
	}
	
	static void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}
	
	static void didDismissMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("didDismissMoreApps at location: {0}", location));
	}
	
	static void didCloseMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("didCloseMoreApps at location: {0}", location));
	}
	
	static void didClickMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("didClickMoreApps at location: {0}", location));
	}
	
	static void didCacheMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("didCacheMoreApps at location: {0}", location));
	}
	
	static bool shouldDisplayMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("shouldDisplayMoreApps at location: {0}", location));
		return true;
	}
	
	static void didDisplayMoreApps(CBLocation location)
	{
		Debug.Log("didDisplayMoreApps: " + location);
	}
	
	static void didFailToRecordClick(CBLocation location, CBClickError error)
	{
		Debug.Log(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
	}
	
	static void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}

	static void didDismissRewardedVideo(CBLocation location)
	{
		Debug.Log("didDismissRewardedVideo: " + location);
	}

	static void didCloseRewardedVideo(CBLocation location)
	{
		Debug.Log("didCloseRewardedVideo: " + location);
	}

	static void didClickRewardedVideo(CBLocation location)
	{
		Debug.Log("didClickRewardedVideo: " + location);
	}

	static void didCacheRewardedVideo(CBLocation location)
	{
		Debug.Log("didCacheRewardedVideo: " + location);
	}

	static bool shouldDisplayRewardedVideo(CBLocation location)
	{
		Debug.Log("shouldDisplayRewardedVideo: " + location);
		return true;
	}

	static void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
	}

	static void didDisplayRewardedVideo(CBLocation location)
	{
		Debug.Log("didDisplayRewardedVideo: " + location);
	}

	static void didCacheInPlay(CBLocation location)
	{
		Debug.Log("didCacheInPlay called: " + location);
	}

	static void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}

	static void didPauseClickForConfirmation()
	{
		Debug.Log("didPauseClickForConfirmation called");
	}

	static void willDisplayVideo(CBLocation location)
	{
		Debug.Log("willDisplayVideo: " + location);
	}
	#endregion
#endregion

#region Amazon


	private static void InitAmazon(){


	}
	private static void ShowInterstitialAdAmazon(string location){

	
	}

	private static void ShowVideolAdAmazon(){
	
		
	}

#endregion
#region ANDROID
	
	
	private static void InitAndroid(){

		// Both locations accepted by GetChartboostLocation are cached up front, so the first show
		// can find an ad ready.
		Chartboost.cacheInterstitial(CBLocation.Startup);
		Chartboost.cacheInterstitial(CBLocation.GameOver);

		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
	}
	
	private static void ShowInterstitialAdAndroid(string location)
	{

		// A missing cache makes the show be skipped silently.
		if(Chartboost.hasInterstitial(GetChartboostLocation(location))) Chartboost.showInterstitial(GetChartboostLocation(location));

		// Requests a new cache after every attempt, shown or not, so the next call at this
		// location can find one.
		Chartboost.cacheInterstitial (GetChartboostLocation(location));

	}
	
	private static void ShowVideolAdAndroid()
	{

		// When Unity Ads is not ready, nothing is shown and no video event is raised.
		if (Advertisement.IsReady ()) {

			if(OnVideoStarted != null) OnVideoStarted();

			ShowOptions options = new ShowOptions();
			// Only a Finished result counts as watched. OnVideoEnded follows for every result,
			// including skipped or failed ones.
			options.resultCallback = result => {
				Debug.Log (result.ToString());
				if(result == ShowResult.Finished) if(OnVideoWatched != null) OnVideoWatched();
				if(OnVideoEnded != null) OnVideoEnded();
			};
			
			// A null placement id shows Unity Ads' default placement.
			Advertisement.Show(null, options);
		}
	}

#endregion ANDROID
#region IOS

	private static void InitIOS(){


	}
	
	private static void ShowInterstitialAdIOS(string location){

		
		
	}

	private static void ShowVideolAdIOS(){
		
		
		

	}

#endregion
}
