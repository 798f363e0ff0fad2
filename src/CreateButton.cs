/*
 * A menu button spawns an item, or starts an unlock flow while the item is locked. Initialize
 * copies the icon, score, handler, lock key, cost type and lock type from an ItemsClass, looks up
 * the price, applies the lock state and adds a click listener. Each call adds one more listener. A
 * locked click opens the ad popup or a price confirmation. An unlocked click asks GameController
 * to instantiate the handler with its score.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CreateButton : MonoBehaviour
{
    #region Delegates

    public bool isLock;
    public instans_handler iO;
    /// <summary>
    /// This is the PlayerPrefs key under which the unlock state is saved.
    /// </summary>
    string KeyLock;
    public Image icoImage
    {
        get { return GetComponent<Image>(); }
    }
    public GameObject lockObj;
    public int ScoresToDestroy;

    public GameObject lockPrice;
    public Text lockPriceText;

    public Button btn
    {
        get { return GetComponent<Button>(); }
    }

    public int lockCoast;
    public GlobalStats.coastType cType;
    public GlobalStats.LockType lType;
    #endregion

    #region GlobalFuncs

    public void Initialize(GlobalStats.ItemsClass ic)
    {
        icoImage.sprite = ic.icon;
        ScoresToDestroy = ic.Scores;
        iO = ic.CreateObj;
        KeyLock = ic.unlockKey;
        cType = ic.coast;
        lType = ic.lockType;
        lockCoast = GlobalStats.GlobalObserver.GetCoastPriceDestroyObjects(cType);
        lockPriceText.text = lockCoast.ToString();
        lockStatus(ic.isFirstLock);
        btn.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click",false);
            if (isLock)
            {
                switch (lType)
                {
                    case GlobalStats.LockType.adsLock:
                        popup.inst.InitInGame(KeyLock,gameObject);
                        break;
                    case GlobalStats.LockType.priceLock:
                        // Gold is checked when the button is clicked. The deduction runs only when
                        // the popup invokes the confirm callback.
                        if (GlobalStats.GlobalObserver.GoldMoney >= lockCoast)
                        {
                            popup.inst.InitPriceAction(lockCoast,() => {
                                GlobalStats.GlobalObserver.GoldMoney -= lockCoast;
                                // Saving "False" under the key makes lockStatus read the item as
                                // unlocked on later loads.
                                PlayerPrefs.SetString(KeyLock,false.ToString());
                                SoundController.Instance.Play("coinDown",false);
                                lockStatus(false);

                            });
                        }
                        else
                        {
                            popup.inst.initCoins(true);
                        }

                        break;
                    default:
                        // Any lock type other than adsLock or priceLock throws.
                        throw new ArgumentOutOfRangeException();
                }

                // Returning here means a locked button never reaches spawning.
                return;
            }
            GameController.Instance.InitObject(iO,ScoresToDestroy);
            UI_handler.Instance.popStatus = false;
        });
    }
    public void lockStatus(bool fLock = false)
    {
        if (PlayerPrefs.HasKey(KeyLock))
        {
            // A saved value overrides fLock. Boolean.Parse reads the "True"/"False" strings that
            // bool.ToString writes.
            isLock = Boolean.Parse( PlayerPrefs.GetString(KeyLock));
        }
        else
        {
            isLock = fLock;
            
        }
        // Price-locked items show the price badge and other locked items show the lock overlay.
        // Unlocked items show neither.
        lockPrice.SetActive(isLock && lType == GlobalStats.LockType.priceLock);
        lockObj.SetActive(isLock && !(lType == GlobalStats.LockType.priceLock));
    }

    #endregion
}
