/*
 * Describes a span of IO channels between a start and a stop identifier. Groups run from 'A' to
 * 'P', with channels 1 to 8 in each, and either end may be null to make the span open. The public
 * constructors and the parsing helpers sort their ends so the start never lies after the stop,
 * then derive ChannelType from both ends. A static cache, filled once per IoType when the type
 * initializes, hands out shared 8- and 16-channel group ranges. GroupRangeCustom and the All*
 * helpers combine these into wider spans.
 */
using GARTENO.Localization;
using GARTENO.Model.Interfaces.Channels;
using System;
using System.Collections.Generic;

namespace GARTENO.Model.Channels
{
    public class ChannelRange : IChannelRange
    {

        /// <summary>
        /// Covers all eight channels of one group, 1 through 8.
        /// </summary>
        public ChannelRange(char singleGroup, IoType rangeType = IoType.Input)
            : this(singleGroup, singleGroup, rangeType) { }

        public ChannelRange(char startGroup, char stopGroup, IoType rangeType = IoType.Input)
        {
            // Swaps reversed letters, so ('D','B') yields a range from B channel 1 to D channel 8.
            CheckBounds(ref startGroup, ref stopGroup);

            StartChannel = new ChannelIdentifier(startGroup, 1, rangeType);
            StopChannel = new ChannelIdentifier(stopGroup, 8, rangeType);

            ChannelType = GetChannelType();
        }

        /// <summary>
        /// Takes the identifiers as given, without ordering them; the callers in this type order
        /// them first.
        /// </summary>
        internal ChannelRange(IChannelIdentifier startChannel, IChannelIdentifier stopChannel)
        {
            StartChannel = startChannel;
            StopChannel = stopChannel;

            ChannelType = GetChannelType();
        }

        internal ChannelRange(IChannelIdentifier singleChannel)
        {
            StartChannel = singleChannel;
            StopChannel = singleChannel;

            ChannelType = GetChannelType();
        }

        static ChannelRange()
        {
            PopulateDefaultRanges();
        }

        /// <summary>
        /// Sorts the two letters in place so that a is never greater than b; equal letters are left
        /// alone.
        /// </summary>
        protected static void CheckBounds(ref char a, ref char b)
        {
            if (a == b) return;

            char start = (a < b) ? a : b;
            char stop = (a < b) ? b : a;
            a = start;
            b = stop;
        }

        public IChannelIdentifier StartChannel { get; private set; }
        public IChannelIdentifier StopChannel { get; private set; }

        public IoType? ChannelType { get; private set; }

        /// <summary>
        /// Yields null when both ends are null or when the two ends have different IoTypes; an open
        /// range takes the type of its one remaining end. Example: AllChannels joins an Input start
        /// to an Output stop, so its ChannelType is null.
        /// </summary>
        private IoType? GetChannelType()
        {
            if (StartChannel == null && StopChannel == null) return null;

            if (IsOpenRangeHigh) return StartChannel.ChannelType;
            if (IsOpenRangeLow) return StopChannel.ChannelType;
            // Both ends are non-null from here on, so the single-channel and equality checks can
            // read them.
            if (IsSingleChannelRange) return StartChannel.ChannelType;
            if (StartChannel.ChannelType == StopChannel.ChannelType) return StartChannel.ChannelType;
            return null;
        }

        /// <summary>
        /// The object initializer runs after the constructor, so ChannelType was already computed
        /// from the full group and is kept although StopChannel is cleared.
        /// </summary>
        public static ChannelRange OpenRangeFrom(char startGroup)
        {
            var range = new ChannelRange(startGroup)
            {
                StopChannel = null
            };
            return range;
        }

        /// <summary>
        /// Keeps channel 8 of the given group as the stop and clears the start, giving a range that
        /// is open towards lower channels.
        /// </summary>
        public static ChannelRange OpenRangeTo(char startGroup)
        {
            var range = new ChannelRange(startGroup)
            {
                StartChannel = null
            };
            return range;
        }

        public bool IsOpenRangeHigh { get { return StartChannel != null && StopChannel == null; } }
        public bool IsOpenRangeLow { get { return StartChannel == null && StopChannel != null; } }
        public bool IsOpenRange { get { return IsOpenRangeHigh || IsOpenRangeLow; } }

        public bool IsSingleChannelRange
        {
            get
            {
                return StartChannel.EqualTo(StopChannel, true);
            }
        }

        /// <summary>
        /// Copies ChannelType as stored rather than recomputing it; a null argument leaves this
        /// range unchanged.
        /// </summary>
        public void CopyFrom(IChannelRange otherRange)
        {
            if (otherRange == null) return;
            StartChannel = otherRange.StartChannel?.GetCopy();
            StopChannel = otherRange.StopChannel?.GetCopy();
            ChannelType = otherRange.ChannelType;
        }

        public IChannelRange GetCopy()
        {
            // The group 'A' range is only a placeholder; CopyFrom overwrites both ends and the
            // type.
            var ret = new ChannelRange('A');
            ret.CopyFrom(this);
            return ret;
        }

        /// <summary>
        /// Empty parts are dropped, so "A1-A4" gives start "A1" and stop "A4", and a single token
        /// such as "A5" is used for both ends. Null, "" or "-" return null.
        /// </summary>
        public static ChannelRange FromString(string rangeString, IoType ioType = IoType.Input)
        {
            var split = rangeString?.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            if (split == null || split.Length == 0) return null;


            string start = split[0];
            string stop = (split.Length > 1) ? split[1] : start;
            return FromString(start, stop, ioType);
        }

