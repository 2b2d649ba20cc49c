/*
 * Holds three independent, freely settable boolean flags for overwriting the configuration in the
 * controller, reading it from the controller and reading it from a file. Construction calls Reset
 * to give them starting values.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Configuration
{
    public class PasswordProtectionFlags : IPasswordProtectionFlags
    {
        public PasswordProtectionFlags()
        {
            this.Reset();
        }

        /// <inheritdoc cref="IPasswordProtectionFlags.OverwriteCfgInController"/>
        public bool OverwriteCfgInController { get; set; }

        /// <inheritdoc cref="IPasswordProtectionFlags.ReadCfgFromController"/>
        public bool ReadCfgFromController { get; set; }

        /// <inheritdoc cref="IPasswordProtectionFlags.ReadCfgFromFile"/>
        public bool ReadCfgFromFile { get; set; }
    }
}
