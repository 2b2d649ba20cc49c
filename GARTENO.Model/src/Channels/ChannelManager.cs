/*
 * Keeps one state object per channel, keyed by identifier string, and a catalogue of protocols and
 * options keyed by system name. It reacts to selection, toggle, remove, formula and asset-setup
 * messages from the shared message service, and publishes channel status, asset applicability,
 * configuration-change and group messages in reply. Channel changes flow from a message handler
 * through ToggleAssetIn, then ApplyAssetTo or RemoveAssetFrom, then the asset's ApplyOn or
 * RevertOn. Any change that alters channel content clears the cached guid, so ChannelsGuid is
 * rebuilt from the current state the next time it is read.
 */
using IXRITOR.Messages;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Messages;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.CustomFormula;
using GARTENO.Model.Messages.Dupline;
using GARTENO.Model.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseFilters = IXRITOR.Messages.BaseMessageFilter.FilterRules;
using DefaultPriority = IXRITOR.Messages.MessagePriority;

namespace GARTENO.Model.Channels
{
    internal class ChannelManager : IChannelManager, IChannelGuidCreator, IChannelGuidItem
    {
        #region Constructors
        /// <summary>
        /// Starts with 128 channels for each IoType value and the full asset catalogue. Setting
        /// NumActiveChannels from 0 to 128 also clears the guid cache.
        /// </summary>
        internal ChannelManager()
        {
            NumActiveChannels = 128;
            PopulateChannels();
            PopulateAssets();
        }

        /// <summary>
        /// Runs the default constructor first, then replaces the 128-per-type channels with the
        /// given inputs and outputs. A duplicate identifier across the two sequences makes
        /// Dictionary.Add throw.
        /// </summary>
        internal ChannelManager(int numChannels, IEnumerable<IChannelState> inputs, IEnumerable<IChannelState> outputs, IEnumerable<IChannelGroup> groups, string channelsGuid) : this()
        {
            NumActiveChannels = numChannels;

            _mappedChannels.Clear();
            foreach (var channel in inputs.Concat(outputs))
            {
                _mappedChannels.Add(channel.Identifier.Identifier, channel);
            }

            // Groups are rebuilt only after the channel map is loaded, because a group without its
            // own protocol takes the active protocol of its start channel from that map.
            Groups.Clear();
            foreach (var group in groups)
            {
                var protocol = group.ActiveProtocol ?? GetChannelState(group.GroupRange.StartChannel).ActiveProtocol;
                Groups.Add(new ChannelGroup(group.GroupRange, group.GroupReason, protocol));
            }

            // Assigned last because setting NumActiveChannels above clears the cache, and the
            // supplied guid would otherwise be lost.
            ChannelsGuidCache = channelsGuid;
        }
        #endregion

        #region Messages
        /// <summary>
        /// The constructors do not subscribe, so a manager receives no messages until this is
        /// called; copies made with GetCopy are not subscribed either.
        /// </summary>
        public void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(OnSelectionChangedMsg, "GARTENO.Model.Messages.SelectionChanged", BaseFilters.Match, DefaultPriority.High);
            FactoryMessageService.Instance.Subscribe(OnToggleAssetsMsg, "GARTENO.Model.Messages.Dupline.ToggleAsset", BaseFilters.Match, DefaultPriority.High);
            FactoryMessageService.Instance.Subscribe(OnRemoveAssetsMsg, "GARTENO.Model.Messages.Dupline.RemoveAsset", BaseFilters.Match, DefaultPriority.High);
            FactoryMessageService.Instance.Subscribe(OnToggleOrReplaceFormulaMsg, "GARTENO.Model.Messages.Dupline.ToggleOrReplaceFormula", BaseFilters.Match, DefaultPriority.High);
            FactoryMessageService.Instance.Subscribe(OnSetupAssetsMsg, "GARTENO.Model.Messages.ModifyAsset", BaseFilters.Match, DefaultPriority.High);
        }

        private void OnSelectionChangedMsg(IMessageArgs msgArgs)
        {
            // A message of any other type is ignored.
            var msg = msgArgs?.Message as SelectionChangedMessage;
            if (msg == null)
            {
                return;
            }

            var channelsList = new ChannelList(msg.SelectedChannels, msg.ChannelsType);
            UpdateAssetsApplicableStatus(channelsList);
        }

