/*
 * Base for channel assets that checks a list of match rules before the asset is used, then runs a
 * list of apply actions to apply or revert it. Subclasses fill _canBeAppliedRules and
 * _applyActions. CanBeAppliedTo keeps the errors of the most severe failing rules. ApplyOn works
 * only on channels that lack the asset and RevertOn only on channels that have it, except for the
 * Generic formula, which uses every given channel. Both return the set of identifiers that the
 * actions report as changed.
 */
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Channels.Base
{
    internal abstract class AssetBase : IChannelAsset
    {
        /// <summary>
        /// Stays null until CanBeAppliedTo first runs, so FailedRulesErrors yields null before
        /// that.
        /// </summary>
        protected List<string> _failedRulesErrors;
        protected List<IMatchRule> _canBeAppliedRules = new List<IMatchRule>();
        protected List<IApplyAction> _applyActions = new List<IApplyAction>();

        public abstract string SystemName { get; }
        public IEnumerable<string> FailedRulesErrors => _failedRulesErrors;

        public virtual bool CanBeAppliedTo(IChannelList channels, IChannelManager channelManager)
        {
            if (_canBeAppliedRules == null)
            {
                return false;
            }

            // Only errors of the highest ErrorLevel among failing rules are kept. Example: failing
            // rules at levels 1, 2, 2, 0 keep the errors of both level 2 rules. The level 1 errors
            // are replaced, and the level 0 rule is skipped.
            _failedRulesErrors = new List<string>();

            int errorLevel = 0;

            foreach (var rule in _canBeAppliedRules)
            {
                try
                {
                    if (!rule.Matches(channels, channelManager))
                    {
                        //lower priority
                        if (rule.ErrorLevel < errorLevel)
                        {
                            continue;
                        }

                        var listOfErrors = FailedRulesManager.Instance.GetRuleErrorsFor(rule);
                        if (listOfErrors == null)
                        {
                            // A failing rule with no error list adds nothing, so by itself it does
                            // not make the result false.
                            continue;
                        }

                        //higher priority, clear prev list
                        if (rule.ErrorLevel > errorLevel)
                        {
                            _failedRulesErrors = new List<string>(listOfErrors);
                        }
                        else
                        {
                            _failedRulesErrors.AddRange(listOfErrors);
                        }

                        errorLevel = rule.ErrorLevel;
                    }
                }
                catch (Exception)
                {
                    //seriously defect...
                }
            }

            // Rules that throw are ignored, so the asset counts as applicable when only throwing
            // rules or rules without an error list fail.
            return _failedRulesErrors.Count == 0;
        }

        public IEnumerable<IChannelIdentifier> ApplyOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            var resultList = new HashSet<IChannelIdentifier>();
            if ((channels == null) || (channelManager == null))
            {
                return resultList;
            }

            //actions defined?
            if (_applyActions == null)
            {
                return resultList;
            }

            //filter for generic protocol we apply it to all channels
            var filteredChannels = SystemName != "GARTENO.Model.Formulas.Generic"
                ? new ChannelList(channels.Where(x => !channelManager.GetChannelState(x).Assets.Contains(SystemName)).ToList())
                : channels;

            //no channel to work after
            if (filteredChannels.Count == 0)
            {
                return resultList;
            }

            foreach (var applyAction in _applyActions)
            {
                try
                {
                    // Each action runs in list order. An action that throws is skipped, and the
                    // next one still runs.
                    var list = applyAction.ApplyActionOn(filteredChannels, channelManager, settings);
                    if (list != null)
                    {
                        resultList.UnionWith(list);
                    }
                }
                catch (Exception)
                {
                    //seriously defect...
                }
            }

            return resultList;
        }

        public virtual IEnumerable<IChannelIdentifier> RevertOn(IChannelList channels, IChannelManager channelManager)
        {
            var resultList = new HashSet<IChannelIdentifier>();
            if ((channels == null) || (channelManager == null))
            {
                return resultList;
            }

            //actions defined?
            if (_applyActions == null)
            {
                return resultList;
            }

            //filter for generic protocol we apply it to all channels
            var filteredChannels = SystemName != "GARTENO.Model.Formulas.Generic"
                ? new ChannelList(channels.Where(x => channelManager.GetChannelState(x).Assets.Contains(SystemName)).ToList())
                : channels;

            //no channel to work after
            if (filteredChannels.Count == 0)
            {
                return resultList;
            }

            // Actions are reverted in the reverse of their apply order. They run on a copy so that
            // _applyActions keeps its order, and no settings are passed.
            var revertList = new List<IApplyAction>(_applyActions);
            revertList.Reverse();
            foreach (var applyAction in revertList)
            {
                try
                {
                    var list = applyAction.RevertActionOn(filteredChannels, channelManager);
                    if (list != null)
                    {
                        resultList.UnionWith(list);
                    }
                }
                catch (Exception)
                {
                    //seriously defect...
                }
            }

            return resultList;
        }

        /// <summary>
        /// The default does nothing, and subclasses may override it.
        /// </summary>
        public virtual void UpdateGlobalSettings(IAssetSettings globalSettings, IChannelManager channelManager)
        {
        }
    }
}
