/*
 * Gives options a default apply action that registers the option on channels.
 */
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Base
{
    internal abstract class OptionBase : AssetBase, IChannelOption
    {
        protected void AddDefaultApplyActions(bool expandActionToGroup = false)
        {
            // When set, the option action is wrapped in a group wrapper with a dynamic range
            // mapper instead of acting on the channels directly.
            if (expandActionToGroup)
            {
                _applyActions.Add(new GroupActionWrapper(new DynamicRangeMapper()) { SingleChannel_Action = new SetOptionAction(this) });
            }
            else
            {
                _applyActions.Add(new SetOptionAction(this));
            }
        }
    }
}
