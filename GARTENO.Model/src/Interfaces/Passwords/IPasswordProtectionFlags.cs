/*
 * Three settable flags, one each for overwriting the controller's configuration, reading it from
 * the controller, and reading it from a file.
 */
namespace GARTENO.Model.Interfaces.Passwords {
    public interface IPasswordProtectionFlags {
        bool OverwriteCfgInController { get; set; }
        bool ReadCfgFromController { get; set; }
        bool ReadCfgFromFile { get; set; }
    }
}
