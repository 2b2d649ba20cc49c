/*
 * Three separate flags covering overwriting the controller configuration, reading it from the
 * controller and reading it from file.
 */
namespace GARTENO.Model.Serialization.V1.Settings
{
    internal class PasswordProtectionFlagsSerializer
    {
        public bool OverwriteCfgInController { get; set; }
        public bool ReadCfgFromController { get; set; }
        public bool ReadCfgFromFile { get; set; }
    }
}
