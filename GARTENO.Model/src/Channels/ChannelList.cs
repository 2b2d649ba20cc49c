/*
 * Keeps an ordered list of channel identifiers together with a dictionary that groups the same
 * items by group letter. Every change goes through the Collection overrides for insert, remove,
 * set and clear. Each override updates the dictionary before changing the underlying list, so
 * GroupedChannels stays in step with the list. Null items are skipped on insert, and a letter
 * whose last item is removed is dropped from the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels
{
    [DebuggerDisplay("Count = {Count}")]
    internal class ChannelList : Collection<IChannelIdentifier>, IChannelList
    {
        /// <summary>
        /// Maps each group letter to its items in insertion order; GroupedChannels returns this
        /// same dictionary.
        /// </summary>
        protected IDictionary<char, IList<IChannelIdentifier>> _groupedChannels = new Dictionary<char, IList<IChannelIdentifier>>();

        public ChannelList(IChannelIdentifier channel = null)
        {
            if (channel != null)
            {
                Add(channel);
            }
        }
        public ChannelList(IEnumerable<IChannelIdentifier> channels)
        {
            if (channels == null)
            {
                return;
            }
            foreach (var channel in channels)
            {
                Add(channel);
            }
        }
        public ChannelList(IEnumerable<string> channels, IoType channelsType)
        {
            if (channels == null)
            {
                return;
            }
            foreach (var channelString in channels)
            {
                // Strings that FromString cannot parse are skipped, so ["A1", "Z3"] yields one
                // channel.
                var channel = ChannelIdentifier.FromString(channelString, channelsType);
                if (channel != null)
                {
                    Add(channel);
                }
            }
        }

        public bool Remove(IChannelIdentifier item)
        {
            // Matches by Identifier text, not by reference, so a different instance with the same
            // type and name removes the first matching item; only that one item is removed.
            var comp = Items.Where(x => x.Identifier == item.Identifier).FirstOrDefault();
            var idx = comp != null ? Items.IndexOf(comp) : -1;
            if (idx < 0)
            {
                return false;
            }
            RemoveItem(idx);
            return true;
        }

        protected override void InsertItem(int index, IChannelIdentifier item)
        {
            // Add also passes through here, so adding null leaves both the list and the groups
            // unchanged.
            if (item == null)
            {
                return;
            }
            AddGroupedChannel(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // Must run before base.RemoveItem, because it reads the item at this index to find it
            // in its group.
            RemoveGroupedChannel(index);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            ClearGroupedChannels();
            base.ClearItems();
        }

        protected override void SetItem(int index, IChannelIdentifier item)
        {
            // The old item leaves its group, and the new one joins the group of its current
            // letter, before the slot is replaced.
            RemoveGroupedChannel(index);
            AddGroupedChannel(item);
            base.SetItem(index, item);
        }

        public IDictionary<char, IList<IChannelIdentifier>> GroupedChannels { get { return _groupedChannels; } }

        protected void AddGroupedChannel(IChannelIdentifier item)
        {
            if (_groupedChannels == null)
            {
                _groupedChannels = new Dictionary<char, IList<IChannelIdentifier>>();
            }
            if (!_groupedChannels.ContainsKey(item.GroupName))
            {
                _groupedChannels[item.GroupName] = new List<IChannelIdentifier>();
            }
            _groupedChannels[item.GroupName].Add(item);
        }

        protected void RemoveGroupedChannel(int index)
        {
            // An out-of-range index leaves the groups untouched.
            if (index < 0 || index >= this.Items.Count) { return; }
            var removedItem = this[index];
            // The group is found by the list that holds the item, because the item's letter
            // may have changed since it was inserted.
            var group = _groupedChannels?.FirstOrDefault(g => g.Value.Contains(removedItem));
            var list = group?.Value;
            if (list == null) { return; }
            list.Remove(removedItem);
            // Emptied letters are removed, so every key in GroupedChannels has at least one item.
            if (list.Count == 0)
            {
                _groupedChannels.Remove(group.Value.Key);
            }
        }

        protected void ClearGroupedChannels()
        {
            _groupedChannels?.Clear();
        }
    }
}
