/*
 * Names one of 128 channels, index 0 to 127, as a group letter A to P plus a position 1 to 8
 * within that group, eight channels per group. Only Index and ChannelType are stored. GroupName
 * and GroupIndex are computed from Index, and setting either one rewrites Index. Constructors
 * clamp out-of-range input, while the property setters silently ignore it. Strings such as "C5"
 * are parsed by UpdateFromString and FromString.
 */
using System;
using System.Diagnostics;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management
{
    [DebuggerDisplay("{Identifier,nq}")]
    public class ChannelIdentifier : IChannelIdentifier
    {
        private int _index;
        private IoType _channelType;

        public ChannelIdentifier(int chIndex = 0, IoType channelType = IoType.Input)
        {
            Index = AutoFixChannelIndex(chIndex);
            ChannelType = channelType;
        }

        /// <summary>
        /// GroupName is set before GroupIndex, and the first step uses the current GroupIndex,
        /// which is 1 at Index 0. So ('c', 5) first goes to Index 16 and then to 20.
        /// </summary>
        public ChannelIdentifier(char groupName, int groupIndex, IoType channelType = IoType.Input) 
        {
            GroupName = AutoFixGroupName(groupName);
            GroupIndex = AutoFixGroupIndex(groupIndex);
            ChannelType = channelType;
        }

        public int Index
        {
            get => _index;
            set
            {
                // An out-of-range value is dropped with no error, and the old index stays.
                if (!IsValidChannelIndex(value)) return;
                _index = value;
            }
        }

        public char GroupName
        {
            get => ChannelIndexToGroupName(Index);
            set
            {
                if (!IsValidGroupName(value)) return;

                // The current position within the group is kept. At Index 20 (C5), setting 'B'
                // gives 1*8+4 = 12, which reads back as B5.
                var newIndex = ConvertToChannelIndex(value, GroupIndex);
                if (newIndex == Index) return;

                Index = newIndex;
            }         
        }

        public int GroupIndex
        {
            get => ChannelIndexToGroupIndex(Index);
            set
            {
                if (!IsValidGroupIndex(value)) return;
                var newIndex = ConvertToChannelIndex(GroupName, value);
                if (newIndex == Index) return;

                Index = newIndex;
            }
        }

        public IoType ChannelType
        {
            get => _channelType;
            set => _channelType = value;
        }

        /// <summary>
        /// Name gives text such as "C5". Identifier adds the channel type's enum name, as in
        /// "Input_C5", and ChannelList compares this text when removing.
        /// </summary>
        public string Name => $"{GroupName}{GroupIndex}";
        public string Identifier => $"{ChannelType}_{GroupName}{GroupIndex}";

        public void CopyFrom(IChannelIdentifier otherIdentifier)
        {
            if (otherIdentifier == null) return;
            ChannelType = otherIdentifier.ChannelType;
            Index = otherIdentifier.Index;
        }

        public IChannelIdentifier GetCopy()
        {
            var cloned = new ChannelIdentifier();
            cloned.CopyFrom(this);
            return cloned;
        }

        public static int ConvertToChannelIndex(char groupName, int groupIndex)
        {
            groupName = char.ToUpper(groupName);
            // Group letters count from 'A' and positions from 1, so ('C', 5) gives 2*8+4 = 20. The
            // result is then clamped into 0..127.
            return AutoFixChannelIndex((groupName - 'A') * 8 + (groupIndex - 1));
        }

        public static char ChannelIndexToGroupName(int channelIndex)
        {
            // Integer division picks the group: 127 / 8 = 15, which is 'P'.
            return Convert.ToChar('A' + channelIndex / 8);
        }

        public static int ChannelIndexToGroupIndex(int channelIndex)
        {
            return channelIndex % 8 + 1;
        }

        public static bool IsValidChannelIndex(int channelIndex)
        {
            return channelIndex >= 0 && channelIndex <= 127;
        }

        public static bool IsValidGroupName(char groupName)
        {
            groupName = char.ToUpper(groupName);
            return groupName >= 'A' && groupName <= 'P';
        }

        public static bool IsValidGroupIndex(int groupIndex)
        {
            return groupIndex >= 1 && groupIndex <= 8;
        }

        private static int AutoFixChannelIndex(int channelIndex)
        {
            if (channelIndex < 0)
            {
                return 0;
            }
            if (channelIndex > 127)
            {
                return 127;
            }
            return channelIndex;
        }

        private static char AutoFixGroupName(char groupName)
        {
            groupName = char.ToUpper(groupName);
            if (groupName < 'A')
            {
                return 'A';
            } 
            if (groupName > 'P')
            {
                return 'P';
            }
            return groupName;
        }

        private static int AutoFixGroupIndex(int groupIndex)
        {
            if (groupIndex < 1)
            {
                return 1;
            } 
            if (groupIndex > 8)
            {
                return 8;
            }
            return groupIndex;
        }

        public bool UpdateFromString(string nameString, IoType ioType = IoType.Input)
        {
            // Only the first two characters are read: a letter A to P in either case, then one
            // digit 1 to 8. So "c5" is accepted, and anything after those two characters is
            // ignored.
            if (string.IsNullOrEmpty(nameString) || nameString.Length < 2) return false;
            var gn = nameString[0];
            if (!IsValidGroupName(gn)) return false;
            if (!int.TryParse(nameString[1].ToString(), out var gi) || !IsValidGroupIndex(gi)) return false;
            Index = ConvertToChannelIndex(gn, gi);
            ChannelType = ioType;
            return true;
        }

        public static ChannelIdentifier FromString(string nameString, IoType ioType = IoType.Input)
        {
            var cloned = new ChannelIdentifier();
            // Returns null rather than a default channel when parsing fails.
            return !cloned.UpdateFromString(nameString, ioType) ? null : cloned;
        }


    }
}