        private void OnToggleAssetsMsg(IMessageArgs msgArgs)
        {
            var msg = msgArgs?.Message as ToggleAssetMessage;
            if (msg == null)
            {
                return;
            }

            var channelsList = new ChannelList(msg.SelectedChannels, msg.ChannelsType);
            ToggleAssetIn(channelsList, msg.AssetSystemName, msg.Settings);
            UpdateAssetsApplicableStatus(channelsList);
        }

        private void OnRemoveAssetsMsg(IMessageArgs msgArgs)
        {
            var msg = msgArgs?.Message as RemoveAssetMessage;
            if (msg == null)
            {
                return;
            }

            var channelsList = new ChannelList(msg.SelectedChannels, msg.ChannelsType);
            RemoveAssetFrom(msg.AssetSystemName, channelsList);
        }

        /// <summary>
        /// The formula type is wrapped in settings, so ToggleAssetIn compares settings as well as
        /// presence. If every selected channel already has that same formula, it is removed;
        /// otherwise it is applied, which also replaces a different formula.
        /// </summary>
        private void OnToggleOrReplaceFormulaMsg(IMessageArgs msgArgs)
        {
            var msg = msgArgs?.Message as ToggleOrReplaceFormulaMessage;
            if (msg == null)
            {
                return;
            }

            var channelsList = new ChannelList(msg.SelectedChannels, msg.ChannelsType);
            ToggleAssetIn(channelsList, msg.AssetSystemName, new FormulaOptionSettings(msg.FormulaType));
            // Published before the applicability refresh, so custom-formula users see the new
            // state of every channel, not only the selected ones.
            NotifyCustomFormulaUtilization();
            UpdateAssetsApplicableStatus(channelsList);
        }

        private void OnSetupAssetsMsg(IMessageArgs msgArgs)
        {
            var msg = msgArgs?.Message as ModifyAssetMessage;
            if (msg == null)
            {
                return;
            }

            UpdateAssetGlobalSettings(msg.AssetSystemName, msg.GlobalSettings);
        }

        /// <summary>
        /// Publishes read-only wrappers of the given channels, together with the minimum channel
        /// count that the current protocol placement needs.
        /// </summary>
        public void NotifyNewChannelStatus(IEnumerable<IChannelIdentifier> channels)
        {
            var channelsState = GetChannelStates(channels).Select(x => (IChannelStateRO)new ChannelStateRO(x)).ToList();
            FactoryMessageService.Instance.Publish(new NewChannelStatusMessage(channelsState, GetMinRequiredNumChannels()));
        }

        public void NotifyNewChannelStatus(IChannelRange channels)
        {
            var channelsState = GetChannelStates(channels).Select(x => (IChannelStateRO)new ChannelStateRO(x.Value)).ToList();
            FactoryMessageService.Instance.Publish(new NewChannelStatusMessage(channelsState, GetMinRequiredNumChannels()));
        }

        private void PopulateAssets()
        {
            // Guarded so the catalogue is built only once per instance.
            if (_mappedAssets != null)
            {
                return;
            }

            _mappedAssets = new Dictionary<string, IChannelAsset>();

            // Protocols and options share one dictionary, so a system name used by both, or used
            // twice, makes Add throw.
            foreach (var protocol in ProtocolFactory.Instance.PopulateProtocols())
            {
                _mappedAssets.Add(protocol.SystemName, protocol);
            }

            foreach (var option in OptionFactory.Instance.PopulateOptions())
            {
                _mappedAssets.Add(option.SystemName, option);
            }
            // Drops any entry whose value is null, so later lookups can call members on every
            // stored asset.
            _mappedAssets.Where(x => x.Value == null).Select(x => x.Key).ToList().ForEach(key => _mappedAssets.Remove(key));
        }

        private void UpdateAssetsApplicableStatus(IChannelList channelsList)
        {
            // Errors are reset before the applicability pass, so the error map reflects only this
            // selection.
            FailedRulesManager.Instance.ResetAllErrors();

            var mapOfApplicability = _mappedAssets.Values.ToDictionary(
                                                             asset => asset.SystemName,
                                                             asset => asset.CanBeAppliedTo(channelsList, this));

            // Built after every asset has been evaluated, from each asset's FailedRulesErrors as
            // they stand after the pass; only assets with at least one error appear.
            var mapOfErrors = _mappedAssets.Values.Where(asset => asset.FailedRulesErrors.Count() > 0)
                                                  .ToDictionary(asset => asset.SystemName,
                                                                asset => asset.FailedRulesErrors);

            // A deferred query: it runs only when the message consumer enumerates it, against the
            // channel states at that time.
            var formulasInUse = GetChannelStates(channelsList).Select(x => x.ExtractFormulaType())
                                                              .Where(x => x != FormulaType.NoFormula)
                                                              .Distinct();

            FactoryMessageService.Instance.Publish(new AssetCanBeAppliedMessage()
            {
                AssetCanBeAppliedMap = mapOfApplicability,
                AssetErrorsMap = mapOfErrors,
                UsedFormulas = formulasInUse
            });
        }

