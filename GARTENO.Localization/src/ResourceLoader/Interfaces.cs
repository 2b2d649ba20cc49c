using GARTENO.Localization.Interfaces;

namespace ResourceLoader.Interfaces
{
    /// <summary>
    /// The name the model uses for a localization key: the members are those of
    /// <see cref="GARTENO.Localization.Interfaces.ILocalizationKey"/>, which every BaseKey implements.
    /// </summary>
    public interface IResourceKey : GARTENO.Localization.Interfaces.ILocalizationKey
    {
    }

    /// <summary>
    /// The model casts an <see cref="IResourceKey"/> to this name; it adds nothing to it.
    /// </summary>
    public interface ILocalizationKey : IResourceKey
    {
    }
}
