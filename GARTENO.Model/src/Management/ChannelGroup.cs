/*
 * Holds a channel range together with a reason string. Copies are made by building an empty
 * instance and filling it through CopyFrom.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management
{
    internal class ChannelGroup : IChannelGroup
    {
        public IChannelRange GroupRange { get; protected set; }
        public string GroupReason { get; protected set; }

        public ChannelGroup(IChannelRange range, string reason)
        {
            GroupRange = range;
            GroupReason = reason;
        }

        private ChannelGroup()
        {
        }


        public void CopyFrom(IChannelGroup otherGroup)
        {
            if (otherGroup == null) return;
            // The range is duplicated through GetCopy while the reason string is shared; a null
            // range stays null.
            GroupRange = otherGroup.GroupRange?.GetCopy();
            GroupReason = otherGroup.GroupReason;
        }

        public IChannelGroup GetCopy()
        {
            var copy = new ChannelGroup();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
