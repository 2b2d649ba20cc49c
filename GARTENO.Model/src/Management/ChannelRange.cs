/*
 * Describes a span of channels by a start and stop identifier, where groups are letters 'A' to 'P'
 * of eight channels each. Group-letter constructors normalise the letters into ascending order and
 * cover channel 1 of the first group to channel 8 of the last. A null start or stop marks an open
 * range. The static constructor pre-builds 8-channel and paired 16-channel ranges for each IoType,
 * which the GroupRange helpers return from that table.
 */
using System;
using System.Collections.Generic;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management
{
    public class ChannelRange : IChannelRange
    {
        public IChannelIdentifier StartChannel { get; private set; }
        public IChannelIdentifier StopChannel { get; private set; }

        public ChannelRange(char singleGroup, IoType rangeType = IoType.Input)
            : this(singleGroup, singleGroup, rangeType)
        {
        }

        /// <summary>
        /// Example: ('D', 'B') becomes 'B' to 'D' through CheckBounds, giving B1 to D8.
        /// </summary>
        public ChannelRange(char startGroup, char stopGroup, IoType rangeType = IoType.Input)
        {
            CheckBounds(ref startGroup, ref stopGroup);

            StartChannel = new ChannelIdentifier(startGroup, 1, rangeType);
            StopChannel = new ChannelIdentifier(stopGroup, 8, rangeType);
        }

        internal ChannelRange(IChannelIdentifier startChannel, IChannelIdentifier stopChannel)
        {
            StartChannel = startChannel;
            StopChannel = stopChannel;
        }

        public static ChannelRange OpenRangeFrom(char startGroup)
        {
            // Keeps the given group's channel 1 as start and drops the stop.
            return new ChannelRange(startGroup, IoType.Input) { StopChannel = null };
        }

        public static ChannelRange OpenRangeTo(char startGroup)
        {
            // Keeps the given group's channel 8 as stop and drops the start.
            return new ChannelRange(startGroup, IoType.Input) { StartChannel = null };
        }

        public bool IsOpenRangeHigh => StartChannel != null && StopChannel == null;

        public bool IsOpenRangeLow => StartChannel == null && StopChannel != null;

        public bool IsOpenRange => IsOpenRangeHigh || IsOpenRangeLow;

        public void CopyFrom(IChannelRange otherRange)
        {
            if (otherRange == null) return;
            // Nulls are copied as well, so an open range stays open in the copy.
            StartChannel = otherRange.StartChannel?.GetCopy();
            StopChannel = otherRange.StopChannel?.GetCopy();
        }

        public IChannelRange GetCopy()
        {
            // The 'A' range is a placeholder; CopyFrom replaces both ends.
            var rangeCopy = new ChannelRange('A');
            rangeCopy.CopyFrom(this);
            return rangeCopy;
        }

        public static ChannelRange FromString(string startString, string stopString, IoType ioType = IoType.Input)
        {
            var startChannel = ChannelIdentifier.FromString(startString, ioType);
            var stopChannel = ChannelIdentifier.FromString(stopString, ioType);

            if (startChannel == null || stopChannel == null) return null;

            // Reversed input is swapped, so "B3" to "A2" yields A2 to B3.
            if (stopChannel.SmallerThan(startChannel))
                return new ChannelRange(stopChannel, startChannel);

            return new ChannelRange(startChannel, stopChannel);
        }

        /// <summary>
        /// Filled by the static constructor, which runs after the static field initializers below;
        /// FromString does not use it, so those initializers do not depend on it.
        /// </summary>
        private static readonly Dictionary<IoType, InnerRange> _innerRanges = 
            new Dictionary<IoType, InnerRange>();

        private static ChannelRange _defaultMuxRange = FromString("A1", "A4", IoType.Output);
        public static ChannelRange DefaultMuxRange => _defaultMuxRange;

        private static ChannelRange _em24MuxRange = FromString("B1", "B8", IoType.Output);
        public static ChannelRange Em24MuxRange => _em24MuxRange;

        private static ChannelRange _syncRange = FromString("A5", "A5", IoType.Output);
        public static ChannelRange SyncRange => _syncRange;

        public enum RangeSize
        {
            _8_Channels, _16_Channels
        }

        public static ChannelRange GroupRange8(char group, IoType rangeType = IoType.Input)
        {
            // Returns the shared cached instance, not a copy, and null for letters outside 'A' to
            // 'P'.
            if (!_innerRanges[rangeType]._8_channels.ContainsKey(group)) return null;
            return _innerRanges[rangeType]._8_channels[group];
        }

        public static ChannelRange GroupRange16(char group, IoType rangeType = IoType.Input)
        {
            if (!_innerRanges[rangeType]._16_channels.ContainsKey(group)) return null;
            return _innerRanges[rangeType]._16_channels[group];
        }

        /// <summary>
        /// Any size other than 16 channels falls back to the 8-channel table.
        /// </summary>
        public static ChannelRange GroupRange(char group, IoType rangeType, RangeSize rangeSize = RangeSize._8_Channels)
        {
            switch (rangeSize)
            {
                case RangeSize._16_Channels:
                    return GroupRange16(group, rangeType);
                default:
                    return GroupRange8(group, rangeType);
            }
        }

        /// <summary>
        /// Built from 8-channel group ranges, so 'A' to 'P' runs from A1 to P8; null if either
        /// letter is outside the table.
        /// </summary>
        public static ChannelRange GroupRangeCustom(char startGroup, char stopGroup, IoType rangeType = IoType.Input)
        {
            CheckBounds(ref startGroup, ref stopGroup);
            var rangeStart = GroupRange(startGroup, rangeType);
            var rangeStop = GroupRange(stopGroup, rangeType);
            if (rangeStart == null || rangeStop == null) return null;
            return new ChannelRange(rangeStart.StartChannel, rangeStop.StopChannel);
        }

        private static void PopulateDefaultRanges()
        {
            foreach (IoType ioType in Enum.GetValues(typeof(IoType)))
            {
                var populateRange = true;
                var innerRange = new InnerRange();
                _innerRanges[ioType] = innerRange;

                // populateRange alternates, so pairs start at A, C, E and so on: 'A' stores A to B
                // under both 'A' and 'B', 'B' is skipped, 'C' stores C to D, ending with O to P at
                // 'O'.
                for (var groupId = 'A'; groupId <= 'P'; ++groupId)
                {
                    innerRange._8_channels[groupId] = 
                        new ChannelRange(groupId, ioType);

                    if (populateRange)
                    {
                        var nextGroupId = (char)(groupId + 1);
                        innerRange._16_channels[groupId] =
                            new ChannelRange(groupId, nextGroupId, ioType);
                        innerRange._16_channels[nextGroupId] =
                            innerRange._16_channels[groupId];
                    }
                    
                    populateRange = !populateRange;
                }
            }
        }

        public static ChannelRange AllInputs()
        {
            return GroupRangeCustom('A', 'P', IoType.Input);
        }

        public static ChannelRange AllOutputs()
        {
            return GroupRangeCustom('A', 'P', IoType.Output);
        }

        public static ChannelRange AllChannels()
        {
            var start = AllInputs();
            var end = AllOutputs();
            // Runs from input A1 to output P8; which channels fall inside depends on how
            // ChannelIdentifier orders the two types.
            return new ChannelRange(start.StartChannel, end.StopChannel);
        }


        static ChannelRange()
        {
            PopulateDefaultRanges();
        }

        private class InnerRange
        {
            public Dictionary<char, ChannelRange> _8_channels = new Dictionary<char, ChannelRange>();
            public Dictionary<char, ChannelRange> _16_channels = new Dictionary<char, ChannelRange>();
        }

        /// <summary>
        /// Puts the two letters in ascending order in place, leaving equal letters untouched.
        /// </summary>
        protected static void CheckBounds(ref char a, ref char b)
        {
            if (a == b) return;
            char min = a < b ? a : b;
            char max = a < b ? b : a;
            a = min;
            b = max;
        }
    }
}
