/*
 * Holds a channel range together with a reason string and a protocol string, and can copy its
 * values from another group or build a fresh copy. GetChannelGuidString joins the shortened
 * protocol, the reason and the range into one tagged text key, using fallback names when a value
 * is null.
 */
using GARTENO.Model.Channels;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Utils;
using System.Text;

namespace GARTENO.Model.Channels
{
    internal class ChannelGroup : IChannelGroup, IChannelGuidItem
    {
        // Which range of channels belongs to this group
        public IChannelRange GroupRange { get; protected set; }

        // Why are they in the same group?
        public string GroupReason { get; protected set; }

        // Which protocol are they currently running?
        public string ActiveProtocol { get; protected set; }

        // Main constructor
        public ChannelGroup(IChannelRange range, string reason, string protocol)
        {
            GroupRange = range;
            GroupReason = reason;
            ActiveProtocol = protocol;
        }

        // Hidden constructor
        private ChannelGroup() {}

        public void CopyFrom(IChannelGroup otherGroup)
        {
            // A null source leaves this group's values unchanged.
            if (otherGroup == null) return;

            // The range comes through its own GetCopy, so this group does not hold the source's
            // range instance; a null range stays null.
            GroupRange = otherGroup.GroupRange?.GetCopy();
            GroupReason = otherGroup.GroupReason;
            ActiveProtocol = otherGroup.ActiveProtocol;
        }

        public IChannelGroup GetCopy()
        {
            // The private constructor leaves every property null, so the copy only gets its values
            // from the CopyFrom call that follows.
            var copy = new ChannelGroup();
            copy.CopyFrom(this);
            return copy;
        }

        public string GetChannelGuidString()
        {
            var sb = new StringBuilder(128);
            // The parts are appended without separators, so the key reads like g{p:...r:...g:...},
            // with "g" used both as the outer tag and as the range tag.
            sb.Append("g{");

            // Protocol
            var protocol = ActiveProtocol ?? "GARTENO.Model.Protocols.None";
            protocol = protocol.LastSubstringFrom('.', 2);
            sb.Append(string.Format("p:{0}", protocol));

            // Reason
            var reason = GroupReason ?? "GARTENO.Model.Lock.Reasons.AnyReason";
            reason = reason.LastSubstringFrom('.', 1);
            sb.Append(string.Format("r:{0}", reason));

            // Channel range
            sb.Append(string.Format("g:{0}", GroupRange));

            // Termination
            sb.Append("}");

            return sb.ToString();
        }
    }
}