        internal void ApplyAssetTo(string assetSystemName, IChannelList selectedChannels, IAssetSettings assetSettings)
        {
            // An unknown system name is ignored, and nothing is published.
            if (!_mappedAssets.ContainsKey(assetSystemName))
            {
                return;
            }
            var appliedTo = _mappedAssets[assetSystemName].ApplyOn(selectedChannels, this, assetSettings).ToList();

            // Status is published even when no channel was changed. The change notification and
            // the guid reset follow only when at least one channel was affected.
            NotifyNewChannelStatus(appliedTo);
            if (appliedTo.Count > 0)
            {
                NotifySomethingChanged();
                InvalidateChannelsGuidCache();
            }
        }

        internal void RemoveAssetFrom(string assetSystemName, IChannelList selectedChannels)
        {
            // Matches by prefix, so removing a parent name also reverts every asset whose name
            // extends it. For example, "GARTENO.Model.Formulas" also covers
            // "GARTENO.Model.Formulas.Generic".
            var nestedAssets = _mappedAssets.Keys.Where(x => x.StartsWith(assetSystemName)).ToList();
            if (!nestedAssets.Any())
            {
                return;
            }

            // A set, so a channel reverted by several nested assets is reported once, as decided
            // by the identifier's equality.
            var removedFrom = new HashSet<IChannelIdentifier>();
            foreach (var nestedAsset in nestedAssets)
            {
                var nestedRemovedFrom = _mappedAssets[nestedAsset].RevertOn(selectedChannels, this);
                if (nestedRemovedFrom != null)
                {
                    removedFrom.UnionWith(nestedRemovedFrom);
                }
            }

            NotifyNewChannelStatus(removedFrom);
            if (removedFrom.Count > 0)
            {
                NotifySomethingChanged();
                InvalidateChannelsGuidCache();
            }
        }

        private void ToggleAssetIn(IChannelList channelsList, string assetSystemName, IAssetSettings assetSettings)
        {
            // The asset counts as present on a channel only if the channel lists it and, when
            // settings are given, its current settings equal them. If all channels pass, the asset
            // is removed; otherwise it is applied. An empty selection passes All, so it goes to
            // RemoveAssetFrom.
            if (!GetChannelStates(channelsList).All(x => 
            {
                var value = x.Assets.Contains(assetSystemName);
                if (assetSettings != null)
                {
                    value &= assetSettings.EqualsTo(x.GetAssetSettings(assetSystemName, false));
                }
                return value;
            }))
            {
                ApplyAssetTo(assetSystemName, channelsList, assetSettings);
            }
            else
            {
                RemoveAssetFrom(assetSystemName, channelsList);
            }
        }

        private void UpdateAssetGlobalSettings(string assetSystemName, IAssetSettings globalSettings)
        {
            if (!_mappedAssets.ContainsKey(assetSystemName))
            {
                return;
            }

            // The asset receives this manager, so it can reach the channel states while updating.
            _mappedAssets[assetSystemName].UpdateGlobalSettings(globalSettings, this);
            FactoryMessageService.Instance.Publish(new AssetModifiedMessage(assetSystemName, globalSettings));
        }

        /// <summary>
        /// Gives one more than the highest index of any input or output channel with a protocol
        /// set. For example, protocols on index 5 and index 9 give 10. With no protocols it gives
        /// 0.
        /// </summary>
        private int GetMinRequiredNumChannels()
        {
            int minNumChannels = 0;
            foreach (IChannelState channel in _mappedChannels.Values)
            {
                /// Only the channels containing assets must be in account
                if (channel.HasProtocolSet())
                {
                    minNumChannels = Math.Max(minNumChannels, channel.Identifier.Index + 1);
                }
            }

            return minNumChannels;
        }

