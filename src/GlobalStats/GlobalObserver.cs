/*
 * Holds game-wide money and price tables. GoldMoney reads and writes the coin balance directly
 * through PlayerPrefs under one fixed key, with no cached copy, so every read sees the last write.
 * Three lookup methods turn a coastType tier into a fixed integer: a price for destroying objects,
 * an upgrade price that also depends on the UpgradeType part, and a static reward. Each lookup
 * throws ArgumentOutOfRangeException for any enum value it does not list. ItemsClass is a
 * serializable bundle of one item's settings that Unity can show and store in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GlobalStats
{
    #region Class
    [Serializable]
    public class ItemsClass
    {
        public instans_handler CreateObj;
        public LockType lockType;
        public coastType coast;
        public Sprite icon;
        public bool isFirstLock;
        public int Scores;
        /// <summary>
        /// The field initializer gives each new instance this default, and a value serialized in
        /// the inspector replaces it.
        /// </summary>
        public string unlockKey = "u_k_t_l_o_11_22_";
    }
    #endregion

    public static class GlobalObserver
    {
        public static int GoldMoney
        {
            get
            {
                // GetInt returns 0 for a key that was never set, so a new player starts with 0
                // gold.
                return PlayerPrefs.GetInt("GoldMoneyValue_MAIN");
            }
            set
            {
                // SetInt alone does not write to disk. The value persists once PlayerPrefs is
                // saved, on an explicit Save call or when the application exits.
                PlayerPrefs.SetInt("GoldMoneyValue_MAIN", value);
            }
        }

        /// <summary>
        /// This is a plain static field and is not persisted, so it starts at 0 on every run.
        /// </summary>
        public static int stageIndex = 0;

        #region GoldMoneyController
        /// <summary>
        /// The price rises by 10 per tier, from 30 at low to 60 at veryHard.
        /// </summary>
        public static int GetCoastPriceDestroyObjects(coastType typeT)
        {
            switch (typeT)
            {
                case coastType.low:
                    return 30;
                case coastType.medium:
                    return 40;
                case coastType.hard:
                    return 50;
                case coastType.veryHard:
                    return 60;
                default:
                    throw new ArgumentOutOfRangeException("typeT", typeT, null);
            }
        }

        /// <summary>
        /// The outer switch picks the part and the inner switch picks the tier; for example, Press
        /// at hard returns 280. Mechanics is the most expensive part at every tier, and Manometr is
        /// the cheapest.
        /// </summary>
        public static int GetUpgCoast(coastType typeT, UpgradeType typeU)
        {

            switch (typeU)
            {
                case UpgradeType.Mechanics:
                    switch (typeT)
                    {
                        case coastType.low:
                            return 150;
                        case coastType.medium:
                            return 250;
                        case coastType.hard:
                            return 400;
                        case coastType.veryHard:
                            return 600;
                        default:
                            throw new ArgumentOutOfRangeException("typeT", typeT, null);
                    }

                case UpgradeType.Platform:
                    switch (typeT)
                    {
                        case coastType.low:
                            return 120;
                        case coastType.medium:
                            return 170;
                        case coastType.hard:
                            return 270;
                        case coastType.veryHard:
                            return 420;
                        default:
                            throw new ArgumentOutOfRangeException("typeT", typeT, null);
                    }

                case UpgradeType.Press:
                    switch (typeT)
                    {
                        case coastType.low:
                            return 130;
                        case coastType.medium:
                            return 180;
                        case coastType.hard:
                            return 280;
                        case coastType.veryHard:
                            return 430;
                        default:
                            throw new ArgumentOutOfRangeException("typeT", typeT, null);
                    }

                case UpgradeType.Manometr:
                    switch (typeT)
                    {
                        case coastType.low:
                            return 100;
                        case coastType.medium:
                            return 150;
                        case coastType.hard:
                            return 250;
                        case coastType.veryHard:
                            return 400;
                        default:
                            throw new ArgumentOutOfRangeException("typeT", typeT, null);
                    }

                // This branch is reached only when typeU itself is unlisted. An unlisted typeT is
                // caught by the inner default branches.
                default:
                    throw new ArgumentOutOfRangeException("typeU", typeU, null);
            }
        }

        /// <summary>
        /// The reward grows by 5 per tier, from 10 at low to 25 at veryHard.
        /// </summary>
        public static int GetStaticReward(coastType cc)
        {

            switch (cc)
            {
                case coastType.low:
                    return 10;
                case coastType.medium:
                    return 15;
                case coastType.hard:
                    return 20;
                case coastType.veryHard:
                    return 25;
                default:
                    throw new ArgumentOutOfRangeException("cc", cc, null);
            }
        }
        #endregion
    }

}
