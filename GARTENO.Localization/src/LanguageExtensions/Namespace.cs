// Keys/BaseKey.cs names this namespace; its only other file (KeyExtensions.cs) needs WPF and is
// built for net10.0-windows alone, so the namespace is declared here for every target.
namespace GARTENO.Localization.LanguageExtensions
{
}