        private void NotifyCustomFormulaUtilization()
        {
            // Reports which of the CustomFormula1..CustomFormula7 formula types are still used on any channel,
            // inputs and outputs alike.
            var utilization = _mappedChannels.Select(x => x.Value.GetAssetSettings("GARTENO.Model.Formulas.Generic", false) as FormulaOptionSettings)
                                                    .Where(setting => setting != null && setting.Value >= FormulaType.CustomFormula1 && setting.Value <= FormulaType.CustomFormula7)
                                                    .Select(setting => setting.Value)
                                                    .Distinct();

            FactoryMessageService.Instance.Publish(new CustomFormulaUtilizationMessage(utilization));
        }

        private void NotifySomethingChanged()
        {
            FactoryMessageService.Instance.Publish(new ConfigurationChangedMessage());
        }
        #endregion

        #region NumActiveChannels
        public int NumActiveChannels
        {
            get => _numActiveChannels;
            set
            {
                // Setting the same value again returns early and keeps the cached guid.
                if (_numActiveChannels == value)
                {
                    return;
                }

                _numActiveChannels = value;
                InvalidateChannelsGuidCache();
            }
        }
        #endregion

        #region Channels handling
        /// <summary>
        /// Runs only while the map is null, creating 128 channels for each IoType value and keying
        /// each by its identifier string.
        /// </summary>
        private void PopulateChannels()
        {
            if (_mappedChannels != null)
            {
                return;
            }

            _mappedChannels = new Dictionary<string, IChannelState>();
            foreach (IoType ioType in Enum.GetValues(typeof(IoType)))
            {
                for (int i = 0; i < 128; ++i)
                {
                    var channelState = new ChannelState(i, ioType);
                    _mappedChannels.Add(channelState.Identifier.Identifier, channelState);
                }
            }
        }

        /// <summary>
        /// Gives null for an identifier that is not in the map, rather than throwing.
        /// </summary>
        public IChannelState GetChannelState(IChannelIdentifier channel)
        {
            if (!_mappedChannels.ContainsKey(channel.Identifier))
            {
                return null;
            }

            return _mappedChannels[channel.Identifier];
        }

        public IDictionary<IChannelIdentifier, IChannelState> GetChannelStates(IChannelRange groupRange)
        {
            // Keyed by the identifier object rather than its string, and filtered by the range's
            // Contains test.
            return _mappedChannels.Where(ch => groupRange.Contains(ch.Value.Identifier, true)).ToDictionary(ch => ch.Value.Identifier, ch => ch.Value);
        }

        public IEnumerable<IChannelState> GetChannelStates(IChannelList channelsList)
        {
            // Deferred, and yields null for any identifier that is not mapped.
            return channelsList.Select(x => GetChannelState(x));
        }

        public IEnumerable<IChannelState> GetChannelStates(IEnumerable<IChannelIdentifier> channelsList)
        {
            return channelsList.Select(x => GetChannelState(x));
        }
        #endregion

        #region Groups handling
        /// <summary>
        /// The group stores the active protocol of its start channel at the time it is added; later
        /// changes to that channel do not update the group.
        /// </summary>
        public void AddGroup(IChannelRange groupRange, string groupReason = "GARTENO.Model.Lock.Reasons.Group")
        {
            if (groupRange == null)
            {
                return;
            }

            var protocol = GetChannelState(groupRange.StartChannel).ActiveProtocol;
            Groups.Add(new ChannelGroup(groupRange, groupReason, protocol));
            NotifyGroupsStatus();
        }

        public void RemoveGroup(IChannelRange groupRange)
        {
            if (groupRange == null)
            {
                return;
            }

            // Removes every stored group whose range is equal to the given one, then republishes
            // the whole group set.
            Groups.RemoveWhere(x => x.GroupRange.EqualTo(groupRange, true));
            NotifyGroupsStatus();
        }

        public void NotifyGroupsStatus()
        {
            FactoryMessageService.Instance.Publish(new NewGroupStatusMessage(Groups));
        }

        /// <summary>
        /// A set, so adding a group equal to one already stored leaves a single entry.
        /// </summary>
        public HashSet<IChannelGroup> Groups { get; } = new HashSet<IChannelGroup>();

