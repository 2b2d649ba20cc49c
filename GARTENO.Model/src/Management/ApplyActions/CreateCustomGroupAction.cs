/*
 * Builds a custom group: the wrapper puts a CustomGroupLock with count 1 on each channel, and
 * after a whole range is applied the range is registered with the manager under the custom-group
 * reason. After a revert, the range's group is removed.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.Locks;

namespace GARTENO.Model.Management.ApplyActions
{
    internal class CreateCustomGroupAction : GroupActionWrapper
    {
        public CreateCustomGroupAction(IGroupToRangeMapper groupMapper) : base(groupMapper)
        {
            SingleChannel_Action = new LockSingleChannelAction(new CustomGroupLock(1));
            AfterApplyOnGroup_Action = AfterApplyOnGroup;
            AfterRevertOnGroup_Action = AfterRevertOnGroup;
        }

        private void AfterApplyOnGroup(IChannelRange range, IChannelManager channelManager)
        {
            channelManager.AddGroup(range, "GARTENO.Model.Lock.Reasons.CustomGroup");
        }

        private void AfterRevertOnGroup(IChannelRange range, IChannelManager channelManager)
        {
            channelManager.RemoveGroup(range);
        }
    }
}
