/*
 * Plain data shape marking a channel span by the name and IoType of its start and stop channels.
 */
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Serialization.V1;

namespace GARTENO.Model.Serialization.V1
{
    internal class ChannelRangeSerializer
    {
        public string StartChannelName { get; set; }
        public string StopChannelName { get; set; }
        public IoType StartChannelType { get; set; }
        public IoType StopChannelType { get; set; }
    }
}