        /// <summary>
        /// Protocols in the first list are reported as one single-channel range for each channel
        /// using them. Protocols in the second list are reported as the ranges of groups tagged
        /// with them. Any other protocol has no key.
        /// </summary>
        public IDictionary<string, IEnumerable<IChannelRange>> GetRangesByProtocol()
        {
            var fullResult = new Dictionary<string, IEnumerable<IChannelRange>>();
            string[] protocolWithOwnGroupByConf = new string[] { "GARTENO.Model.Protocols.Analink.Standard", "GARTENO.Model.Protocols.Analink.NoPresence", "GARTENO.Model.Protocols.Em24.Alarm" };

            foreach (var protocol in protocolWithOwnGroupByConf)
            {
                // Both queries are deferred, so each value reflects channel and group state when
                // it is enumerated, not when this method returns.
                var channelsWithThisProtocol = GetChannelStates(ChannelRange.AllChannels())
                                                    .Where(x => x.Value.ActiveProtocol == protocol)
                                                    .Select(x => (IChannelRange)new ChannelRange(x.Key));
                fullResult[protocol] = channelsWithThisProtocol;
            }

            string[] protocolNotWithOwnGroupByConf = new string[] { "GARTENO.Model.Protocols.Bcd.Standard", "GARTENO.Model.Protocols.Bcd.WithMux", "GARTENO.Model.Protocols.EightBits.Standard", "GARTENO.Model.Protocols.EightBits.WithMux", "GARTENO.Model.Protocols.Em24.Analog", "GARTENO.Model.Protocols.Em24.Counter" };

            foreach (var protocol in protocolNotWithOwnGroupByConf)
            {
                var channelsWithThisProtocol = Groups.Where(x => x.ActiveProtocol == protocol).Select(x => x.GroupRange);
                fullResult[protocol] = channelsWithThisProtocol;
            }

            return fullResult;
        }
        #endregion

        #region Copy & Clone
        /// <summary>
        /// The guid cache is cleared explicitly, because the setter skips clearing it when the
        /// count is already 128.
        /// </summary>
        public void Reset()
        {
            NumActiveChannels = 128;
            foreach (var channel in _mappedChannels)
            {
                channel.Value.Reset();
            }
            Groups.Clear();
            InvalidateChannelsGuidCache();
        }

        /// <summary>
        /// Replaces channel states with copies from the source; the source's states are not shared.
        /// Entries with identifiers absent from the source keep their current state. The guid cache
        /// is always cleared.
        /// </summary>
        public void CopyFrom(IChannelManager manager)
        {
            if (manager == null)
            {
                return;
            }

            NumActiveChannels = manager.NumActiveChannels;

            // Read into a list first, so the source is fully enumerated before this map is
            // written. This matters when the source is this same instance.
            var channelStates = manager.GetChannelStates(ChannelRange.AllChannels()).Select(x => x.Value).ToList();
            foreach (var channel in channelStates)
            {
                _mappedChannels[channel.Identifier.Identifier] = channel.GetCopy();
            }

            Groups.Clear();
            foreach (var group in manager.Groups)
            {
                Groups.Add(group.GetCopy());
            }
            // Needed even when the channel count is unchanged, because the setter clears the cache
            // only on a new value.
            InvalidateChannelsGuidCache();
        }

        public IChannelManager GetCopy()
        {
            // The default constructor supplies 128 channels per type and the asset catalogue;
            // CopyFrom then overwrites the channels and groups.
            var manager = new ChannelManager();
            manager.CopyFrom(this);
            return manager;
        }
        #endregion

        #region Guid
        public string GetChannelGuidString()
        {
            // Starts with the active channel count, so two configurations that differ only in that
            // count give different strings.
            var partialGuid = new StringBuilder(32 * 1024);
            partialGuid.Append($"n:{NumActiveChannels}");

            // Appends every mapped channel in dictionary order, whether it is active or not.
            foreach (var channelState in _mappedChannels)
            {
                partialGuid.Append(channelState.Value.GetChannelGuidString());
            }
            return partialGuid.ToString();
        }

        public string ChannelsGuid
        {
            get
            {
                // Rebuilt when the cache is null or empty, which is the state left by every
                // invalidation.
                if (string.IsNullOrEmpty(ChannelsGuidCache))
                {
                    ChannelsGuidCache = GetChannelGuidString().ToGuid();
                }

                return ChannelsGuidCache;
            }
        }

        /// <summary>
        /// Settable inside the assembly, so the second constructor can seed a guid without
        /// recomputing it.
        /// </summary>
        internal string ChannelsGuidCache { get; set; }

        private void InvalidateChannelsGuidCache()
        {
            ChannelsGuidCache = null;
        }

        #endregion

        #region Members
        /// <summary>
        /// Holds inputs and outputs together, keyed by the identifier string.
        /// </summary>
        private Dictionary<string, IChannelState> _mappedChannels;
        private Dictionary<string, IChannelAsset> _mappedAssets;
        private int _numActiveChannels;
        #endregion
    }
}
