using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Creates a group for all related channels
    /// </summary>
    internal class CreateGroupAction : GroupActionWrapper
    {
        /// <summary>
        /// Like the custom group, but uses a GroupLock and its own reason key.
        /// </summary>
        public CreateGroupAction(IGroupToRangeMapper groupMapper) : base(groupMapper)
        {
            SingleChannel_Action = new LockSingleChannelAction(new GroupLock(1));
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
            // Registers the range after every channel holds the group lock.
            channelManager.AddGroup(range, "GARTENO.Model.Lock.Reasons.Group");
        }

        /// <summary>
        /// Unregister the group in the <see cref="IChannelManager"/>
        /// </summary>
        /// <param name="range">Affacted channels</param>
        /// <param name="channelManager">Channel manager to manipulate</param>
        private void AfterRevertOnGroup(IChannelRange range, IChannelManager channelManager)
        {
            // Unregisters the range after the locks are removed.
            channelManager.RemoveGroup(range);
        }
    }
}
