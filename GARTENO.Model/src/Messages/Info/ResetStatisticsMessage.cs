/*
 * Request with no payload, identified only by its SystemName string.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Info
{
    public class ResetStatisticsMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Info.ResetStatistics";
    }
}
