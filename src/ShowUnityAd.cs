/*
 * Persistent singleton that shows Unity Ads videos for three purposes: unlocking a level-select
 * entry, granting coins, and unlocking an in-game item. Each entry point builds ShowOptions with
 * its own result callback and shows the ad only when the zone is ready; otherwise a localized
 * error toast appears. In every callback Finished pays out or unlocks, Skipped only logs, and
 * Failed shows the same toast. Rewards persist through PlayerPrefs or GlobalObserver.GoldMoney.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

[Serializable]
public class ShowUnityAd : MonoBehaviour
{
    public bool UnityTestMode;
    public string description = "Параметры для UnityAdS";
    public string ZoneID = "rewardedVideo";
    /// <summary>
    /// Holds the name from the latest ShowAd call until its callback runs; it serves as both
    /// PlayerPrefs key and GameObject name.
    /// </summary>
    string tempUnlockObject;

    public static bool isInternetConnected = false;

    public static ShowUnityAd inst;

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void ShowAd(string tempObject)
    {
        tempUnlockObject = tempObject;
        if (string.Equals(ZoneID, string.Empty))
            ZoneID = null;

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(ZoneID)) {
            Advertisement.Show(ZoneID, options);
        } else {
          NativeFeatues.inst.ShowLongToast (Localization.inst.GetString ("ErrAds"));
        }

    }

    public void ShowAdRecoins()
    {
        if (string.Equals(ZoneID, string.Empty))
            ZoneID = null;

        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            switch (result)
            {
                case ShowResult.Finished:
                    // A finished coin ad adds 100 gold.
                    GlobalStats.GlobalObserver.GoldMoney += 100;
                    SoundController.Instance.Play("coin");

                    break;
                case ShowResult.Skipped:
                    Debug.Log("Ad skipped. Son, I am dissapointed in you");
                    break;
                case ShowResult.Failed:
                    NativeFeatues.inst.ShowLongToast (Localization.inst.GetString ("ErrAds"));
                    break;
            }
        };
        if (Advertisement.IsReady(ZoneID)) {
            Advertisement.Show(ZoneID, options);
        } else {
          NativeFeatues.inst.ShowLongToast (Localization.inst.GetString ("ErrAds"));
        }
    }
    public void ShowAdGame(string key, GameObject lockObj)
    {
        if (string.Equals(ZoneID, string.Empty))
            ZoneID = null;

        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            switch (result)
            {
                case ShowResult.Finished:
                    // Stores the string "False" under the item key, then updates the button at
                    // once.
                    PlayerPrefs.SetString(key, false.ToString());
                    lockObj.GetComponent<CreateButton>().lockStatus(false);

                    break;
                case ShowResult.Skipped:
                    Debug.Log("Ad skipped. Son, I am dissapointed in you");
                    break;
                case ShowResult.Failed:
                    NativeFeatues.inst.ShowLongToast (Localization.inst.GetString ("ErrAds"));
                    break;
            }
        };
        if (Advertisement.IsReady(ZoneID)) {
            Advertisement.Show(ZoneID, options);
        } else {
          NativeFeatues.inst.ShowLongToast (Localization.inst.GetString ("ErrAds"));
        }

        // In the editor the item unlocks right after the call, whatever the ad result.
        if(Application.isEditor) {
            PlayerPrefs.SetString(key, false.ToString());
            lockObj.GetComponent<CreateButton>().lockStatus(false);
        }
    }
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ADSSetParams();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                NativeFeatues.inst.ShowLongToast (Localization.inst.GetString ("ErrAds"));
                break;
        }
    }

    void ADSSetParams()
    {
        // Writing 1 makes Selector.Unlocker read the entry as unlocked; the button is found by
        // name and refreshed at once.
        PlayerPrefs.SetInt(tempUnlockObject, 1);
        GameObject.Find(tempUnlockObject).GetComponent<Selector>().Unlocker();
    }

    IEnumerator WaitForAd()
    {
        // Pauses game time while an ad shows; the first yield gives the ad a frame to start, then
        // the saved time scale comes back.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;
        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }
}
