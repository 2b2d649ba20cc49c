/*
 * Message carrying configuration data as a map of ushort keys to ushort values, identified by its
 * fixed SystemName string.
 */
using System.Collections.Generic;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    internal class ModelUploadCompletedMessage: IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Configuration.UploadCompleted";

        public IDictionary<ushort, ushort> CfgData { get; set; }

        public ModelUploadCompletedMessage(IDictionary<ushort, ushort> cfgData)
        {
            CfgData = cfgData;
        }
    }
}
