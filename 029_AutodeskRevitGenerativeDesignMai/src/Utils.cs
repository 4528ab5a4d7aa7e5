/*
 * Maps the Revit UI language to an ISO 639-1 language code and an ISO 3166-1 country code, which
 * App joins as "lang-country" for the player app and the sample registry. Every branch assigns
 * both outputs, so whatever the caller passed in is always overwritten.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.GenerativeDesignMain.Application
{
    /// <summary>
    /// Utility functions.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Converts the current Revit Language to ISO language and country string (for example en-US or de-DE).
        /// </summary>
        /// <param name="uiControlledApplication">The UI controlled application.</param>
        /// <param name="lang">The language as in ISO 639-1.</param>
        /// <param name="country">The country as in ISO 3166-1 alpha-2.</param>
        public static void ConvertRevit_languageToISOcodes(UIControlledApplication uiControlledApplication, ref string lang, ref string country)
        {
            // Each case sets a fixed pair. For example, Brazilian_Portuguese gives "pt" and "BR".
            // Simplified and Traditional Chinese share "zh" and differ only by country, CN versus
            // TW.
            switch (uiControlledApplication.ControlledApplication.Language)
            {
                case LanguageType.German:
                    lang = "de";
                    country = "DE";
                    break;
                case LanguageType.Spanish:
                    lang = "es";
                    country = "ES";
                    break;
                case LanguageType.French:
                    lang = "fr";
                    country = "FR";
                    break;
                case LanguageType.Italian:
                    lang = "it";
                    country = "IT";
                    break;
                case LanguageType.Chinese_Simplified:
                    lang = "zh";
                    country = "CN";
                    break;
                case LanguageType.Chinese_Traditional:
                    lang = "zh";
                    country = "TW";
                    break;
                case LanguageType.Japanese:
                    lang = "ja";
                    country = "JP";
                    break;
                case LanguageType.Korean:
                    lang = "ko";
                    country = "KR";
                    break;
                case LanguageType.Russian:
                    lang = "ru";
                    country = "RU";
                    break;
                case LanguageType.Czech:
                    lang = "cs";
                    country = "CZ";
                    break;
                case LanguageType.Polish:
                    lang = "pl";
                    country = "PL";
                    break;
                case LanguageType.Brazilian_Portuguese:
                    lang = "pt";
                    country = "BR";
                    break;
                case LanguageType.English_GB:
                    lang = "en";
                    country = "GB";
                    break;
                // Any language not listed, including US English, falls back to en-US. English_GB
                // is the only other English variant with its own case.
                default:
                    lang = "en";
                    country = "US";
                    break;
            }
        }
    }
}
