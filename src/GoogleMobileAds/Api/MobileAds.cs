/*
 * A static front for ad initialization. Its client is created once by reflection, calling
 * GoogleMobileAdsClientFactory.MobileAdsInstance from Assembly-CSharp. Initialize forwards the app
 * id to that client.
 */
using GoogleMobileAds.Common;


using System;
using System.Reflection;
using Object = System.Object;
using Type = System.Type;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        public static void Initialize(string appId)
        {
            client.Initialize(appId);
        }

        private static IMobileAdsClient GetMobileAdsClient()
        {
            Type factoryType = Type.GetType("GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
            MethodInfo method = factoryType.GetMethod("MobileAdsInstance", BindingFlags.Static | BindingFlags.Public);
            return (IMobileAdsClient)method.Invoke(null, null);
        }
    }
}
