using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.ApplyActions;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Base implementation of IChannelOption
    /// </summary>
    internal abstract class OptionBase : AssetBase, IChannelOption
    {
        #region PROTECTED METHODS

        /// <summary>
        /// Stores the default list of IApplyAction used to apply this asset
        /// </summary>
        protected void AddDefaultApplyActions(bool expandActionToGroup = false)
        {
            // Allow the option to be applied on a range of channels
            if (expandActionToGroup)
                _applyActions.Add(new GroupActionWrapper(new Mappers.DynamicRangeMapper()) { SingleChannel_Action = new SetOptionAction(this) });
            else
                _applyActions.Add(new SetOptionAction(this));
        }
        #endregion

    }
}
