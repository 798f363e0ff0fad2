/*
 * One upgrade row for a pressBuster: it shows the current level, a fill bar and the next price for
 * one of four upgrade kinds, and buys the next level with gold. Initialize binds the row to a
 * pressBuster and wires its button. Each purchase checks gold, deducts the price, raises the
 * matching level on the pressBuster and recomputes price and visuals. Prices come from
 * GlobalObserver by level tier; any level outside 1 to 4 counts as full and hides the button.
 */
using System;
using GlobalStats;
using UnityEngine;
using UnityEngine.UI;

public class upgradeCall : MonoBehaviour
{
    public pressBuster PBMain;
    public UpgradeType thisUPGType;

    public Button upgButton;
    public Image filledImage;
    public Text PriceText;
    public Text levelText;
    public bool isFull;
    /// <summary>
    /// Price of the next level, refreshed after every purchase.
    /// </summary>
    private int coast;

    void Start () { }

    public void Initialize (pressBuster _pb)
    {
        // Cleared so a reused row is judged afresh; only getC sets it back to true.
        isFull = false;
        PBMain = _pb;
        // Must follow the PBMain assignment because it reads that object's levels.
        regenerateCoastAndImage();

        // Clearing first stops repeated Initialize calls from stacking handlers that would buy
        // several levels per click.
        upgButton.onClick.RemoveAllListeners();
        upgButton.onClick.AddListener(() =>
        {
            if (isFull) return;

            // Short of gold, the coins ad popup opens with its "not enough" text and nothing is
            // bought.
            if (GlobalStats.GlobalObserver.GoldMoney < coast)
            {
                popup.inst.initCoins(true);
                return;
            }

            SoundController.Instance.Play("levelup");
            GlobalStats.GlobalObserver.GoldMoney -= coast;
            switch (thisUPGType)
            {
                case UpgradeType.Mechanics:
                    PBMain.MechanismIntLevel++;
                    break;
                case UpgradeType.Platform:
                    PBMain.platformIntLevel++;
                    break;
                case UpgradeType.Press:
                    PBMain.pressIntLevel++;
                    break;
                case UpgradeType.Manometr:
                    PBMain.monometrIntLevel++;
                    break;
                // Any type outside the four handled ones throws, here and in the refresh.
                default: throw new ArgumentOutOfRangeException();
            }

            regenerateCoastAndImage();
        });
    }

    void regenerateCoastAndImage()
    {
        switch (thisUPGType)
        {
            case UpgradeType.Mechanics:
                // getC runs before the price text and button lines because it may set isFull;
                // level 5 gives price 0, "FULL" and a hidden button.
                coast = getC(PBMain.MechanismIntLevel);
                // Each level fills a fifth of the bar: level 3 gives 0.6, level 5 a full bar.
                filledImage.fillAmount = 0.2f * PBMain.MechanismIntLevel;
                PriceText.text = isFull ? "FULL" : coast.ToString();
                levelText.text = "LEVEL " + PBMain.MechanismIntLevel;
                upgButton.gameObject.SetActive(!isFull);
                break;

            case UpgradeType.Platform:
                coast = getC(PBMain.platformIntLevel);
                filledImage.fillAmount = 0.2f * PBMain.platformIntLevel;
                PriceText.text = isFull ? "FULL" : coast.ToString();
                levelText.text = "LEVEL " + PBMain.platformIntLevel;
                upgButton.gameObject.SetActive(!isFull);
                break;

            case UpgradeType.Press:
                coast = getC(PBMain.pressIntLevel);
                filledImage.fillAmount = 0.2f * PBMain.pressIntLevel;
                PriceText.text = isFull ? "FULL" : coast.ToString();
                levelText.text = "LEVEL " + PBMain.pressIntLevel;
                upgButton.gameObject.SetActive(!isFull);
                break;

            case UpgradeType.Manometr:
                coast = getC(PBMain.monometrIntLevel);
                filledImage.fillAmount = 0.2f * PBMain.monometrIntLevel;
                PriceText.text = isFull ? "FULL" : coast.ToString();
                levelText.text = "LEVEL " + PBMain.monometrIntLevel;
                upgButton.gameObject.SetActive(!isFull);
                break;

            default: throw new ArgumentOutOfRangeException();
        }

        // The pressBuster redraws after every refresh, including the first one in Initialize.
        PBMain.RegenerateVisual();
    }

    public int getC(int level)
    {
        switch (level)
        {
            case 1:
                // Levels 1 to 4 map to the low, medium, hard and veryHard cost tiers in turn.
                return GlobalStats.GlobalObserver.GetUpgCoast(coastType.low, thisUPGType);
            case 2:
                return GlobalStats.GlobalObserver.GetUpgCoast(coastType.medium, thisUPGType);
            case 3:
                return GlobalStats.GlobalObserver.GetUpgCoast(coastType.hard, thisUPGType);
            case 4:
                return GlobalStats.GlobalObserver.GetUpgCoast(coastType.veryHard, thisUPGType);
            default:
                // Any other level, 0 included, marks the row full as a side effect and costs
                // nothing.
                isFull = true;
                return 0;
        }
    }

    void Update() { }
}
