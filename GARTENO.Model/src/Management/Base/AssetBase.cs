/*
 * Checks an asset's match rules against channels, then runs its ordered apply actions, or reverts
 * them in reverse order. CanBeAppliedTo keeps only the errors of failed rules at the highest error
 * level seen and exposes them through FailedRulesErrors. ApplyOn and RevertOn first drop channels
 * whose state already lists, or does not list, this asset's SystemName, except for the generic
 * formula. They swallow each action's exceptions so the remaining actions still run. Subclasses
 * such as OptionBase and ProtocolBase fill _applyActions.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.MatchRules.Errors;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Base definition of an asset, inherited by both IChannelOption and IChannelProtocol
    /// </summary>
    internal abstract class AssetBase : IChannelAsset
    {
        #region HELPERS

        protected List<IMatchRule> _canBeAppliedRules = new List<IMatchRule>();
        protected List<IApplyAction> _applyActions = new List<IApplyAction>();
        /// <summary>
        /// Stays null until CanBeAppliedTo first runs past its null check, so FailedRulesErrors is
        /// null before then.
        /// </summary>
        protected List<string> _failedRulesErrors;

        #endregion

        #region IChannelAsset - ABSTRACT PROPERTIES

        public abstract string SystemName { get; }

        #endregion

        #region IChannelAsset - PROPERTIES

        public IEnumerable<string> FailedRulesErrors { get { return this._failedRulesErrors; } }

        #endregion

        #region IChannelAsset - METHODS

        public virtual bool CanBeAppliedTo(IChannelList channels, IChannelManager channelManager)
        {
            // Returns false and leaves the previous error list untouched.
            if (this._canBeAppliedRules == null) return false;
            this._failedRulesErrors = new List<string>();

            int errorLevel = 0;

            // Check all rules are matched
            foreach (var rule in this._canBeAppliedRules)
            {
                // A rule that throws is treated as passing, because only the error list decides
                // the result.
                try
                {
                    // Check rule
                    if (!rule.Matches(channels, channelManager))
                    {
                        // Example with failing rules at levels 1, 2, 1: the first sets the list to
                        // its errors, the level-2 rule replaces them, and the last is skipped. A
                        // failing rule with a negative level is always skipped because errorLevel
                        // starts at 0.
                        if (rule.ErrorLevel < errorLevel) continue;

                        var ruleErrors = FailedRulesManager.Instance.GetRuleErrorsFor(rule);
                        // A failing rule with no recorded errors adds nothing, so it does not
                        // block the asset.
                        if (ruleErrors == null) continue;

                        // Add errors level after level
                        if (rule.ErrorLevel > errorLevel) this._failedRulesErrors = new List<string>(ruleErrors);
                        else this._failedRulesErrors.AddRange(ruleErrors);
                        errorLevel = rule.ErrorLevel;
                    }
                }
                catch { } // Otherwise catch errors in rule.Matches()
            }

            // OK if there are no errors for the highest error level
            return this._failedRulesErrors.Count == 0;
        }

        public IEnumerable<IChannelIdentifier> ApplyOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            var success =new HashSet<IChannelIdentifier>();
            if (_applyActions == null) return success;

            // Avoid applyting the same protocol on channels
            IChannelList modifiedChannels;
            // Keeps only channels that don't already carry this asset, so it is not applied twice.
            // The generic formula skips this filter and can be applied again.
            if (SystemName != "GARTENO.Model.Formulas.Generic")
                modifiedChannels = new ChannelList(
                    channels.Where(x => !channelManager.GetChannelState(x).Assets.Contains(SystemName))
                    .ToList()
                );
            else
                modifiedChannels = channels;

            // With nothing left to change, returns an empty set without running any action.
            if (modifiedChannels.Count == 0) return success;

            // Apply all actions
            foreach (var action in this._applyActions)
            {
                try
                {
                    // Every action gets the same filtered list, and the results are merged into
                    // one set.
                    var modChannels = action.ApplyActionOn(modifiedChannels, channelManager, settings);
                    if (modChannels != null) success.UnionWith(modChannels);
                }
                catch { } // Otherwise catch errors in ApplyActionOn()
            }

            return success;
        }

        public virtual IEnumerable<IChannelIdentifier> RevertOn(IChannelList channels, IChannelManager channelManager)
        {
            var success = new HashSet<IChannelIdentifier>();
            if (_applyActions == null) return success;

            // Avoid reverting the same non-applied protocol on channels
            IChannelList modifiedChannels;
            // Mirror of the apply filter: keeps only channels that currently carry this asset.
            if (SystemName != "GARTENO.Model.Formulas.Generic")
                modifiedChannels = new ChannelList(
                    channels.Where(x => channelManager.GetChannelState(x).Assets.Contains(SystemName))
                    .ToList()
                );
            else
                modifiedChannels = channels;

            if (modifiedChannels.Count == 0) return success;

            // Revert all actions (in reverse order)
            var revertActions = new List<IApplyAction>(this._applyActions);
            // Actions run last-applied-first. With actions A, B, C, apply runs A, B, C and revert
            // runs C, B, A. No settings are passed, so RevertActionOn gets null.
            revertActions.Reverse();
            foreach (var action in revertActions)
            {
                try
                {
                    var modChannels = action.RevertActionOn(modifiedChannels, channelManager);
                    if (modChannels != null) success.UnionWith(modChannels);
                }
                catch { } // Otherwise catch errors in RevertActionOn()
            }

            return success;
        }

        /// <summary>
        /// Hook called with global settings. The base implementation changes nothing.
        /// </summary>
        public virtual void UpdateGlobalSettings(IAssetSettings globalSettings, IChannelManager channelManager)
        {
            // By default, do nothing
            // Allow overriding method in child class to define custom behaviour
        }

        #endregion

    }
}
