// Stand-ins for the ad services: Google Mobile Ads (AdMob), Unity Ads and Chartboost. Nothing reaches a network;
// each ad shown or hidden writes one line to standard output.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

        /// <summary>
        /// LoadAd fetches nothing in this stub, while the AdMob banner requests an ad over the
        /// network.
        /// </summary>
        public void LoadAd(AdRequest request) { }

        public void Show() => Console.WriteLine("AdMob banner shown at " + position);

        public void Hide() => Console.WriteLine("AdMob banner hidden");
    }

    /// <summary>Shows once after each load.</summary>
    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;

        public void Show()
        {
            if (loaded) Console.WriteLine("AdMob interstitial shown");
            loaded = false;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        /// <summary>
        /// Always true in this stub, while Unity Ads reports whether the running platform supports
        /// it.
        /// </summary>
        public static bool isSupported => true;

        public static void Initialize(string gameId) => initialized = !string.IsNullOrEmpty(gameId);

        /// <summary>Ready once initialised with a game id.</summary>
        public static bool IsReady() => initialized;

        public static void Show() => Console.WriteLine("Unity ad shown");
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        public static void cacheInterstitial(CBLocation location) { }

        public static void showInterstitial(CBLocation location) => Console.WriteLine("Chartboost interstitial shown");
    }
}
