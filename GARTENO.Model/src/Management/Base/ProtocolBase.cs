/*
 * Builds a protocol's default action list. The protocol is set first, then AutoLockOptionAction
 * entries lock the SplitIO and DoubleScan options on filtered channels. When a group mapper is
 * given, each action is wrapped in a GroupActionWrapper so it runs across every group's range. The
 * GroupMapper property stays null from the constructor, because AddDefaultApplyActions never sets
 * it.
 */
using GARTENO.Model.Interfaces;
using System.Collections.Generic;
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Settings;
using System.Linq;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Base implementation of IChannelProtocol
    /// </summary>
    internal abstract class ProtocolBase : AssetBase, IChannelProtocol
    {
        #region INITIALISATION
        public ProtocolBase()
        {
            this.GroupMapper = null;
        }
        #endregion

        #region PROPERTIES

        public IGroupToRangeMapper GroupMapper { get; protected set; }
        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Stores the default list of IApplyAction used to apply this asset
        /// </summary>
        protected List<IApplyAction> DefaultApplyActions()
        {
            // Order matters: AssetBase.ApplyOn runs these in list order and RevertOn in reverse,
            // so the protocol is set before the option locks and removed after them. The two
            // output entries select output channels and remap each to the input with the same
            // index, for example output 3 to input 3. The last entry selects inputs directly.
            return new List<IApplyAction>
            {
                new SetProtocolAction(this),

                // Lock split IO option on outputs
                new AutoLockOptionAction("GARTENO.Model.Options.SplitIO", new SplitIO_OptionSettings(true))
                {
                    ChannelFilter = (IChannelIdentifier channel) => { return channel.ChannelType == IoType.Output; },
                    ChannelRemap = (IChannelIdentifier channel) => { return new ChannelIdentifier(channel.Index, IoType.Input); }
                },

                // Lock double scan option on outputs
                new AutoLockOptionAction("GARTENO.Model.Options.DoubleScan", new DoubleScanOptionSettings(false))
                {
                    ChannelFilter = (IChannelIdentifier channel) => { return channel.ChannelType == IoType.Output; },
                    ChannelRemap = (IChannelIdentifier channel) => { return new ChannelIdentifier(channel.Index, IoType.Input); }
                },

                // Lock double scan option on inputs
                new AutoLockOptionAction("GARTENO.Model.Options.DoubleScan", new DoubleScanOptionSettings(false))
                {
                    ChannelFilter = (IChannelIdentifier channel) => { return channel.ChannelType == IoType.Input; }
                }
            };
        }

        /// <summary>
        /// Builds the default apply actions using the provided group mapper or not
        /// </summary>
        protected void AddDefaultApplyActions(IGroupToRangeMapper groupMapper = null)
        {
            var defaultActions = DefaultApplyActions();
            if (groupMapper != null)
            {
                // Replaces the list instead of appending, so any actions added earlier are
                // dropped. Every wrapper shares the same mapper instance.
                this._applyActions = defaultActions
                    .Select<IApplyAction, IApplyAction>(action => new GroupActionWrapper(groupMapper) { SingleChannel_Action = action })
                    .ToList();
            }
            else
            {
                // Without a mapper, the actions act on the given channels directly.
                this._applyActions = defaultActions;
            }
        }

        #endregion

    }
}
