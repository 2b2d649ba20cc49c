/*
 * Plain data shapes JSON stores for a channel manager: input and output channel states, groups
 * pairing a channel range with a reason and active protocol, an active-channel count and a GUID
 * kept as a string.
 */
using GARTENO.Model.Interfaces.Channels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GARTENO.Model.Serialization.V1
{
    internal class ChannelGroupSerializer
    {
        public ChannelRangeSerializer GroupRange { get; set; }

        public string GroupReason { get; set; }

        public string ActiveProtocol { get; set; }
    }

    internal class ChannelManagerSerializer
    {    
        public int NumActiveChannels { get; set; }
        public IEnumerable<ChannelStateSerializer> InputChannels { get; set; }
        public IEnumerable<ChannelStateSerializer> OutputChannels { get; set; }
        public IEnumerable<ChannelGroupSerializer> Groups { get; set; }

        public String ChannelsGuid { get; set; }
    }
}
