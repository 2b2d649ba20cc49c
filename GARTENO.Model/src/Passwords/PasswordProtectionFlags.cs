/*
 * Settable set of three password protection flags, covering overwriting the controller
 * configuration and reading it from the controller or from a file. The constructor calls Reset.
 */
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Settings;

namespace GARTENO.Model.Passwords
{
    public class PasswordProtectionFlags : IPasswordProtectionFlags
    {
        public PasswordProtectionFlags()
        {
            this.Reset();
        }

        public bool OverwriteCfgInController { get; set; }
        public bool ReadCfgFromController { get; set; }
        public bool ReadCfgFromFile { get; set; }
    }
}
