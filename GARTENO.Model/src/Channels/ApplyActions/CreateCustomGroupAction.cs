using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Creates a custom group
    /// </summary>
    internal class CreateCustomGroupAction : GroupActionWrapper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="groupMapper">Mapper for group to range</param>
        public CreateCustomGroupAction(IGroupToRangeMapper groupMapper) : base(groupMapper)
        {
            // Each channel in the range gets a custom group lock with count 1. The range is then
            // registered as a group.
            SingleChannel_Action = new LockSingleChannelAction(new CustomGroupLock(1));
            AfterApplyOnGroup_Action = AfterApplyOnGroup;
            AfterRevertOnGroup_Action = AfterRevertOnGroup;
        }

        /// <summary>
        /// Register the new group in the <see cref="IChannelManager"/>
        /// </summary>
        /// <param name="range">Affacted channels</param>
        /// <param name="channelManager">Channel manager to manipulate</param>
        private void AfterApplyOnGroup(IChannelRange range, IChannelManager channelManager)
        {
            // Runs after the per-channel locks are set. The reason key is used to label the group.
            channelManager.AddGroup(range, "GARTENO.Model.Lock.Reasons.CustomGroup");
        }

        /// <summary>
        /// Unregister the group in the <see cref="IChannelManager"/>
        /// </summary>
        /// <param name="range">Affacted channels</param>
        /// <param name="channelManager">Channel manager to manipulate</param>
        private void AfterRevertOnGroup(IChannelRange range, IChannelManager channelManager)
        {
            // Runs after the per-channel locks are removed.
            channelManager.RemoveGroup(range);
        }
    }
}
