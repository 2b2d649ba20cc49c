using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using GARTENO.Localization.LanguageExtensions;
using GARTENO.Localization.Interfaces;

namespace GARTENO.Localization.Keys
{
    /// <summary>
    /// Represents a resource key which can be used to localize WPF user interface or in generic C# code.
    /// </summary>
    /// <remarks>
    ///     <para>In the implicit conversion to <see cref="String"/> the key is localized into the current language.</para>
    /// </remarks>
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public abstract class BaseKey : ResourceLoader.Interfaces.ILocalizationKey
    {
        /// <summary>
        /// Filled lazily on first read of AllKeys with no locking, so concurrent first reads can
        /// each build the list.
        /// </summary>
        private static List<BaseKey> _allKeys = null;
        public static readonly EmptyKey Empty;

        static BaseKey()
        {
            // Set in the static constructor so Empty exists before any reflection scan reads it.
            Empty = new EmptyKey();
        }

        internal static List<BaseKey> AllKeys
        {
            get
            {
                if (_allKeys == null)
                {
                    _allKeys = AllKeysBase.CreateAllKeysInNamespace();
                }
                return _allKeys;
            }
        }

        /// <summary>
        /// Gets the inner key.
        /// </summary>
        /// <value>The inner key.</value>
        public string InnerKey { get; protected set; }

        public virtual string FullKey
        {
            get
            {
                return LocalizationHelperKey();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseKey"/> class.
        /// </summary>
        /// <param name="key">The full key format.</param>
        public BaseKey(string key)
        {
            InnerKey = key;
        }

        #region Implicit conversions
        /// <summary>
        /// A null key throws NullReferenceException here rather than converting to null.
        /// </summary>
        public static implicit operator string(BaseKey key)
        {
            return key.Localize();
        }

        /// <summary>
        /// Returns the code of the localization. Invokes <see cref="Localize"/> method internally.
        /// </summary>
        /// <returns>The string results of the localization.</returns>
        public override string ToString()
        {
            // ToString() returns translated text, not the key name; use FullKey or InnerKey for
            // identity.
            return Localize();
        }
        #endregion

        #region Localize methods
        /// <summary>
        /// Localizes the resource key using the current <see cref="System.Threading.Thread.CurrentUICulture"/>.
        /// </summary>
        /// <returns></returns>
        public virtual string Localize(CultureInfo culture = null)
        {
            return Culture.Instance.LocalizeKey(this, culture);
        }

        public virtual string LocalizeTooltip(CultureInfo culture = null)
        {
            return Culture.Instance.LocalizeTooltip(this, culture);
        }

        /// <summary>
        /// Localizes the resource key using the current <see cref="System.Threading.Thread.CurrentUICulture"/>. In this localization it's possible
        /// to use a single object parameter.
        /// </summary>
        /// <returns></returns>
        public string LocalizeWithParam(object Param, CultureInfo culture = null)
        {
            string text = this.Localize(culture);
            try
            {
                // A null Param throws inside the try and the unformatted text is returned, as for
                // a format error.
                return string.Format(text, Param.ToString());
            }
            catch (Exception)
            {
                return text; //return what is in the first place;
            }
        }

        /// <summary>
        /// Localizes the resource key using the current <see cref="System.Threading.Thread.CurrentUICulture"/>. In this localization it's possible
        /// to use two object parameters.
        /// </summary>
        /// <returns></returns>
        public string LocalizeWithParam(object Param1, object Param2, CultureInfo culture = null)
        {
            string text = this.Localize(culture);
            try
            {
                return string.Format(text, Param1.ToString(), Param2.ToString());
            }
            catch (Exception)
            {
                return text; //return what is in the first place;
            }
        }

        public virtual string LocalizeSymbol(CultureInfo culture = null)
        {
            return Culture.Instance.LocalizeSymbol(this, culture);
        }

        public virtual string LocalizeWithPostfix(string postfix, CultureInfo culture = null)
        {
            return Culture.Instance.LocalizeWithPostfix(this, postfix, culture);
        }
        #endregion

        #region Compare methods
        public int CompareTo(object obj)
        {
            var otherKey = obj != null ? obj.ToString() : String.Empty;
            // Compares translated texts with the current culture, so ordering changes with
            // language.
            return ToString().CompareTo(otherKey);
        }

        #endregion

        /// <summary>
        /// Helper function which is used in LocalizationHelper initialization,
        /// Full key String i.e. without type and name of Assembly or Namespace
        /// </summary>
        internal string LocalizationHelperKey()
        {
            // Full key String i.e. without type and name of Assembly or Namespace
            var fullkeystr = base.ToString();

            // Starts from object.ToString(), the runtime type name, e.g.
            // "GARTENO.Localization.Keys.LocalizationHelper+StatusText+Type".
            int firstDotIndex;
            // Deletes the Type: "LocalizationHelper+StatusText" becomes ".StatusText"
            const int deleteType = 3;
            // Strips up to three leading dot-separated parts; a name with fewer dots is left as is
            // after the last strip.
            for (int i = 0; i < deleteType; i++)
            {
                firstDotIndex = fullkeystr.IndexOf('.') + 1;
                if (firstDotIndex > 0)
                {
                    fullkeystr = fullkeystr.Substring(firstDotIndex);
                }
            }
            // Removes the ".Type" from the end of the code: ".StatusText.Type" becomes "StatusText" 
            firstDotIndex = fullkeystr.LastIndexOf('+');
            // Drops the last "+" part, so "LocalizationHelper+StatusText+Type" becomes
            // "LocalizationHelper+StatusText".
            if (firstDotIndex > 0)
            {
                fullkeystr = fullkeystr.Substring(0, firstDotIndex);
            }
            // Inserts a '.' before the 'Inner key'
            char dot = '.';
            fullkeystr = fullkeystr.Replace('+', dot);
            // Example: "LocalizationHelper+StatusText" with InnerKey "Ok" gives
            // "LocalizationHelper.StatusText.Ok".
            fullkeystr = fullkeystr + dot + InnerKey;

            return fullkeystr;
        }

        protected virtual string DebuggerDisplay { get { return LocalizationHelperKey().TrimEnd(new[] { '.' }); } }

    }

    /// <summary>
    /// Key whose localized forms all return a fixed string and never touch the resources.
    /// </summary>
    public class BaseStringKey : BaseKey
    {
        public string OutputString { get; protected set; }

        public BaseStringKey(string key, string str = null) : base(key)
        {
            // Without an explicit string the output is the key itself.
            OutputString = (str == null) ? InnerKey : str;
        }

        public static implicit operator BaseStringKey(string key)
        {
            return new BaseStringKey(key);
        }

        #region Localize methods
        public override string Localize(CultureInfo culture = null)
        {
            return OutputString;
        }

        public override string LocalizeTooltip(CultureInfo culture = null)
        {
            return OutputString;
        }

        public override string LocalizeSymbol(CultureInfo culture = null)
        {
            return OutputString;
        }

        public override string LocalizeWithPostfix(string postfix, CultureInfo culture = null)
        {
            return OutputString;
        }
        #endregion Localize methods
    }

    public class EmptyKey : BaseKey
    {
        public EmptyKey() : base(String.Empty)
        {
            // Replaces the empty key passed to the base constructor, so FullKey reads
            // "BaseKey.Empty".
            InnerKey = "BaseKey.Empty";
        }

        public override string FullKey
        {
            get
            {
                return InnerKey;
            }
        }

        #region Localize methods
        public override string Localize(CultureInfo culture = null)
        {
            return String.Empty;
        }

        public override string LocalizeTooltip(CultureInfo culture = null)
        {
            return String.Empty;
        }

        public override string LocalizeSymbol(CultureInfo culture = null)
        {
            return String.Empty;
        }

        public override string LocalizeWithPostfix(string postfix, CultureInfo culture = null)
        {
            return String.Empty;
        }
        #endregion Localize methods

        protected override string DebuggerDisplay { get { return FullKey; } }

    }


    public class MissingTranslationKey : BaseStringKey
    {
        /// <summary>
        /// Output is "Missing localization key: " plus the key, and no lookup is made.
        /// </summary>
        public MissingTranslationKey(string key) : base(key)
        {
            MyResourceManager.LogMissingKeyError(key);
            OutputString = MyResourceManager.MissingKeyString + key;
        }
    }
}
