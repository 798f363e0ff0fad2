/*
 * Supplies UI text in English or Russian. GetString looks the key up in LocalizationDict and picks
 * EngBody or RuBody according to GetLanguage. GetLanguage maps the Russian and Ukrainian system
 * languages to Russian and every other language to English. One shared instance is created in the
 * static field inst, and callers reach the table through it.
 */
using System.Collections.Generic;
using UnityEngine;

    public class Localization
    {
        /// <summary>
        /// Holds one entry's text in both languages. A key maps to exactly one StrFormat.
        /// </summary>
        public class StrFormat
        {
            public string EngBody;
            public string RuBody;
        }
        
        
        /// <summary>
        /// Keys are compared with the dictionary's default case-sensitive comparer. The "bay_at"
        /// and "coinL" entries are a leading and a trailing fragment that fit around a number, for
        /// example "Buy for " + 30 + " coins?".
        /// </summary>
        public Dictionary<string, StrFormat> LocalizationDict = new Dictionary<string, StrFormat>()
        {
            {"ShowAdDesc",new StrFormat()
            {
              EngBody = "Open new element for viewing ads?",
              RuBody = "Открыть новый элемент после просмотра рекламы?"
            }},
            {"do",new StrFormat()
            {
                EngBody = "Yes",
                RuBody = "Да"
            }},
            {"ErrAds",new StrFormat()
            {
                EngBody = "Failed to load the video. Check internet connection",
                RuBody = "Ошибка при загрузке видео. Проверьте интернет соединение"
            }},
            { "PrivPolice",new StrFormat()
            {
                EngBody = "Privacy Policy",
                RuBody = "Политика Конфеденциальности"
            }},{ "share",new StrFormat()
            {
                EngBody = "Share",
                RuBody = "Поделиться"
            }},{ "appName",new StrFormat()
            {
                EngBody = "Real Drink Simulator ",
                RuBody = "Real Drink Simulator "
            }},
            {"shake",new StrFormat()
            {
                EngBody = "Shake!!!",
                RuBody = "Потряси!!!"
            }},
            { "bay_at",new StrFormat()
            {
                EngBody="Buy for ",
                RuBody="Купить за "
            }},
            {"coinL",new StrFormat()
            {
                EngBody=" coins?",
                RuBody=" монет?"
            }},
            {"ios_alert_title",new StrFormat()
            {
                EngBody="Error",
                RuBody="Ошибка"
            }},
            {"popup_add_coins",new StrFormat()
            {
                EngBody="Watch ads and get 100 coins?",
                RuBody="Посмотреть рекламу и получить 100 монет?"
            }},
            {"popup_add_coins_not_enough",new StrFormat()
            {
                EngBody="Not enough coins. Watch ads and get 100 coins?",
                RuBody="Недостаточно монет. Посмотреть рекламу и получить 100 монет?"
            }}
        };

        public static Localization inst = new Localization();

        /// <summary>
        /// Application.systemLanguage is read again on every call, because GetString calls this
        /// method for each lookup.
        /// </summary>
        public stringFormatLang GetLanguage()
        {
            var nativeLang = Application.systemLanguage;
            if (nativeLang == SystemLanguage.Russian || nativeLang == SystemLanguage.Ukrainian)
            {
                return stringFormatLang.Russian;
            }

            return stringFormatLang.English;
        }

        public string GetString(string key)
        {
            // A missing key returns this literal instead of throwing, so a mistyped key shows
            // "parse error" on screen.
            string value = "parse error";
            if (LocalizationDict.ContainsKey(key))
            {
                // Any result other than English means Russian here, because GetLanguage returns
                // only these two values.
                if (GetLanguage() == stringFormatLang.English)
                {
                    value = LocalizationDict[key].EngBody;
                }
                else
                {
                    value = LocalizationDict[key].RuBody;
                }
            }
            return value;
        }
    }
