/*
 * Keeps a per-channel state table, a table of applicable assets (protocols and options) and a set
 * of channel groups, and drives them from bus messages. Each message handler turns the incoming
 * selection into a ChannelList, then applies, reverts or toggles an asset on it. After a change
 * the manager publishes the changed channels' read-only states, a configuration-changed notice
 * when anything moved, and a fresh map of which assets can still be applied. The channel and asset
 * tables are built once in the default constructor; handlers only run after SubscribeMessages has
 * been called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.MatchRules.Errors;
using GARTENO.Model.Management.Settings;
using GARTENO.Model.Messages;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.CustomFormula;
using GARTENO.Model.Messages.Dupline;

namespace GARTENO.Model.Management
{
    internal class ChannelManager : IChannelManager
    {
        /// <summary>
        /// Live set handed out by Groups, so callers that add to or remove from it change this
        /// manager's groups directly.
        /// </summary>
        private readonly HashSet<IChannelGroup> _groups = new HashSet<IChannelGroup>();
        /// <summary>
        /// Keyed by each asset's SystemName; RemoveAssetFrom relies on these keys for its prefix
        /// match.
        /// </summary>
        private Dictionary<string, IChannelAsset> _mappedAssets;
        /// <summary>
        /// Keyed by the identifier string of each channel, so lookups by IChannelIdentifier go
        /// through channel.Identifier.
        /// </summary>
        private Dictionary<string, IChannelState> _mappedChannels;
        private int _numActiveChannels;

        internal ChannelManager()
        {
            NumActiveChannels = 128;
            // Both populate methods return early if their table already exists, so they only fill
            // an empty manager.
            PopulateChannels();
            PopulateAssets();
        }

        internal ChannelManager(int numChannels,
            IEnumerable<IChannelState> inputs, IEnumerable<IChannelState> outputs,
            IEnumerable<IChannelGroup> groups) : this()
        {
            NumActiveChannels = numChannels;
            // The 128-per-type table built by this() is thrown away and replaced by exactly the
            // given inputs and outputs; a duplicate identifier makes Dictionary.Add throw.
            _mappedChannels.Clear();
            foreach (var channel in inputs.Concat(outputs))
                _mappedChannels.Add(channel.Identifier.Identifier, channel);

            _groups.Clear();
            foreach (var group in groups)
                _groups.Add(group);
        }

        /// <summary>
        /// Neither constructor calls this, so a manager receives no messages until it is invoked;
        /// calling it twice subscribes each handler twice.
        /// </summary>
        public void SubscribeMessages()
        {
            var msgSvc = FactoryMessageService.Instance;
            msgSvc.Subscribe(OnSelectionChangedMsg, "GARTENO.Model.Messages.SelectionChanged");
            msgSvc.Subscribe(OnToggleAssetsMsg, "GARTENO.Model.Messages.Dupline.ToggleAsset");
            msgSvc.Subscribe(OnRemoveAssetsMsg, "GARTENO.Model.Messages.Dupline.RemoveAsset");
            msgSvc.Subscribe(OnToggleOrReplaceFormulaMsg, "GARTENO.Model.Messages.Dupline.ToggleOrReplaceFormula");
            msgSvc.Subscribe(OnSetupAssetsMsg, "GARTENO.Model.Messages.ModifyAsset");
        }

        private void OnSelectionChangedMsg(IMessageArgs msgArgs)
        {
            var message = msgArgs?.Message as SelectionChangedMessage;
            if (message == null) return;

            var channelsList = new ChannelList(message.SelectedChannels, message.ChannelsType);
            UpdateAssetsApplicableStatus(channelsList);
        }

        private void OnToggleAssetsMsg(IMessageArgs msgArgs)
        {
            var message = msgArgs?.Message as ToggleAssetMessage;
            if (message == null) return;

            var channelsList = new ChannelList(message.SelectedChannels, message.ChannelsType);
            ToggleAssetIn(channelsList, message.AssetSystemName, message.Settings);
            UpdateAssetsApplicableStatus(channelsList);
        }

        private void OnRemoveAssetsMsg(IMessageArgs msgArgs)
        {
            var message = msgArgs?.Message as RemoveAssetMessage;
            if (message == null) return;

            var channelsList = new ChannelList(message.SelectedChannels, message.ChannelsType);
            RemoveAssetFrom(message.AssetSystemName, channelsList);
        }

        private void OnToggleOrReplaceFormulaMsg(IMessageArgs msgArgs)
        {
            var message = msgArgs?.Message as ToggleOrReplaceFormulaMessage;
            if (message == null) return;

            var channelsList = new ChannelList(message.SelectedChannels, message.ChannelsType);
            // The formula type is wrapped in settings so ToggleAssetIn compares it against each
            // channel's current formula: the same formula everywhere is removed, a different one
            // is applied over it.
            ToggleAssetIn(channelsList, message.AssetSystemName, new FormulaOptionSettings(message.FormulaType));
            // Published before the applicability map so listeners see which custom formulas are in
            // use across every channel, not just the selection.
            NotifyCustomFormulaUtilization();
            UpdateAssetsApplicableStatus(channelsList);
        }

        private void OnSetupAssetsMsg(IMessageArgs msgArgs)
        {
            var message = msgArgs?.Message as ModifyAssetMessage;
            if (message == null) return;

            UpdateAssetGlobalSettings(message.AssetSystemName, message.GlobalSettings);
        }

        /// <summary>
        /// Publishes even when the list is empty, so listeners get a status message after every
        /// apply or revert.
        /// </summary>
        public void NotifyNewChannelStatus(IEnumerable<IChannelIdentifier> channels)
        {
            var chStatus = GetChannelStates(channels)
                .Select(x => (IChannelStateRO)new ChannelStateRO(x)).ToList();

            var message = new NewChannelStatusMessage(chStatus);
            FactoryMessageService.Instance.Publish(message);
        }

        public void NotifyNewChannelStatus(IChannelRange channels)
        {
            var chStatus = GetChannelStates(channels)
                .Select(x => (IChannelStateRO)new ChannelStateRO(x.Value)).ToList();

            var message = new NewChannelStatusMessage(chStatus);
            FactoryMessageService.Instance.Publish(message);
        }

        private void PopulateAssets()
        {
            // Dictionary.Add throws if a protocol and an option share a SystemName.
            if (_mappedAssets != null) return;
            _mappedAssets = new Dictionary<string, IChannelAsset>();

            var proto = ProtocolFactory.Instance.PopulateProtocols();
            foreach (var protocol in proto) _mappedAssets.Add(protocol.SystemName, protocol);

            var opt = OptionFactory.Instance.PopulateOptions();
            foreach (var option in opt) _mappedAssets.Add(option.SystemName, option);

            // Null-valued keys are collected with ToList first, because removing entries while
            // enumerating the dictionary itself would throw.
            _mappedAssets.Where(x => x.Value == null)
                .Select(x => x.Key).ToList()
                .ForEach(key => _mappedAssets.Remove(key));
        }

        private void UpdateAssetsApplicableStatus(IChannelList channelsList)
        {
            // Errors are cleared first because CanBeAppliedTo below records fresh failed rules on
            // each asset; the error map is only read after ToDictionary has forced every
            // applicability check to run.
            FailedRulesManager.Instance.ResetAllErrors();

            var assetsAppMap = _mappedAssets.Values
                .ToDictionary(asset => asset.SystemName, asset => asset.CanBeAppliedTo(channelsList, this));

            var assetsErrMap = _mappedAssets.Values
                .Where(asset => asset.FailedRulesErrors.Count() > 0)
                .ToDictionary(asset => asset.SystemName, asset => asset.FailedRulesErrors);

            // Left as a deferred query, so the formula types are read from the channel states when
            // a listener enumerates UsedFormulas, not at publish time.
            var usedFormulas = GetChannelStates(channelsList).Select(x => x.ExtractFormulaType()).Where(x => x != FormulaType.None).Distinct();

            FactoryMessageService.Instance.Publish(new AssetCanBeAppliedMessage()
            {
                AssetCanBeAppliedMap = assetsAppMap,
                AssetErrorsMap = assetsErrMap,
                UsedFormulas = usedFormulas
            });
        }

        private void ApplyAssetTo(string assetSystemName, IChannelList selectedChannels, IAssetSettings assetSettings)
        {
            // An unknown asset name is ignored silently and nothing is published.
            if (!_mappedAssets.ContainsKey(assetSystemName)) return;

            var changedChannels = _mappedAssets[assetSystemName].ApplyOn(selectedChannels, this, assetSettings).ToList();

            NotifyNewChannelStatus((IEnumerable<IChannelIdentifier>)changedChannels);

            if (changedChannels.Count > 0)
                NotifySomethingChanged();
        }

        private void RemoveAssetFrom(string assetSystemName, IChannelList selectedChannels)
        {
            // Prefix match: a name such as "X" also reverts every asset whose key starts with "X",
            // such as "X.Y".
            var matchingAssetsKeys = _mappedAssets.Keys.Where(x => x.StartsWith(assetSystemName)).ToList();
            if (!matchingAssetsKeys.Any()) return;

            // A set, so a channel changed by several matching assets is reported once; assets
            // returning null are skipped.
            var changedChannels = new HashSet<IChannelIdentifier>();
            foreach (var key in matchingAssetsKeys)
            {
                var collection = _mappedAssets[key].RevertOn(selectedChannels, this);
                if (collection != null)
                    changedChannels.UnionWith(collection);
            }

            NotifyNewChannelStatus((IEnumerable<IChannelIdentifier>)changedChannels);

            if (changedChannels.Count > 0)
                NotifySomethingChanged();
        }

        /// <summary>
        /// Removes the asset when every selected channel already has it (with equal settings, when
        /// settings are given), otherwise applies it. Example: three channels, two carrying the
        /// asset with the same settings and one without, gives false for All and so applies; an
        /// empty selection makes All return true and goes to removal.
        /// </summary>
        private void ToggleAssetIn(IChannelList channelsList, string assetSystemName, IAssetSettings assetSettings)
        {
            var isClearDone = GetChannelStates(channelsList).All(x =>
            {
                var assetExists = x.Assets.Contains(assetSystemName);
                if (assetSettings != null)
                    assetExists &= (assetSettings.EqualsTo(x.GetAssetSettings(assetSystemName)));
                return assetExists;
            });

            if (!isClearDone) ApplyAssetTo(assetSystemName, channelsList, assetSettings);
            else RemoveAssetFrom(assetSystemName, channelsList);
        }

        private void UpdateAssetGlobalSettings(string assetSystemName, IAssetSettings globalSettings)
        {
            if (!_mappedAssets.ContainsKey(assetSystemName)) return;

            _mappedAssets[assetSystemName].UpdateGlobalSettings(globalSettings, this);
            FactoryMessageService.Instance.Publish(
                new AssetModifiedMessage(assetSystemName, globalSettings));
        }

        /// <summary>
        /// Scans every channel, not the selection, and keeps distinct formula values between
        /// Custom1 and Custom7 by their enum order.
        /// </summary>
        private void NotifyCustomFormulaUtilization()
        {
            var usedFormulaTypes = _mappedChannels
                .Select(ch => ch.Value.GetAssetSettings("GARTENO.Model.Formulas.Generic") as FormulaOptionSettings)
                .Where(setting => setting != null &&
                    setting.Value >= FormulaType.Custom1 && setting.Value <= FormulaType.Custom7)
                .Select(setting => setting.Value)
                .Distinct();

            FactoryMessageService.Instance.Publish(
                new CustomFormulaUtilizationMessage(usedFormulaTypes));
        }

        private void NotifySomethingChanged()
        {
            FactoryMessageService.Instance.Publish(new ConfigurationChangedMessage());
        }


        public int NumActiveChannels
        {
            get => _numActiveChannels;
            set
            {
                // Only stores the count; changing it does not add or remove entries in the channel
                // table.
                if (_numActiveChannels == value) return;

                _numActiveChannels = value;
            }
        }

        private void PopulateChannels()
        {
            if (_mappedChannels != null) return;
            _mappedChannels = new Dictionary<string, IChannelState>();

            // Builds 128 channels for every IoType value; identifier strings must differ across
            // types or Add throws.
            foreach (IoType ioType in Enum.GetValues(typeof(IoType)))
                for (var x = 0; x < 128; x++)
                {
                    var newChannel = new ChannelState(x, ioType);
                    _mappedChannels.Add(newChannel.Identifier.Identifier, newChannel);
                }
        }

        public IChannelState GetChannelState(IChannelIdentifier channel)
        {
            // Returns null for identifiers outside the table, which the GetChannelStates list
            // overloads pass on as null entries.
            if (!_mappedChannels.ContainsKey(channel.Identifier)) return null;
            return _mappedChannels[channel.Identifier];
        }

        /// <summary>
        /// The result is keyed by IChannelIdentifier, so lookups in it use that type's equality.
        /// </summary>
        public IDictionary<IChannelIdentifier, IChannelState> GetChannelStates(IChannelRange groupRange)
        {
            return _mappedChannels
                .Where(ch => groupRange.Contains(ch.Value.Identifier))
                .ToDictionary(ch => ch.Value.Identifier, ch => ch.Value);
        }

        /// <summary>
        /// Deferred: states are looked up when the result is enumerated.
        /// </summary>
        public IEnumerable<IChannelState> GetChannelStates(IChannelList channelsList)
        {
            return channelsList.Select(x => GetChannelState(x));
        }

        public IEnumerable<IChannelState> GetChannelStates(IEnumerable<IChannelIdentifier> channelsList)
        {
            return channelsList.Select(x => GetChannelState(x));
        }

        public HashSet<IChannelGroup> Groups => _groups;

        public void AddGroup(IChannelRange groupRange, string groupReason = "GARTENO.Model.Lock.Reasons.Group")
        {
            if (groupRange == null) return;
            _groups.Add(new ChannelGroup(groupRange, groupReason));
        }

        public void RemoveGroup(IChannelRange groupRange)
        {
            if (groupRange == null) return;
            // Removes every group whose range is EqualTo the given one, not only the first.
            _groups.RemoveWhere(x => x.GroupRange.EqualTo(groupRange));
        }

        public void Reset()
        {
            NumActiveChannels = 128;
            // States are reset in place, so the set of channels stays as it was; only their
            // contents and the groups are cleared.
            foreach (var state in _mappedChannels)
                state.Value.Reset();
            _groups.Clear();
        }

        public void CopyFrom(IChannelManager manager)
        {
            if (manager == null) return;

            NumActiveChannels = manager.NumActiveChannels;

            // Only channels inside ChannelRange.AllChannels are taken; they overwrite or add
            // entries by identifier, and channels this manager has that the source lacks are kept.
            var allStates = manager.GetChannelStates(ChannelRange.AllChannels())
                .Select(x => x.Value).ToList();

            foreach (var state in allStates)
                _mappedChannels[state.Identifier.Identifier] = state.GetCopy();

            _groups.Clear();
            foreach (var group in manager.Groups)
                _groups.Add(group.GetCopy());
        }

        public IChannelManager GetCopy()
        {
            // The new manager gets its own 128-per-type channels and freshly populated assets;
            // only channel states, the count and groups are copied, and it has no message
            // subscriptions.
            var manager = new ChannelManager();
            manager.CopyFrom(this);
            return manager;
        }
    }
}
