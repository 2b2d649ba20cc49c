/*
 * Builds a plain group: the wrapper puts a GroupLock with count 1 on each channel, and after a
 * whole range is applied the range is registered with the manager under the group reason. After a
 * revert, the range's group is removed.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.Locks;

namespace GARTENO.Model.Management.ApplyActions
{
    internal class CreateGroupAction : GroupActionWrapper
    {
        public CreateGroupAction(IGroupToRangeMapper groupMapper) : base(groupMapper)
        {
            SingleChannel_Action = new LockSingleChannelAction(new GroupLock(1));
            AfterApplyOnGroup_Action = AfterApplyOnGroup;
            AfterRevertOnGroup_Action = AfterRevertOnGroup;
        }

        private void AfterApplyOnGroup(IChannelRange range, IChannelManager channelManager)
        {
            channelManager.AddGroup(range, "GARTENO.Model.Lock.Reasons.Group");
        }

        private void AfterRevertOnGroup(IChannelRange range, IChannelManager channelManager)
        {
            channelManager.RemoveGroup(range);
        }
    }
}
