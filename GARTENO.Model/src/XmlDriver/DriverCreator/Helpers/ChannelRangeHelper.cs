/*
 * Maps the channel letter ranges of an Em24 meter to a variable kind and to a window of Em24
 * addresses. Each range has a fixed minimum and maximum address. The mux value is the offset of an
 * address inside that window, and Em24AddressFromRange reverses it. The lookups match ranges with
 * EqualTo against the static ranges below, so an IChannelRange instance from elsewhere can still
 * be resolved.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GARTENO.Model.Channels;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.XmlDriver.Variables;
using Em24 = GARTENO.Model.XmlDriver.Variables.Em24;

namespace GARTENO.Model.XmlDriver.DriverCreator.Helpers
{
    public static class ChannelRangeHelper
    {
        /// <summary>
        /// Builds a new read-only list from the dictionary keys on each access, so callers cannot
        /// change the map.
        /// </summary>
        public static ReadOnlyCollection<ChannelRange> AllRanges => m_allRanges.Keys.ToList().AsReadOnly();

        public static readonly ChannelRange CounterRange = new ChannelRange('C', 'F', IoType.Input);
        public static readonly ChannelRange Var1Range = new ChannelRange('G', 'H', IoType.Input);
        public static readonly ChannelRange Var2Range = new ChannelRange('I', 'J', IoType.Input);
        public static readonly ChannelRange Var3Range = new ChannelRange('K', 'L', IoType.Input);
        public static readonly ChannelRange Var4Range = new ChannelRange('M', 'N', IoType.Input);
        public static readonly ChannelRange Var5Range = new ChannelRange('O', 'P', IoType.Input);
        /// <summary>
        /// Static fields are initialized in textual order, so the ranges above must stay declared
        /// before this dictionary; if they came after it, the keys would be null and Dictionary
        /// would throw while the type initializes.
        /// </summary>
        private static Dictionary<ChannelRange, Em24.VarTypes> m_allRanges = new Dictionary<ChannelRange, Em24.VarTypes>
        {
            { CounterRange,    Em24.VarTypes.Counter },
            { Var1Range,       Em24.VarTypes.Variable },
            { Var2Range,       Em24.VarTypes.Variable },
            { Var3Range,       Em24.VarTypes.Variable },
            { Var4Range,       Em24.VarTypes.Variable },
            { Var5Range,       Em24.VarTypes.Variable },
        };

        public static Em24.VarTypes VarTypeFromRange(IChannelRange channelRange)
        {
            // Matches with EqualTo over all entries instead of a key lookup, because the argument
            // is only an IChannelRange and need not be one of these key instances.
            Em24.VarTypes? varType = m_allRanges.Where(x => x.Key.EqualTo(channelRange))
                                                .Select(x => x.Value)
                                                .FirstOrDefault();
            if (varType == null)
            {
                return Em24.VarTypes.None;
            }
            return varType.Value;
        }

        /// <summary>
        /// The counter range and Var1 both start at 0, and each later variable range starts 16
        /// higher; a range matching none of them gives 0.
        /// </summary>
        public static int MinAddressFromRange(IChannelRange channelRange)
        {
            if (CounterRange.EqualTo(channelRange))
            {
                return 0;
            }
            if (Var1Range.EqualTo(channelRange))
            {
                return 0;
            }
            if (Var2Range.EqualTo(channelRange))
            {
                return 16;
            }
            if (Var3Range.EqualTo(channelRange))
            {
                return 32;
            }
            if (Var4Range.EqualTo(channelRange))
            {
                return 48;
            }
            if (Var5Range.EqualTo(channelRange))
            {
                return 64;
            }
            return 0;
        }

        /// <summary>
        /// Counter addresses span 0..127 and each variable range spans 16 addresses ending at
        /// min+15; an unknown range gives 0, so its window is just address 0.
        /// </summary>
        public static int MaxAddressFromRange(IChannelRange channelRange)
        {
            if (CounterRange.EqualTo(channelRange))
            {
                return 127;
            }
            if (Var1Range.EqualTo(channelRange))
            {
                return 15;
            }
            if (Var2Range.EqualTo(channelRange))
            {
                return 31;
            }
            if (Var3Range.EqualTo(channelRange))
            {
                return 47;
            }
            if (Var4Range.EqualTo(channelRange))
            {
                return 63;
            }
            if (Var5Range.EqualTo(channelRange))
            {
                return 79;
            }
            return 0;
        }

        public static int MuxValueFromRange(IChannelRange channelRange, int em24address)
        {
            int minAddress = MinAddressFromRange(channelRange);
            int maxAddress = MaxAddressFromRange(channelRange);
            // An address outside the range window gives -1; for example, Var3Range (32..47) with
            // address 50 returns -1.
            if (em24address < minAddress || em24address > maxAddress)
            {
                return -1;
            }
            // The offset inside the window, for example Var3Range with address 40 gives 40 - 32 =
            // 8.
            int ret = em24address - minAddress;

            return ret;
        }

        public static int Em24AddressFromRange(IChannelRange channelRange, int muxValue)
        {
            // The inverse of MuxValueFromRange with no bounds check, for example Var3Range with
            // mux 8 gives 32 + 8 = 40.
            int ret = MinAddressFromRange(channelRange) + muxValue;
            return ret;
        }
    }
}
