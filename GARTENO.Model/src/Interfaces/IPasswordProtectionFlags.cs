/*
 * Three settable protection flags; UserSettingsExtensions.Reset sets every one of them to false.
 */
namespace GARTENO.Model.Interfaces
{
    public interface IPasswordProtectionFlags
    {
        bool OverwriteCfgInController { get; set; }
        bool ReadCfgFromController { get; set; }
        bool ReadCfgFromFile { get; set; }
    }
}
