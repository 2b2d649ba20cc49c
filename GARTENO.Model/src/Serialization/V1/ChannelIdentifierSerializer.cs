/*
 * Plain data shape naming one channel by its name and IoType.
 */
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Serialization.V1
{
    internal class ChannelIdentifierSerializer
    {
        public string Name { get; set; }
        public IoType ChannelType { get; set; }
    }
}
