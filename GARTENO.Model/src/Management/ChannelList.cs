/*
 * Keeps channel identifiers in order and, alongside them, a dictionary from group letter to the
 * channels of that group. Every insert, removal, replacement and clear passes through the
 * overridden Collection hooks, which update the dictionary before the base list changes. The
 * constructors accept one channel, a sequence of channels, or name strings parsed with a given IO
 * type. Null channels and names that fail to parse are skipped.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management
{
    internal class ChannelList: Collection<IChannelIdentifier>, IChannelList
    {
        protected IDictionary<char, IList<IChannelIdentifier>> _groupedChannels =
            new Dictionary<char, IList<IChannelIdentifier>>();

        public ChannelList(IChannelIdentifier channel = null)
        {
            if (channel == null)
            {
                return;
            }
            Add(channel);
        }

        public ChannelList(IEnumerable<IChannelIdentifier> channels)
        {
            if (channels == null) return;
            foreach (var channel in channels)
            {
                Add(channel);
            }
        }

        public ChannelList(IEnumerable<string> channels, IoType channelsType)
        {
            if (channels == null) return;
            foreach (var strChannel in channels)
            {
                var channel = ChannelIdentifier.FromString(strChannel, channelsType);
                if (channel != null)
                {
                    Add(channel);
                }
            }
        }


        public bool Remove(IChannelIdentifier item)
        {
            // Matching is by Identifier text, so a different instance with the same type and
            // channel removes the first stored match.
            var targetItem = Items.Where(x => x.Identifier == item.Identifier).FirstOrDefault();
            var index = targetItem != null ? Items.IndexOf(targetItem) : -1;
            if (index < 0) return false;
            RemoveItem(index);
            return true;
        }


        protected override void InsertItem(int index, IChannelIdentifier item)
        {
            // Null items are dropped silently, so Add(null) leaves both the list and the groups
            // unchanged.
            if (item == null) return;
            AddGroupedChannel(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The grouping is updated first because RemoveGroupedChannel reads the item that is
            // still at this index.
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

            // A group is created on first use and keyed by the channel's group letter at the time
            // the channel is added.
            if (!_groupedChannels.ContainsKey(item.GroupName))
            {
                _groupedChannels[item.GroupName] = new List<IChannelIdentifier>();
            }
            _groupedChannels[item.GroupName].Add(item);
        }

        protected void RemoveGroupedChannel(int index)
        {
            if (index < 0 || index >= Items.Count) return;
            var item = this[index];
            var group = _groupedChannels?[item.GroupName];
            if (group == null) return;
            group?.Remove(item);
            // When a group's last channel is removed, its key is removed too, so GroupedChannels
            // never keeps an empty list.
            if (group.Count == 0)
            {
                _groupedChannels.Remove(item.GroupName);
            }
        }

        protected void ClearGroupedChannels()
        {
            _groupedChannels?.Clear();
        }
    }
}
