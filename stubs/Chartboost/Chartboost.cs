// Stand-in for the Chartboost SDK (namespace ChartboostSDK), completing
// src/ChartboostSDK/ChartboostEnums.cs: an interstitial "shows" as one printed line.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal, NoAdFound, NetworkFailure }

    public class CBLocation
    {
        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public static readonly CBLocation Startup = new CBLocation("Startup");
        public static readonly CBLocation GameOver = new CBLocation("GameOver");

        public override string ToString() => name;
    }

    public static class Chartboost
    {
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToLoadRewardedVideo, didFailToLoadInPlay;
        public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
        public static event Action<CBLocation> didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps, didDisplayMoreApps;
        public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo;
        public static event Action<CBLocation> didCacheInPlay, willDisplayVideo;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
        public static event Action<CBLocation, CBClickError> didFailToRecordClick;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action didPauseClickForConfirmation;

        private static bool requestInFirstSession;
        private static HashSet<CBLocation> cached = new HashSet<CBLocation>();

        /// <summary>Every run here is a first session: interstitials are only requested once it is allowed.</summary>
        public static void setShouldRequestInterstitialsInFirstSession(bool shouldRequest)
        {
            requestInFirstSession = shouldRequest;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            if (requestInFirstSession && cached.Add(location))
            {
                didCacheInterstitial?.Invoke(location);
            }
        }

        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

        public static void showInterstitial(CBLocation location)
        {
            // Here the display and close events fire together as soon as a cached location is
            // shown, and only a line is printed; the real SDK shows the ad and reports the close
            // when the player dismisses it.
            if (cached.Contains(location) && (shouldDisplayInterstitial == null || shouldDisplayInterstitial(location)))
            {
                Console.WriteLine("[Chartboost] an interstitial shows at " + location);
                cached.Remove(location);
                didDisplayInterstitial?.Invoke(location);
                didCloseInterstitial?.Invoke(location);
            }
        }
    }
}
