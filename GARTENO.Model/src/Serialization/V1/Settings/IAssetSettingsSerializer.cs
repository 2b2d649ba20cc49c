namespace GARTENO.Model.Serialization.V1.Settings
{
    /// <summary>
    /// Marks the asset settings serializers; only types of this assembly that implement it are
    /// accepted as a $type when a file is read.
    /// </summary>
    internal interface IAssetSettingsSerializer
    {
    }
}
