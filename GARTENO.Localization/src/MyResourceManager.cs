using System;
using System.Globalization;
using System.Resources;

using NLog;

using GARTENO.Localization;

namespace GARTENO.Localization
{
    /// <summary>
    /// Resource manager over the "GARTENO.Localization.Localizations" resources that looks up only
    /// the exact requested culture and applies its own missing-translation handling instead of the
    /// base class parent fallback.
    /// </summary>
    internal class MyResourceManager : ResourceManager
    {
        // INIZIO PROPRIETÀ

        /// <summary>
        /// Standard logger
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Prefix shown in front of a key whose translation is missing
        /// </summary>
        public string MissingTranslationString
        {
            get
            {
                // If the marker text is itself untranslated, the built-in English phrase is used;
                // the result always ends with exactly one space so the key can be appended
                // directly.
                return (GetCultureString(GARTENO.Localization.Keys.Application.UserMessages.MissingTranslation.FullKey,
                                        Culture.Instance.CurrentCulture) ?? "No localization available for:").Trim() + " ";
            }
        }

        /// <summary>
        /// Hook for missing translation key errors; currently logs nothing
        /// </summary>
        public static void LogMissingKeyError(string keyStr)
        {
        }

        /// <summary>
        /// Used by the Master function to log missing translation key errors
        /// </summary>
        public static string MissingKeyString
        {
            get
            {
                return "Missing localization key: ";
            }
        }
        // FINE PROPRIETÀ

        // INIZIO METODI
        /// <summary>
        /// Constructor
        /// </summary>
        public MyResourceManager()
            : base("GARTENO.Localization.Localizations", typeof(MyResourceManager).Assembly)
        {
        }

        /// <summary>
        /// Throws on a null key before any lookup. A string returned here has every "{nl}" replaced
        /// by Environment.NewLine.
        /// </summary>
        public override string GetString(string key, CultureInfo culture)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            // ======== Original method code from base class ==========
            string manifestResourceString = base.GetString(key, culture);
            // =========================================================

            // This variable contains the result of the localization.
            string result = GetCultureString(key, culture ?? CultureInfo.CurrentUICulture);

            // Manage missing localization
            if (result == null)
            {
                // The base lookup result above is passed in as the English fallback text, so it
                // must be read before this call.
                result = ManageMissingTranslation(key, manifestResourceString, culture, Culture.Instance.LocalizationNotFoundMode);
            }

            // Set the new line symbol
            if (result != null)
            {
                // Applies to fallback and marker text too, so "{nl}" in an English fallback also
                // becomes a line break.
                result = result.Replace("{nl}", Environment.NewLine);
            }
            // Return localized string
            return result;
        }

        /// <summary>
        /// Retrieves a string value from the RESX database: has increased performance in respect to default ResourceManager
        /// </summary>
        /// <param name="key"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        protected string GetCultureString(string key, CultureInfo culture)
        {
            string result = null;
            bool tryParents = false;
            bool createIfNotExists = false;

            // With tryParents and createIfNotExists both false, a culture whose resource set has
            // not already been loaded gives null here, which counts as a missing translation.
            ResourceSet resourceSet = this.GetResourceSet(culture, tryParents, createIfNotExists);
            if (resourceSet != null)
            {
                result = resourceSet.GetString(key, this.IgnoreCase);
            }
            // Null means the key is absent for this exact culture, and callers read that as "go to
            // the missing-translation path".
            return result; //returns null if key doesn't exist
        }

        /// <summary>
        /// Manages a missing translation for the specified key
        /// </summary>
        /// <returns>The localized string</returns>
        private string ManageMissingTranslation(string key, string strEng, CultureInfo culture, LocalizationNotFoundMode notFoundMode)
        {
            // When the current culture is already en-US there is nothing to fall back to, so the
            // key is always shown with the missing marker instead.
            if (Culture.Instance.CurrentCulture.Name.Equals("en-US", StringComparison.InvariantCultureIgnoreCase))
                notFoundMode = LocalizationNotFoundMode.ShowNotAvailableMsg;

            switch (notFoundMode)
            {
                // fallback to english
                case LocalizationNotFoundMode.FallbackToEnglish:
                // The silent check below reads the global mode, not the notFoundMode argument, so
                // a caller passing FallbackToEnglish still logs nothing while the global mode is
                // silent.
                case LocalizationNotFoundMode.SilentFallbackToEnglish:
                    {
                        // logger.Warn only if not a silent fallback (i.e. System,
                        // log files, exceptions, hardware interfaces and similar)
                        if (Culture.Instance.LocalizationNotFoundMode != LocalizationNotFoundMode.SilentFallbackToEnglish)
                        {
                            // Log warn. string
                            LogFallbackTranslationError(key);
                        }

                        // Return englishstring
                        string enreturn = strEng ?? ManageMissingTranslation(key, strEng, new CultureInfo("en-US"), LocalizationNotFoundMode.ShowNotAvailableMsg);
                        // A null strEng recurses once with ShowNotAvailableMsg, which returns the
                        // marker plus key and ends the recursion.
                        return enreturn;
                    }

                // return the "[MISSINGTRANSLATION] key"
                case LocalizationNotFoundMode.ShowNotAvailableMsg:
                    {
                        // Log error string
                        LogMissingTranslationError(key, culture);

                        // Return string
                        return MissingTranslationString + key;
                    }
            }
            // Reached only for enum values outside the handled cases; GetString then returns null.
            return null;
        }


        /// <summary>
        /// Log missing translation key error
        /// </summary>
        /// <param name="keyStr"></param>
        public static void LogMissingTranslationError(string keyStr, CultureInfo culture = null)
        {
            // Keys starting with "SignalModalities_" return early; for other keys only the culture
            // argument is defaulted.
            if (!string.IsNullOrEmpty(keyStr))
            {
                // Exception made for "SignalModalities_" as some localizations are not provided on purposes for the moment
                if (keyStr.StartsWith("SignalModalities_"))
                {
                    return;
                }
                culture = culture ?? Culture.Instance.CurrentCulture;
            }
        }

        public static void LogFallbackTranslationError(string keyStr)
        {
            if (!string.IsNullOrEmpty(keyStr))
            {
                // Exception made for "SignalModalities_" as some localizations are not provided on purposes for the moment
                if (keyStr.StartsWith("SignalModalities_"))
                {
                    return;
                }
                // Produces a message such as "ITA localization missing for key: X -> automatic
                // fallback to ENG".
                logger.Warn(string.Format("{1} localization missing for key: {0} -> automatic fallback to {2}", keyStr, Culture.Instance.CurrentCulture.ThreeLetterISOLanguageName.ToUpper(), new CultureInfo("en-US").ThreeLetterISOLanguageName.ToUpper()));
            }
        }
        // FINE METODI
    }
}