        public static ChannelRange FromString(string startChannelString, string stopChannelString, IoType ioType = IoType.Input)
        {
            ChannelIdentifier startChannel = ChannelIdentifier.FromString(startChannelString, ioType);
            ChannelIdentifier stopChannel = ChannelIdentifier.FromString(stopChannelString, ioType);
            // A failed parse of either end makes the whole range null.
            if (startChannel == null || stopChannel == null) return null;

            // Reversed input is swapped here, so ("A4","A1") gives the same range as ("A1","A4").
            if (stopChannel.SmallerThan(startChannel, true))
                return new ChannelRange(stopChannel, startChannel);
            

            return new ChannelRange(startChannel, stopChannel);
        }

        /// <summary>
        /// Open ranges print an arrow on their open side, a single channel prints its name alone,
        /// and other ranges print both names joined by a hyphen.
        /// </summary>
        public override string ToString()
        {
            if (IsOpenRangeHigh)
                return $"{StartChannel.Name}->";

            if (IsOpenRangeLow)
                return $"->{StopChannel.Name}";

            if (IsSingleChannelRange)
                return $"{StartChannel.Name}";

            return $"{StartChannel.Name}-{StopChannel.Name}";
        }


        public enum RangeSize { _8_Channels, _16_Channels }

        private class InnerRange
        {
            public Dictionary<char, ChannelRange> _8_channels = new Dictionary<char, ChannelRange>();
            public Dictionary<char, ChannelRange> _16_channels = new Dictionary<char, ChannelRange>();
        }

        /// <summary>
        /// Keyed by IoType and filled by PopulateDefaultRanges from the static constructor, so
        /// every IoType value has an entry before any lookup.
        /// </summary>
        private static Dictionary<IoType, InnerRange> _innerRanges = new Dictionary<IoType, InnerRange>();

        /// <summary>
        /// Returns the shared cached instance, or null for a letter outside 'A' to 'P'.
        /// </summary>
        public static ChannelRange GroupRange8(char group, IoType rangeType = IoType.Input)
        {
            if (!_innerRanges[rangeType]._8_channels.ContainsKey(group)) return null;
            return _innerRanges[rangeType]._8_channels[group];
        }

        public static ChannelRange GroupRange16(char group, IoType rangeType = IoType.Input)
        {
            if (!_innerRanges[rangeType]._16_channels.ContainsKey(group)) return null;
            return _innerRanges[rangeType]._16_channels[group];
        }

        public static ChannelRange GroupRange(char group, IoType rangeType, RangeSize rangeSize = RangeSize._8_Channels)
        {
            return (rangeSize == RangeSize._16_Channels) ? GroupRange16(group, rangeType) : GroupRange8(group, rangeType);
        }

        /// <summary>
        /// Always uses the 8-channel group ranges, so ('C','F') spans C channel 1 to F channel 8;
        /// returns null if either letter has no cached group.
        /// </summary>
        public static ChannelRange GroupRangeCustom(char startGroup, char stopGroup, IoType rangeType = IoType.Input)
        {
            CheckBounds(ref startGroup, ref stopGroup);

            var startRange = GroupRange(startGroup, rangeType);
            var stopRange = GroupRange(stopGroup, rangeType);
            if (startRange == null || stopRange == null) return null;
            return new ChannelRange(startRange.StartChannel, stopRange.StopChannel);
        }

        /// <summary>
        /// Pairs neighbouring groups for the 16-channel table. isEven is true on A, C, E and so on,
        /// so C builds a C-to-D range and both 'C' and 'D' map to that same instance. P is the
        /// sixteenth group and falls on an odd step, so no pair reaches past 'P'.
        /// </summary>
        private static void PopulateDefaultRanges()
        {
            foreach (IoType ioType in Enum.GetValues(typeof(IoType)))
            {
                bool isEven = true;
                var innerRange = new InnerRange();
                _innerRanges[ioType] = innerRange;

                for (char group = 'A'; group <= 'P'; group++)
                {
                    innerRange._8_channels[group] = new ChannelRange(group, ioType);
                    if (isEven)
                    {
                        char nextGroup = (char)(group + 1);
                        innerRange._16_channels[group] = new ChannelRange(group, nextGroup, ioType);
                        innerRange._16_channels[nextGroup] = innerRange._16_channels[group];
                    }
                    isEven = !isEven;
                }
            }
        }


        #region Temp

        /// <summary>
        /// Fixed output ranges built from strings while the type initializes, after _innerRanges
        /// but before the static constructor body runs.
        /// </summary>
        private static ChannelRange _defaultMuxRange = ChannelRange.FromString("A1", "A4", IoType.Output);
        public static ChannelRange DefaultMuxRange
        {
            get { return _defaultMuxRange; }
        }

        private static ChannelRange _em24MuxRange = ChannelRange.FromString("B1", "B8", IoType.Output);
        public static ChannelRange Em24MuxRange
        {
            get { return _em24MuxRange; }
        }

        private static ChannelRange _syncRange = ChannelRange.FromString("A5", "A5", IoType.Output);
        public static ChannelRange SyncRange
        {
            get { return _syncRange; }
        }

        #endregion Temp

        public static ChannelRange AllInputs()
        {
            return ChannelRange.GroupRangeCustom('A', 'P', IoType.Input);
        }

        public static ChannelRange AllOutputs()
        {
            return ChannelRange.GroupRangeCustom('A', 'P', IoType.Output);
        }

        /// <summary>
        /// Spans from the first input channel to the last output channel; because the two ends
        /// differ in IoType, the result has a null ChannelType.
        /// </summary>
        public static ChannelRange AllChannels()
        {
            ChannelRange inputs = AllInputs();
            ChannelRange outputs = AllOutputs();

            return new ChannelRange(inputs.StartChannel, outputs.StopChannel);
        }
    }
}
