using System;
using System.Globalization;

namespace GARTENO.Localization.Interfaces
{
    /// <summary>
    /// A single key of the localization framework. All evalutions
    /// regarding the key belonging to the current language/culture
    /// are done here.
    ///
    /// Hint: there should be only one instance of the class with the same key.
    /// </summary>
    public interface ILocalizationKey : IComparable
    {
        /// <summary>
        /// Text for the given culture, or the current culture when null.
        /// </summary>
        string Localize(CultureInfo culture = null);
        string LocalizeTooltip(CultureInfo culture = null);
        string LocalizeWithParam(object Param, CultureInfo culture = null);
        string LocalizeSymbol(CultureInfo culture = null);
        string LocalizeWithPostfix(string postfix, CultureInfo culture = null);
    }
}
