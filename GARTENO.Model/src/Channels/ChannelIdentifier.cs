/*
 * Identifies one of 128 I/O channels by a flat index from 0 to 127, which is the only stored
 * position. The group letter (A to P, eight channels per letter) and the 1-based position within
 * the group (1 to 8) are computed from that index whenever they are read. The static converters
 * map between the flat and grouped forms. The private AutoFix helpers clamp out-of-range values,
 * while the property setters silently ignore invalid values instead. Names such as "F2" are parsed
 * through UpdateFromString or FromString, and copies are made by carrying over type and index.
 */
using System;
using System.Diagnostics;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels
{
    /// <summary>
    /// Represents a single I/O channel
    /// Holds a channel index and the channel type
    /// </summary>
    [DebuggerDisplay("{Identifier,nq}")]
    public class ChannelIdentifier : IChannelIdentifier
    {
        /// <summary>
        /// Single stored position; GroupName and GroupIndex read it back through Index, so changing
        /// either one rewrites this field.
        /// </summary>
        private int _index;
        private IoType _channelType;

        /// <summary>
        /// Out-of-range indexes are clamped before assignment, so -5 becomes 0 and 200 becomes 127,
        /// instead of being dropped by the rejecting Index setter.
        /// </summary>
        public ChannelIdentifier(int chIndex = 0, IoType channelType = IoType.Input)
        {
            // use set properties to autofix/sanitize
            Index = AutoFixChannelIndex(chIndex);
            ChannelType = channelType;
        }
        /// <summary>
        /// Constructor that uses the group name and index to calculate the index
        /// </summary>
        /// <param name="groupName">Spoken name of the channel group</param>
        /// <param name="groupIndex">Index within the channel group</param>
        /// <param name="channelType">Input or output</param>
        public ChannelIdentifier(char groupName, int groupIndex, IoType channelType = IoType.Input)
        {
            // The letter is upper-cased and clamped to A..P, and the position is clamped to 1..8.
            // Index starts at 0, so GroupIndex reads 1 while the letter is set; the GroupIndex
            // setter then keeps that letter. For ('f', 2): 'F' gives index 40, then position 2
            // gives 41.
            GroupName = AutoFixGroupName(groupName);
            GroupIndex = AutoFixGroupIndex(groupIndex);
            ChannelType = channelType;
        }

        public int Index
        {
            get { return _index; }
            set
            {
                // Values outside 0..127 are dropped without error, and the previous index stays in
                // place.
                if (!IsValidChannelIndex(value))
                {
                    return;
                }
                _index = value;
            }
        }

        /// <summary>
        /// The group identifier
        /// </summary>
        public char GroupName
        {
            get { return ChannelIndexToGroupName(Index); }
            set
            {
                if (!IsValidGroupName(value))
                {
                    return;
                }
                // Keeps the current position within the group and moves to the new letter: at
                // index 41 (F2), setting 'B' gives (66 - 65) * 8 + 1 = 9, which is B2.
                int newIndex = ConvertToChannelIndex(value, GroupIndex);
                if (newIndex == Index)
                {
                    return;
                }
                Index = newIndex;
            }
        }

        /// <summary>
        /// The index within the group (7, 3, etc)
        /// </summary>
        public int GroupIndex
        {
            get { return ChannelIndexToGroupIndex(Index); }
            set
            {
                if (!IsValidGroupIndex(value))
                {
                    return;
                }
                // Keeps the current letter: at index 41 (F2), setting 7 gives 5 * 8 + 6 = 46,
                // which is F7.
                int newIndex = ConvertToChannelIndex(GroupName, value);
                if (newIndex == Index)
                {
                    return;
                }
                Index = newIndex;
            }
        }

        public IoType ChannelType
        {
            get { return _channelType; }
            set
            {
                _channelType = value;
            }
        }

        /// <summary>
        /// Gets the canonical representation -- "A7" (6), "F2" (41), etc
        /// </summary>
        public string Name
        {
            get { return $"{GroupName}{GroupIndex}"; }
        }

        /// <summary>
        /// Gets the full identifier -- "Input_A7" (6), "Output_F2" (41), etc
        /// </summary>
        public string Identifier
        {
            // ChannelType is written with its enum name, so index 41 as an output reads
            // "Output_F2".
            get { return $"{ChannelType}_{GroupName}{GroupIndex}"; }
        }

        /// <summary>
        /// Copies the data from another IChannelIdentifier
        /// </summary>
        public void CopyFrom(IChannelIdentifier otherIdentifier)
        {
            // A null source leaves this identifier unchanged.
            if (otherIdentifier == null)
            {
                return;
            }
            ChannelType = otherIdentifier.ChannelType;
            Index = otherIdentifier.Index;
        }

        public IChannelIdentifier GetCopy()
        {
            // Starts as index 0 and an input, then takes this instance's type and index, so the
            // copy is a separate object with equal values.
            var copy = new ChannelIdentifier();
            copy.CopyFrom(this);
            return copy;
        }

        public static int ConvertToChannelIndex(char groupName, int groupIndex)
        {
            groupName = char.ToUpper(groupName);
            // Letter 'F' (70) with position 2 gives (70 - 65) * 8 + (2 - 1) = 41. Results outside
            // 0..127 are clamped rather than rejected.
            return AutoFixChannelIndex((groupName - 65) * 8 + (groupIndex - 1));
        }

        public static char ChannelIndexToGroupName(int channelIndex)
        {
            // Integer division picks the letter: 41 / 8 = 5, and 65 + 5 gives 'F'. No range check
            // is done here.
            return Convert.ToChar(65 + (channelIndex / 8)); // 65 === 'A'
        }

        public static int ChannelIndexToGroupIndex(int channelIndex)
        {
            // For index 41: 41 % 8 = 1, plus 1 gives position 2.
            return (channelIndex % 8) + 1; // index is 1-8 instead of 0-7
        }

        public static bool IsValidChannelIndex(int channelIndex)
        {
            return !(channelIndex < 0 || channelIndex > 127);
        }

        public static bool IsValidGroupName(char groupName)
        {
            // Upper-cases first, so lowercase letters a..p are accepted.
            groupName = char.ToUpper(groupName);
            return !(groupName < 'A' || groupName > 'P');
        }

        public static bool IsValidGroupIndex(int groupIndex)
        {
            return !(groupIndex < 1 || groupIndex > 8);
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

        /// <summary>
        /// Sets the properties based on a name string
        /// </summary>
        /// <param name="nameString">The string "F7", "D4", etc</param>
        /// <param name="ioType">Input or output</param>
        public bool UpdateFromString(string nameString, IoType ioType = IoType.Input)
        {
            // Only the first two characters are read, a letter and then a single digit. Anything
            // after them is not examined.
            if (string.IsNullOrEmpty(nameString) || nameString.Length < 2)
            {
                return false;
            }

            char groupName = nameString[0];
            if (!IsValidGroupName(groupName))
            {
                return false;
            }

            int groupIndex;
            // Because only one character is parsed, "F9" and "F0" fail the 1..8 position check.
            if (!int.TryParse(nameString[1].ToString(), out groupIndex) || !IsValidGroupIndex(groupIndex))
            {
                return false;
            }

            Index = ConvertToChannelIndex(groupName, groupIndex);
            ChannelType = ioType;
            return true;
        }

        public static ChannelIdentifier FromString(string nameString, IoType ioType = IoType.Input)
        {
            var item = new ChannelIdentifier();
            // Returns null rather than a default channel when the string does not parse.
            if (!item.UpdateFromString(nameString, ioType))
            {
                return null;
            }
            return item;
        }
    }
}
