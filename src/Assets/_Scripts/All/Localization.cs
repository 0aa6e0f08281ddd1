/*
 * Holds the current Local, starting from the device's system language as mapped below, and raises
 * OnLocalizationChange on every set.
 */
using System;
using UnityEngine;

namespace Assets._Scripts.All
{
    /// <summary>
    /// The player's language, taken from the device at start; ENG where the game has no such language.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Computed once, when the class is first used.
        /// </summary>
        private static Local _local = FromSystemLanguage(Application.systemLanguage);

        public static event Action<Local> OnLocalizationChange;

        public static Local Local
        {
            get { return _local; }
            set
            {
                _local = value;
                // Fires on every set, even when the value does not change.
                if (OnLocalizationChange != null) OnLocalizationChange(value);
            }
        }

        private static Local FromSystemLanguage(SystemLanguage language)
        {
            switch (language)
            {
                case SystemLanguage.Spanish:
                    return Local.ISP;
                case SystemLanguage.Italian:
                    return Local.ITAL;
                case SystemLanguage.German:
                    return Local.GER;
                case SystemLanguage.Polish:
                    return Local.POL;
                case SystemLanguage.Portuguese:
                    return Local.PORT;
                case SystemLanguage.Russian:
                    return Local.RUS;
                case SystemLanguage.French:
                    return Local.FRA;
                case SystemLanguage.Greek:
                    return Local.GRES;
                case SystemLanguage.Chinese:
                    return Local.CHI;
                case SystemLanguage.Czech:
                    return Local.CHE;
                case SystemLanguage.Danish:
                    return Local.DAU;
                default:
                    // English and every language without its own case fall to ENG.
                    return Local.ENG;
            }
        }
    }
}
