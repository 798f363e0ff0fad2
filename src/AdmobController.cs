using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Interstitial ads between scenes: initialises Google Mobile Ads once and keeps one interstitial
/// loaded, shown after each scene load.
/// </summary>
public class AdmobController : MonoBehaviour
{
    public string appId = "ca-app-pub-0000000000000000~0000000000";
    public string interstitialId = "ca-app-pub-0000000000000000/0000000000";

    public static AdmobController Instance;

    private InterstitialAd interstitial;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            MobileAds.Initialize(appId);
            RequestInterstitial();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Shows the loaded interstitial, then loads the next one.
    /// </summary>
    public void SceneLoading()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        RequestInterstitial();
    }
}
