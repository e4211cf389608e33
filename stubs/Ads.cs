// Stand-in for Unity Ads (UnityEngine.Advertisements) and the AdMob plug-in (AndroidAdMob.Client): no video or interstitial is shown; each call prints what reached it.
using System;
using StandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool initialized = false;

        public static bool isSupported
        {
            // Always true here, unlike Unity Ads, where it depends on the platform.
            get { return true; }
        }

        public static bool isInitialized
        {
            get { return initialized; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            // Completes at once here; in Unity Ads initialization finishes later, asynchronously.
            initialized = true;
            Engine.Print("Unity Ads: initialized game " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            // Any placement is ready once initialized, unlike Unity Ads, where readiness needs an
            // ad loaded for that placement.
            return initialized;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        // No video plays: a ready placement reports Finished at once, otherwise Failed.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result;
            if (IsReady(placementId))
            {
                Engine.Print("Unity Ads: showing " + placementId);
                result = ShowResult.Finished;
            }
            else
            {
                Engine.Print("Unity Ads: " + placementId + " is not ready");
                result = ShowResult.Failed;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}

namespace AndroidAdMob
{
    public static class Client
    {
        private static string interstitialId = null;
        private static bool loaded = false;

        public static event Action OnInterstitialLoaded;
        public static event Action OnInterstitialClosed;

        public static void Init(string id)
        {
            interstitialId = id;
            loaded = false;
            Engine.Print("AdMob: initialized " + id);
        }

        // Loads at once and raises OnInterstitialLoaded.
        public static void LoadInterstitialAd()
        {
            if (interstitialId == null)
            {
                Engine.Print("AdMob: LoadInterstitialAd before Init");
                return;
            }
            loaded = true;
            Raise(OnInterstitialLoaded);
        }

        // Shows the loaded interstitial (printed), which the user closes at once.
        public static void ShowInterstitialAd()
        {
            if (!loaded)
            {
                Engine.Print("AdMob: no interstitial loaded");
                return;
            }
            loaded = false;
            Engine.Print("AdMob: showing interstitial " + interstitialId);
            Raise(OnInterstitialClosed);
        }

        // Handlers of destroyed scripts are skipped.
        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                UnityEngine.Object target = handler.Target as UnityEngine.Object;
                if (handler.Target is UnityEngine.Object && target == null)
                {
                    continue;
                }
                handler();
            }
        }
    }
}

