// Stand-in for the Google Mobile Ads SDK: the client that MobileAds finds by name, the interstitial
// ad and the types that the game's ad code names. Initialising, loading and showing print a line.
// Not the SDK's code.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}

namespace GoogleMobileAds
{
    public class GoogleMobileAdsClientFactory
    {
        public static IMobileAdsClient MobileAdsInstance() { return new MobileAdsClient(); }

        class MobileAdsClient : IMobileAdsClient
        {
            public void Initialize(string appId) { Console.WriteLine("Google Mobile Ads: initialized with " + appId); }
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Console.WriteLine("Google Mobile Ads: showed interstitial " + adUnitId);
            loaded = false;
        }
    }

    public class CustomNativeTemplateAd
    {
    }
}
