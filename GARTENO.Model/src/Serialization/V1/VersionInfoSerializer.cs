/*
 * Wraps a single version string so it can be saved as its own section of the main file.
 */
namespace GARTENO.Model.Serialization.V1
{
    internal class VersionInfoSerializer
    {
        public string Version { get; set; }
    }
}
