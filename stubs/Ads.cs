// Stand-ins for the AdMob plugin (namespace admob) and Unity Ads (UnityEngine.Advertisements).
// They serve no real ads: showing one writes a line naming it.
using System;

namespace admob
{
    public static class AdmobEvent
    {
        public const string onAdClosed = "onAdClosed";
    }

    public class Admob
    {
        private static readonly Admob instance = new Admob();
        /// <summary>
        /// Called with (eventName, msg) as the interstitial's state changes.
        /// </summary>
        public Action<string, string> interstitialEventHandler;
        private string appId;
        private string interstitial;

        public static Admob Instance() => instance;

        public void initSDK(string appId)
        {
            this.appId = appId;
        }

        public void initSDK(string appId, object options)
        {
            initSDK(appId);
        }

        /// <summary>
        /// Makes one interstitial ready, once the SDK is set up.
        /// </summary>
        public void loadInterstitial(string unitId)
        {
            if (appId != null) { interstitial = unitId; }
        }

        public bool isInterstitialReady() => interstitial != null;

        /// <summary>
        /// Shows the ready interstitial, uses it up and, as the player closes it, raises onAdClosed.
        /// </summary>
        public void showInterstitial()
        {
            if (interstitial == null) { return; }
            Console.WriteLine("[ad] AdMob interstitial " + interstitial + " of app " + appId);
            interstitial = null;
            interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static string gameId;

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
        }

        public static bool IsReady() => gameId != null;

        public static void Show()
        {
            Console.WriteLine("[ad] Unity Ads video of game " + gameId);
        }
    }
}
