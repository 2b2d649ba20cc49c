/*
 * Message carrying the program's product version and build date as plain strings set once at
 * construction. The date is not parsed, so its format is whatever the sender supplies.
 */
using System;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Version
{
    public class UpdateProgramVersionMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Version.UpdateProgramVersion";
        public string ProductVersion { get; protected set; }
        public string BuildDateString { get; protected set; }

        public UpdateProgramVersionMessage(string productVersion, string buildDateString)
        {
            ProductVersion = productVersion;
            BuildDateString = buildDateString;
        }
    }
}
