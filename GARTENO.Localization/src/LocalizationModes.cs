using System.Resources;
using System.Windows;
using GARTENO.Localization.Keys;

namespace GARTENO.Localization
{
    /// <summary>
    /// Behaviour when a localization is missing
    /// </summary>
    public enum LocalizationNotFoundMode
    {
        /// <summary>
        /// Numeric values may be stored or compared, so changing them can alter behaviour.
        /// </summary>
        FallbackToEnglish = 0,
        SilentFallbackToEnglish = 1,
        ShowNotAvailableMsg = 2,
        /// <summary>
        /// Default is an alias with the same value as SilentFallbackToEnglish, so it is not a
        /// separate case in a switch.
        /// </summary>
        Default = SilentFallbackToEnglish
    }

    /// <summary>
    /// Application language (text content modes)
    /// </summary>
    public enum ViewMode
    {
        Default = 0, //Default as originally provided by the implementator (no extra edit)
        FullKeys = 1, //Full Key UX style (e.g. M_M.Gui.Operations.StartButton.SubButton.Text)
        LastPart = 2, //Last part of the full key
    }

    /// <summary>
    /// This class contains string constants used for translation mode selection
    /// </summary>
    public static class SystemLanguage
    {
        public const string Default = "Default";
        public const string English = "English";
        public const string Deutsch = "Deutsch";
        public const string Italiano = "Italiano";
        public const string Francais = "Francais";
        public const string Nederlands = "Nederlands";
        public const string Espanol = "Espanol";
        public const string Dansk = "Dansk";
        public const string Svensk = "Svensk";
        public const string Suomi = "Suomi";
        public const string Norsk = "Norsk";
        public const string Greek = "Greek";
        public const string Russian = "Russian";
        public const string Polish = "Polish";
        public const string Dutch = "Dutch";
        public const string Persian = "Persian";
        public const string TraditionalChinese = "TraditionalChinese";
        public const string SimplifiedChinese = "SimplifiedChinese";
    }
}
