/*
 * Data holder for device configuration details: name, password protection flags, active channel
 * count, last download date and software version.
 */
using System;
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Interfaces.Version;
using GARTENO.Model.Passwords;
using GARTENO.Model.Version;

namespace GARTENO.Model.Messages.Info
{
    public class DeviceConfigInfo
    {
        public DeviceConfigInfo()
        {
            // PasswordFlags is the only property given a non-default starting value, so a new
            // instance can have its flags read without a null check.
            PasswordFlags = new PasswordProtectionFlags();
        }

        public string ConfigurationName { get; set; }
        public IPasswordProtectionFlags PasswordFlags { get; set; }
        public int NumActiveChannels { get; set; }
        public DateTime LastDownloadDate { get; set; }
        public AppVersion SoftwareVersion { get; set; }
    }
}
