/*
 * Manages a press machine built from four upgradeable parts: mechanism, press, platform and
 * manometer. Each part's level is stored in PlayerPrefs under a key built from KeyStrVal,
 * ValuerPressKey and the part's key, so machines with different ValuerPressKey values keep
 * separate levels. RegenerateVisual turns the levels into sprites and active objects. The offset
 * methods measure the current press. StartRotateMachine and StopRotateMachine spin and stop the
 * gear objects with DOTween. The value properties turn each level into a number that grows by 30%
 * per level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GlobalStats;
using DG.Tweening;

public class pressBuster : MonoBehaviour
{
    [Header("GOLD VALUE !!DEBUG!!")]
    public int GOLD_VALUE = 0;

    public List<RectTransform> mechanismObjects = new List<RectTransform>();
    public List<GameObject> pressList = new List<GameObject>();
    public List<GameObject> platformList = new List<GameObject>();
    public List<GameObject> manomList = new List<GameObject>();
    public List<Image> manomsImage = new List<Image>();

    public List<Sprite> pressSP = new List<Sprite>();
    public List<Sprite> platformSP = new List<Sprite>();
    public List<Sprite> manometrSp = new List<Sprite>();
    public List<Sprite> mechanispSP = new List<Sprite>();

    [Header("MAIN UPDATE PARAMS")]

    [Header("Power press value")]
    public int ValuerPressKey = 500;

    [Header("saving key")]
    public string KeyStrVal = "pressValuerKeyMain_";
    [HideInInspector]
    public string shesterKey = "shesterKEYMain";
    [HideInInspector]
    public string davitelKey = "davitelKEYMain";
    [HideInInspector]
    public string prinematelKey = "prinematelKEYMain";
    [HideInInspector]
    public string monometrKey = "monometrKEYMain";

    private void Start()
    {
        RegenerateVisual();
    }
    #region Save&Load
    public string GenerateKey(string prefix, int pressValue, string partKey)
    {
        // For example, KeyStrVal with 500 and shesterKey gives
        // "pressValuerKeyMain__500_shesterKEYMain", with a doubled underscore because the prefix
        // already ends in one.
        return prefix + "_" + pressValue + "_" + partKey;
    }

    public int MechanismIntLevel
    {
        get
        {
            // A level that was never saved reads as 1. Levels are 1-based and are used as list
            // indexes minus one.
            return PlayerPrefs.GetInt(GenerateKey(KeyStrVal, ValuerPressKey, shesterKey), 1);
        }
        set
        {
            PlayerPrefs.SetInt(GenerateKey(KeyStrVal, ValuerPressKey, shesterKey), value);
        }
    }

    public int pressIntLevel
    {
        get
        {
            return PlayerPrefs.GetInt(GenerateKey(KeyStrVal, ValuerPressKey, davitelKey), 1);

        }
        set
        {
            PlayerPrefs.SetInt(GenerateKey(KeyStrVal, ValuerPressKey, davitelKey), value);
        }
    }

    public int platformIntLevel
    {
        get
        {
            return PlayerPrefs.GetInt(GenerateKey(KeyStrVal, ValuerPressKey, prinematelKey), 1);
        }
        set
        {
            PlayerPrefs.SetInt(GenerateKey(KeyStrVal, ValuerPressKey, prinematelKey), value);
        }
    }

    public int monometrIntLevel
    {
        get
        {

            return PlayerPrefs.GetInt(GenerateKey(KeyStrVal, ValuerPressKey, monometrKey), 1);
        }
        set
        {
            PlayerPrefs.SetInt(GenerateKey(KeyStrVal, ValuerPressKey, monometrKey), value);
        }
    }
    #endregion

    /// <summary>
    /// Level N selects element N-1 of each list, so a level above a list's count throws
    /// ArgumentOutOfRangeException. Call this again after changing any level.
    /// </summary>
    public void RegenerateVisual()
    {

        foreach (var item in mechanismObjects)
        {
            item.gameObject.SetActive(true);
            item.GetComponent<Image>().sprite = mechanispSP[MechanismIntLevel - 1];

        }

        // All press objects are hidden before the current one is shown, so only the current level
        // is visible.
        foreach (var item in pressList)
        {
            item.SetActive(false);
        }

        pressList[pressIntLevel - 1].SetActive(true);

        pressList[pressIntLevel - 1].GetComponent<Image>().sprite = pressSP[pressIntLevel - 1];
        // SetNativeSize resizes the object to its sprite, and addSizeToVerticalOffset and
        // addSizeToHorizontalOffset later read that rect.
        pressList[pressIntLevel - 1].GetComponent<Image>().SetNativeSize();

        // Second press add
        if (GetComponent<DoublePressBuster>())
        {
            // Regenerate_2_press receives the same sprite and the zero-based press index.
            GetComponent<DoublePressBuster>().Regenerate_2_press(pressSP[pressIntLevel - 1], pressIntLevel - 1);
        }


        foreach (var item in platformList)
        {
            item.SetActive(false);
        }

        platformList[platformIntLevel - 1].SetActive(true);
        platformList[platformIntLevel - 1].GetComponent<Image>().sprite = platformSP[platformIntLevel - 1];
        platformList[platformIntLevel - 1].GetComponent<Image>().SetNativeSize();

        foreach (var item in manomList)
        {
            item.SetActive(false);
        }

        manomList[monometrIntLevel - 1].SetActive(true);

        // The manometer sprite goes to the matching manomsImage entry, not to the manomList object
        // itself.
        manomsImage[monometrIntLevel - 1].sprite = manometrSp[monometrIntLevel - 1];
    }
    #region  Animation
    public float addSizeToVerticalOffset()
    {
        // Levels 2 and 3 add no offset, and level 5 uses 69.2% of the height. For example, a
        // height of 200 gives 138.4. Other levels use the full height.
        if (pressIntLevel == 2 || pressIntLevel == 3)
        {
            return 0;
        }
        else
        {
            RectTransform rect = pressList[pressIntLevel - 1].transform as RectTransform;
            if (rect != null)
            {
                if (pressIntLevel == 5)
                {
                    return (rect.rect.height * 0.692f);
                }

                return rect.rect.height;

            }
            else
            {
                return 0;
            }
        }

    }

    /// <summary>
    /// Uses the same level rules as addSizeToVerticalOffset, applied to width.
    /// </summary>
    public float addSizeToHorizontalOffset()
    {
        if (pressIntLevel == 2 || pressIntLevel == 3)
        {
            return 0;
        }
        else
        {

            RectTransform rect = pressList[pressIntLevel - 1].transform as RectTransform;
            if (rect != null)
            {
                if (pressIntLevel == 5)
                {
                    return (rect.rect.width * 0.692f);
                }
                return rect.rect.width;
            }
            else
            {
                return 0;
            }
        }

    }

    public void StartRotateMachine()
    {
        foreach (RectTransform item in mechanismObjects)
        {
            var fullTurn = item.localEulerAngles.z - 360;
            // Each gear turns one full turn plus 1 degree per loop, and it repeats until DOKill.
            // At all levels 1, MechanismSum is 1.3 × 0.435 = 0.5655, so one loop lasts 3 × 1.4345
            // ≈ 4.3 s. Higher levels shorten it.
            item.DOLocalRotate(new Vector3(0, 0, fullTurn - 1), 3 * (2 - MechanismSum()), RotateMode.FastBeyond360).SetLoops(-1);
        }
    }

    public void StopRotateMachine()
    {
        foreach (RectTransform item in mechanismObjects)
        {
            // DOKill stops the tween at its current angle without resetting it.
            item.DOKill();
        }
    }
    #endregion

    #region ValuesControlling
    public float GetMechanismValuer
    {
        get
        {
            float value = 0.34f;

            // The result is 0.34 × 1.3^(level-1); for example, level 3 gives 0.34 × 1.69 = 0.5746.
            for (int i = 0; i < (MechanismIntLevel - 1); i++)
            {
                value *= 1.3f;
            }


            return value;
        }

    }
    public float GetPresslValuer
    {
        get
        {
            // The same 30% growth applies from a base of 0.29.
            float value = 0.29f;
            for (int i = 0; i < (pressIntLevel - 1); i++)
            {

                value *= 1.3f;
            }


            return value;
        }
    }
    public float GetPlatformValuer
    {
        get
        {
            // The same 30% growth applies from a base of 0.24.
            float value = 0.24f;

            for (int i = 0; i < (platformIntLevel - 1); i++)
            {
                value *= 1.3f;
            }

            return value;
        }
    }
    public float GetMonometrValuer
    {
        get
        {
            // The same 30% growth applies from a base of 0.095.
            float value = 0.095f;

            for (int i = 0; i < (monometrIntLevel - 1); i++)
            {
                value *= 1.3f;
            }

            return value;
        }

    }

    public float GetMassSum()
    {
        // At all levels 1 the sum is 0.965. PressSum adds the same four values, so both methods
        // return the same total.
        return GetMechanismValuer + GetPresslValuer + GetPlatformValuer + GetMonometrValuer;
    }

    public float MechanismSum()
    {
        // Only the mechanism and manometer values count, scaled by 1.3; this sum sets the rotation
        // speed.
        return 1.3f * (GetMechanismValuer + GetMonometrValuer);
    }

    public float PressSum()
    {
        return GetPresslValuer + GetPlatformValuer + GetMechanismValuer + GetMonometrValuer;
    }
    #endregion
}
