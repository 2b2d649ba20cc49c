using System.Globalization;
using System.Threading;

#pragma warning disable IDE1006
#pragma warning disable SA1300

namespace GARTENO.Localization
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    using GARTENO.Localization.Keys;

    /// <summary>
    /// Culture Singleton for Localization aspects.
    /// </summary>
    public class Culture : INotifyPropertyChanged
    {
        /// <summary>
        /// Culture instance.
        /// </summary>
        private static readonly Culture _instance;

        private static readonly MyResourceManager _resourceManager;

        /// <summary>
        /// .NET CLR Culture Info object.
        /// </summary>
        private CultureInfo _currentCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// View Mode instance property.
        /// </summary>
        private ViewMode _viewMode;

        /// <summary>
        /// Localization Not Found instance property.
        /// </summary>
        private LocalizationNotFoundMode _localizationNotFoundMode;

        /// <summary>
        /// Initializes the singleton instance and the resource manager.
        /// </summary>
        static Culture()
        {
            // Built once at type initialisation; the constructor does not touch the resource
            // manager, so their order does not matter.
            _instance = new Culture();
            _resourceManager = new MyResourceManager();
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Culture"/> class from being created.
        /// </summary>
        private Culture()
        {
            this._viewMode = ViewMode.Default;
            // Starts in Default view mode with silent English fallback.
            this._localizationNotFoundMode = LocalizationNotFoundMode.SilentFallbackToEnglish;
        }

        /// <summary>
        /// Gets the instance property.
        /// </summary>
        public static Culture Instance
        {
            get
            {
                return _instance;
            }
        }

        internal static MyResourceManager ResourceManager
        {
            get { return _resourceManager; }
        }

        /// <summary>
        /// Gets or sets the view mode property.
        /// </summary>
        public ViewMode ViewMode
        {
            get => this._viewMode;
            set
            {
                // Notifies only on an actual change, so assigning the same mode does not refresh
                // bound views.
                if (this._viewMode != value)
                {
                    this._viewMode = value;
                    this.NotifyLanguageChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the localization not found property.
        /// </summary>
        public LocalizationNotFoundMode LocalizationNotFoundMode
        {
            get
            {
                return this._localizationNotFoundMode;
            }

            set
            {
                // As with ViewMode, only a real change notifies views.
                if (this._localizationNotFoundMode != value)
                {
                    this._localizationNotFoundMode = value;
                    this.NotifyLanguageChange();
                }
            }
        }

        /// <summary>
        /// Gets the current Culture.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get => this._currentCulture;
            internal set
            {
                // Equal cultures raise no notification.
                if (!this._currentCulture.Equals(value))
                {
                    this._currentCulture = value;
                    this.NotifyLanguageChange();
                }
            }
        }

        /// <summary>
        /// Change to another language.
        /// </summary>
        /// <param name="newLanguage">The new language to display.</param>
        public void ChangeLanguage(string newLanguage)
        {
            // Normalises case before matching, so "deutsch" matches "Deutsch".
            newLanguage = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(newLanguage);
            CultureInfo culture = null;

            switch (newLanguage)
            {
                case "Default":
                    break;
                case "English":
                    culture = new CultureInfo("En-US");
                    break;
                case "Deutsch":
                    culture = new CultureInfo("de-DE");
                    break;
                case "Italiano":
                    culture = new CultureInfo("it-IT");
                    break;
                case "Francais":
                    culture = new CultureInfo("fr-FR");
                    break;
                case "Nederlands":
                    culture = new CultureInfo("nl-NL");
                    break;
                case "Espanol":
                    culture = new CultureInfo("es-ES");
                    break;
                case "Dansk":
                    culture = new CultureInfo("da-DK");
                    break;
                case "Svensk":
                    culture = new CultureInfo("sv-SE");
                    break;
                case "Suomi":
                    culture = new CultureInfo("fi-FI");
                    break;
                case "Norsk":
                    culture = new CultureInfo("nb-NO");
                    break;
                case "Greek":
                    culture = new CultureInfo("el-GR");
                    break;
                case "Russian":
                    culture = new CultureInfo("ru-RU");
                    break;
                case "Polish":
                    culture = new CultureInfo("pl-PL");
                    break;
                // Maps to the same culture as "Nederlands".
                case "Dutch":
                    culture = new CultureInfo("nl-NL");
                    break;
                case "Persian":
                    culture = new CultureInfo("fa-IR");
                    break;
                case "Traditionalchinese":
                    culture = new CultureInfo("zh-TW");
                    break;
                case "Simplifiedchinese":
                    culture = new CultureInfo("zh-Hans");
                    break;
            }

            // "Default" and unrecognised names leave the culture unchanged without error.
            if (culture == null)
                return;

            // Thread cultures are set before CurrentCulture so that change handlers already see
            // the new thread culture; only the calling thread is switched.
            if (!culture.Equals(this.CurrentCulture))
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Notifies language change.
        /// </summary>
        private void NotifyLanguageChange()
        {
            // An empty property name tells WPF that every property changed, so indexer bindings
            // re-read their texts too.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>
        /// Property change notification implementation.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets localization strings using key.
        /// </summary>
        /// <param name="key">Key specification</param>
        public string this[string key]
        {
            get
            {
                // Drops everything up to the first colon, so "X:Menu.File" becomes "Menu.File";
                // without a colon IndexOf gives -1 and the whole key is kept.
                key = key.Substring(key.IndexOf(':') + 1);

                var objKey = BaseKey.AllKeys.FirstOrDefault(x => x.FullKey == key);

                if (objKey == null)
                {
                    // Unknown keys yield the missing-translation marker followed by the
                    // colon-stripped key instead of throwing.
                    return $"{ResourceManager.MissingTranslationString}{key}";
                }

                // Goes through the singleton, which is this same instance.
                return Culture.Instance.LocalizeKey(objKey);
            }
        }

        /// <summary>
        /// Localize string using .NET default CLR mechanism.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="culture">Culture.</param>
        /// <returns>Localized String.</returns>
        private string InnerLocalizeKey(string key, CultureInfo culture = null)
        {
            try
            {
                // A null culture means the current one; any lookup failure yields null, so callers
                // must handle null.
                return _resourceManager.GetString(key, culture ?? this.CurrentCulture);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Localize a Key.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="culture">Culture specification (optional).</param>
        /// <returns>Localized String.</returns>
        public string LocalizeKey(BaseKey key, CultureInfo culture = null)
        {
            // View mode is checked before the string-key and Empty cases, so FullKeys and LastPart
            // show keys even for those.
            switch (this.ViewMode)
            {
                case ViewMode.FullKeys:
                    return key.FullKey;
                case ViewMode.LastPart:
                    var k = key.FullKey;
                    var index = k.Length;

                    // Walks back two dots to keep the last two segments, e.g. "A.B.C.D" finds dots
                    // at 5 then 3 and yields "C.D"; a key with exactly one dot is returned whole.
                    for (var i = 0; i < 2 && index > 0; i++)
                    {
                        index = k.LastIndexOf('.', index - 1);
                    }

                    // Index 0 (a leading dot) is also left untrimmed.
                    if (index > 0)
                    {
                        k = k.Substring(index + 1);
                    }

                    return k;
            }

            if (key is BaseStringKey stringKey)
            {
                return stringKey.OutputString;
            }

            // Only the shared Empty instance is matched, by reference; other keys go to the
            // resource lookup.
            if (ReferenceEquals(key, BaseKey.Empty))
            {
                return string.Empty;
            }

            // Plain texts are looked up under the key's FullKey with no postfix.
            var key2 = key.FullKey;

            return this.InnerLocalizeKey(key2, culture);
        }

        /// <summary>
        /// Localize tooltip for a Key.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="culture">Culture specification (optional).</param>
        /// <returns>Localized String.</returns>
        public string LocalizeTooltip(BaseKey key, CultureInfo culture = null)
        {
            // Tooltips are stored under the FullKey plus "_tltp".
            return this.LocalizeWithPostfix(key, "_tltp", culture);
        }

        /// <summary>
        /// Localize svg path identifying the symbol to show, for a Key.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="culture">Culture specification (optional).</param>
        /// <returns>Localized String.</returns>
        public string LocalizeSymbol(BaseKey key, CultureInfo culture = null)
        {
            // Symbol paths are stored under the FullKey plus "_Symbol".
            return this.LocalizeWithPostfix(key, "_Symbol", culture);
        }

        /// <summary>
        /// Localize a key with a postfix.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="postfix">Postfix.</param>
        /// <param name="culture">Culture specification (optional).</param>
        /// <returns>Localized String.</returns>
        public string LocalizeWithPostfix(BaseKey key, string postfix, CultureInfo culture = null)
        {
            // Tooltip and symbol lookups ignore ViewMode and always query resources.
            var searchkey = key.FullKey + postfix;

            return this.InnerLocalizeKey(searchkey, culture);
        }
    }
}
