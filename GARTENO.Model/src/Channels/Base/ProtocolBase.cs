using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Base
{
    internal abstract class ProtocolBase : AssetBase, IChannelProtocol
    {
        public ProtocolBase()
        {
            GroupMapper = null;
        }

        public IGroupToRangeMapper GroupMapper { get; protected set; }

        /// <summary>
        /// These actions apply to every protocol. The options are locked on the Input channel that
        /// has the same index.
        /// </summary>
        protected List<IApplyAction> DefaultApplyActions()
        {
            var applyActions = new List<IApplyAction>()
            {
                // Force the channel protocol
                new SetProtocolAction(this),
                // Lock the split IO option
                new AutoLockOptionAction("GARTENO.Model.Options.SplitIO", new SplitIO_OptionSettings(true))
                { 
                    ChannelFilter = channel => channel.ChannelType == IoType.Output,
                    ChannelRemap = channel => new ChannelIdentifier(channel.Index, IoType.Input),
                },
                
                // Lock the double scan option (F900X support)
                new AutoLockOptionAction("GARTENO.Model.Options.DoubleScan", new DoubleScanOptionSettings(false))
                {    
                    ChannelFilter = channel => channel.ChannelType == IoType.Output,
                    ChannelRemap = channel => new ChannelIdentifier(channel.Index, IoType.Input),
            },

                new AutoLockOptionAction("GARTENO.Model.Options.DoubleScan", new DoubleScanOptionSettings(false))
                {
                    ChannelFilter = channel => channel.ChannelType == IoType.Input
                }
            };
            return applyActions;
        }

        // This utility method gets called from the derived classes when they are initializing themselves to avoid repeated code everywhere.
        protected void AddDefaultApplyActions(IGroupToRangeMapper groupMapper = null)
        {
            // Generate the default apply actions
            var defaultActions = DefaultApplyActions();

            // If we have a group mapper, use it to interpret all actions BUT all group actions ARE single actions, i.e. handled above
            if (groupMapper != null)
            {
                // Each default action is wrapped so that it runs over the whole group range of any
                // channel it is given.
                _applyActions = defaultActions.Select(action => new GroupActionWrapper(groupMapper)
                {
                    SingleChannel_Action = action,
                }).ToList<IApplyAction>();
            }
            else
            {
                _applyActions = defaultActions;
            }
        }
    }
}
