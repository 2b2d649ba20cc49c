/*
 * Device register addresses as ushort constants, grouped in nested static classes so that callers
 * name one by a path such as ModbusAddress.LiveData.Bcd.Raw.Inputs.Start. Firmware holds identity
 * registers, LiveData holds the measured and diagnostic blocks, and Programming holds the
 * configuration registers. A block is an inclusive Start..Stop pair, and every Size given equals
 * Stop - Start + 1, so Analink.Converted.Inputs at 480..607 has Size 128. Nothing is computed or
 * stored at run time, so editing one value moves that register for every piece of code that uses
 * the constant.
 */
#region using

using System.Diagnostics.CodeAnalysis;

#endregion

namespace GARTENO.Model.Modbus
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal static class ModbusAddress
    {
            /// <summary>
            /// Identity registers sit above the configuration area: 2864 and then 2865..2873. Both
            /// lie past ConfigArea.Stop at 2846.
            /// </summary>
            internal static class Firmware
            {
                /// <summary>
                /// A single register, directly before SerialNumber.Start.
                /// </summary>
                internal const ushort FirmwareNumberId = 2864;
                /// <summary>
                /// This block declares only Start and Stop, so callers must work out its length
                /// themselves: 2873 - 2865 + 1 = 9 registers.
                /// </summary>
                internal static class SerialNumber
                {
                    internal const ushort Start = 2865;
                    internal const ushort Stop = 2873;
                }
            }
            /// <summary>
            /// Live data blocks come in Raw and Converted forms, and most have Inputs and Outputs.
            /// For the Analink raw, Bcd, EightBit and RealTime status blocks, each Outputs start is
            /// its Inputs start plus 256. For example, Bcd.Raw is 192 and 448, and
            /// RealTime.InputStatus and OutputStatus are 0x00 and 0x100. Analink.Converted does not
            /// follow this rule, because its outputs sit only 128 above its inputs.
            /// </summary>
            internal static class LiveData
            {
                /// <summary>
                /// Analink is the widest block without a multiplexer: 64 raw and 128 converted
                /// registers in each direction, plus 32 inverted-bit input registers.
                /// </summary>
                internal static class Analink
                {
                    /// <summary>
                    /// Converted inputs and outputs are back to back: inputs end at 607 and outputs
                    /// begin at 608. With 128 registers each, the pair covers 480..735.
                    /// </summary>
                    internal static class Converted
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 480;
                            internal const ushort Stop = 607;
                            internal const ushort Size = 128;
                        }
                        /// <summary>
                        /// This Start is Inputs.Stop + 1. If Inputs.Stop moves and this Start does
                        /// not, the two blocks either overlap or leave a gap.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal const ushort Start = 608;
                            internal const ushort Stop = 735;
                            internal const ushort Size = 128;
                        }
                    }
                    /// <summary>
                    /// Only inputs have an inverted-bit block. Its 32 registers, 144..175, lie
                    /// between EightBit.Raw.Inputs (128..143) and EightBit.Converted.Inputs
                    /// (176..191).
                    /// </summary>
                    internal static class InvertedBits
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 144;
                            internal const ushort Stop = 175;
                            internal const ushort Size = 32;
                        }
                    }
                    /// <summary>
                    /// Raw blocks hold 64 registers each, half the converted size. Inputs start at
                    /// 8, one past RealTime.InputStatus.Stop at 7.
                    /// </summary>
                    internal static class Raw
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 8;
                            internal const ushort Stop = 71;
                            internal const ushort Size = 64;
                        }
                        /// <summary>
                        /// Starts at 264, one past RealTime.OutputStatus.Stop (0x107 = 263) and 256
                        /// above Raw.Inputs.Start.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal const ushort Start = 264;
                            internal const ushort Stop = 327;
                            internal const ushort Size = 64;
                        }
                    }
                }
                /// <summary>
                /// Bcd uses eight registers per block. Raw inputs at 192..199 are followed directly
                /// by converted inputs at 200..207, and the outputs repeat that layout 256 higher,
                /// at 448..463.
                /// </summary>
                internal static class Bcd
                {
                    internal static class Converted
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 200;
                            internal const ushort Stop = 207;
                            internal const ushort Size = 8;
                        }
                        /// <summary>
                        /// 456 is Inputs.Start 200 + 256, and the range ends at 463, just below
                        /// Analink.Converted.Inputs at 480.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal const ushort Start = 456;
                            internal const ushort Stop = 463;
                            internal const ushort Size = 8;
                        }
                    }
                    internal static class Raw
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 192;
                            internal const ushort Stop = 199;
                            internal const ushort Size = 8;
                        }
                        internal static class Outputs
                        {
                            internal const ushort Start = 448;
                            internal const ushort Stop = 455;
                            internal const ushort Size = 8;
                        }
                    }
                }
                /// <summary>
                /// BcdMux splits each direction into eight groups named by letter pairs, AB to OP,
                /// with 16 registers per group, so one direction spans 8 × 16 = 128 registers.
                /// </summary>
                internal static class BcdMux
                {
                    /// <summary>
                    /// Converted groups are contiguous from 2048. Group k (AB = 0 through OP = 7)
                    /// starts at 2048 + 16k, so Group_OP starts at 2048 + 112 = 2160. Outputs
                    /// follow at 2176, which is 128 above the inputs.
                    /// </summary>
                    internal static class Converted
                    {
                        internal static class Inputs
                        {
                            /// <summary>
                            /// Starts at 2048, directly after EightBitMux.Converted.Outputs.Group_P
                            /// ends at 2047.
                            /// </summary>
                            internal static class Group_AB
                            {
                                internal const ushort Start = 2048;
                                internal const ushort Stop = 2063;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_CD
                            {
                                internal const ushort Start = 2064;
                                internal const ushort Stop = 2079;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_EF
                            {
                                internal const ushort Start = 2080;
                                internal const ushort Stop = 2095;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_GH
                            {
                                internal const ushort Start = 2096;
                                internal const ushort Stop = 2111;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_IJ
                            {
                                internal const ushort Start = 2112;
                                internal const ushort Stop = 2127;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_KL
                            {
                                internal const ushort Start = 2128;
                                internal const ushort Stop = 2143;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_MN
                            {
                                internal const ushort Start = 2144;
                                internal const ushort Stop = 2159;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_OP
                            {
                                internal const ushort Start = 2160;
                                internal const ushort Stop = 2175;
                                internal const ushort Size = 16;
                            }
                        }
                        /// <summary>
                        /// Outputs begin at 2176, one past Inputs.Group_OP.Stop at 2175. The last
                        /// group ends at 2303, and Em24Counter.Converted.Inputs begins at 2304.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal static class Group_AB
                            {
                                internal const ushort Start = 2176;
                                internal const ushort Stop = 2191;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_CD
                            {
                                internal const ushort Start = 2192;
                                internal const ushort Stop = 2207;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_EF
                            {
                                internal const ushort Start = 2208;
                                internal const ushort Stop = 2223;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_GH
                            {
                                internal const ushort Start = 2224;
                                internal const ushort Stop = 2239;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_IJ
                            {
                                internal const ushort Start = 2240;
                                internal const ushort Stop = 2255;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_KL
                            {
                                internal const ushort Start = 2256;
                                internal const ushort Stop = 2271;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_MN
                            {
                                internal const ushort Start = 2272;
                                internal const ushort Stop = 2287;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_OP
                            {
                                internal const ushort Start = 2288;
                                internal const ushort Stop = 2303;
                                internal const ushort Size = 16;
                            }
                        }
                    }
                    /// <summary>
                    /// Raw groups keep the 16-register stride. Inputs start at 880 + 16k and
                    /// outputs at 1136 + 16k, 256 apart; for example, Outputs.Group_CD is 1136 + 16
                    /// = 1152.
                    /// </summary>
                    internal static class Raw
                    {
                        /// <summary>
                        /// Raw inputs begin at 880, one past EightBitMux.Raw.Inputs.Group_OP.Stop
                        /// at 879.
                        /// </summary>
                        internal static class Inputs
                        {
                            internal static class Group_AB
                            {
                                internal const ushort Start = 880;
                                internal const ushort Stop = 895;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_CD
                            {
                                internal const ushort Start = 896;
                                internal const ushort Stop = 911;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_EF
                            {
                                internal const ushort Start = 912;
                                internal const ushort Stop = 927;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_GH
                            {
                                internal const ushort Start = 928;
                                internal const ushort Stop = 943;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_IJ
                            {
                                internal const ushort Start = 944;
                                internal const ushort Stop = 959;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_KL
                            {
                                internal const ushort Start = 960;
                                internal const ushort Stop = 975;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_MN
                            {
                                internal const ushort Start = 976;
                                internal const ushort Stop = 991;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_OP
                            {
                                internal const ushort Start = 992;
                                internal const ushort Stop = 1007;
                                internal const ushort Size = 16;
                            }
                        }
                        /// <summary>
                        /// Outputs end at 1263, and Em24Counter.Raw.Inputs starts at 1264.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal static class Group_AB
                            {
                                internal const ushort Start = 1136;
                                internal const ushort Stop = 1151;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_CD
                            {
                                internal const ushort Start = 1152;
                                internal const ushort Stop = 1167;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_EF
                            {
                                internal const ushort Start = 1168;
                                internal const ushort Stop = 1183;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_GH
                            {
                                internal const ushort Start = 1184;
                                internal const ushort Stop = 1199;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_IJ
                            {
                                internal const ushort Start = 1200;
                                internal const ushort Stop = 1215;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_KL
                            {
                                internal const ushort Start = 1216;
                                internal const ushort Stop = 1231;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_MN
                            {
                                internal const ushort Start = 1232;
                                internal const ushort Stop = 1247;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_OP
                            {
                                internal const ushort Start = 1248;
                                internal const ushort Stop = 1263;
                                internal const ushort Size = 16;
                            }
                        }
                    }
                }
                /// <summary>
                /// Diagnostic registers are single addresses, not ranges, and fall between
                /// Em24Counter.ResetAndSync at 1520 and EightBitMux.Converted at 1536.
                /// </summary>
                internal static class Diagnostic
                {
                    /// <summary>
                    /// DiagFlags at 1524 lies between the Rs485 frame registers (1522, 1523) and
                    /// Rs485.Reset (1525), so the Rs485 members do not form one contiguous range.
                    /// </summary>
                    internal static class Garteno
                    {
                        internal const ushort DiagFlags = 1524;
                    }
                    internal static class Rs485
                    {
                        internal const ushort NumReceivedFrames = 1522;
                        internal const ushort NumErrorFrames = 1523;
                        internal const ushort Reset = 1525;
                    }
                }
                /// <summary>
                /// EightBit blocks hold 16 registers each. Raw inputs are at 128..143 and converted
                /// inputs at 176..191, with the InvertedBits inputs in between. The outputs sit 256
                /// higher, at 384..399 and 432..447.
                /// </summary>
                internal static class EightBit
                {
                    internal static class Converted
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 176;
                            internal const ushort Stop = 191;
                            internal const ushort Size = 16;
                        }
                        /// <summary>
                        /// 432 is Inputs.Start 176 + 256. The block ends at 447, directly before
                        /// Bcd.Raw.Outputs at 448.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal const ushort Start = 432;
                            internal const ushort Stop = 447;
                            internal const ushort Size = 16;
                        }
                    }
                    /// <summary>
                    /// Raw inputs start at 128, well past Analink.Raw.Inputs.Stop at 71.
                    /// </summary>
                    internal static class Raw
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 128;
                            internal const ushort Stop = 143;
                            internal const ushort Size = 16;
                        }
                        internal static class Outputs
                        {
                            internal const ushort Start = 384;
                            internal const ushort Stop = 399;
                            internal const ushort Size = 16;
                        }
                    }
                }
                /// <summary>
                /// The two forms are grouped differently. Converted has sixteen single-letter
                /// groups, A to P, in each direction (256 registers), while Raw has eight
                /// letter-pair groups, AB to OP (128 registers). Every group in either form spans
                /// 16 registers, so raw covers half as many addresses as converted.
                /// </summary>
                internal static class EightBitMux
                {
                    internal static class Converted
                    {
                        /// <summary>
                        /// Group n (A = 0 through P = 15) starts at 1536 + 16n and ends 15 higher.
                        /// For Group_F, n = 5 gives 1616..1631.
                        /// </summary>
                        internal static class Inputs
                        {
                            /// <summary>
                            /// 1536 is the first address after the Diagnostic registers, which end
                            /// at 1525.
                            /// </summary>
                            internal static class Group_A
                            {
                                internal const ushort Start = 1536;
                                internal const ushort Stop = 1551;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_B
                            {
                                internal const ushort Start = 1552;
                                internal const ushort Stop = 1567;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_C
                            {
                                internal const ushort Start = 1568;
                                internal const ushort Stop = 1583;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_D
                            {
                                internal const ushort Start = 1584;
                                internal const ushort Stop = 1599;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_E
                            {
                                internal const ushort Start = 1600;
                                internal const ushort Stop = 1615;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_F
                            {
                                internal const ushort Start = 1616;
                                internal const ushort Stop = 1631;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_G
                            {
                                internal const ushort Start = 1632;
                                internal const ushort Stop = 1647;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_H
                            {
                                internal const ushort Start = 1648;
                                internal const ushort Stop = 1663;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_I
                            {
                                internal const ushort Start = 1664;
                                internal const ushort Stop = 1679;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_J
                            {
                                internal const ushort Start = 1680;
                                internal const ushort Stop = 1695;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_K
                            {
                                internal const ushort Start = 1696;
                                internal const ushort Stop = 1711;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_L
                            {
                                internal const ushort Start = 1712;
                                internal const ushort Stop = 1727;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_M
                            {
                                internal const ushort Start = 1728;
                                internal const ushort Stop = 1743;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_N
                            {
                                internal const ushort Start = 1744;
                                internal const ushort Stop = 1759;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_O
                            {
                                internal const ushort Start = 1760;
                                internal const ushort Stop = 1775;
                                internal const ushort Size = 16;
                            }
                            /// <summary>
                            /// The last input group. It ends at 1791, so Outputs.Group_A follows at
                            /// 1792.
                            /// </summary>
                            internal static class Group_P
                            {
                                internal const ushort Start = 1776;
                                internal const ushort Stop = 1791;
                                internal const ushort Size = 16;
                            }
                        }
                        /// <summary>
                        /// Outputs start at 1792 = 1536 + 256, right after Inputs.Group_P ends at
                        /// 1791. They end at 2047, just before BcdMux.Converted.Inputs at 2048.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal static class Group_A
                            {
                                internal const ushort Start = 1792;
                                internal const ushort Stop = 1807;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_B
                            {
                                internal const ushort Start = 1808;
                                internal const ushort Stop = 1823;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_C
                            {
                                internal const ushort Start = 1824;
                                internal const ushort Stop = 1839;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_D
                            {
                                internal const ushort Start = 1840;
                                internal const ushort Stop = 1855;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_E
                            {
                                internal const ushort Start = 1856;
                                internal const ushort Stop = 1871;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_F
                            {
                                internal const ushort Start = 1872;
                                internal const ushort Stop = 1887;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_G
                            {
                                internal const ushort Start = 1888;
                                internal const ushort Stop = 1903;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_H
                            {
                                internal const ushort Start = 1904;
                                internal const ushort Stop = 1919;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_I
                            {
                                internal const ushort Start = 1920;
                                internal const ushort Stop = 1935;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_J
                            {
                                internal const ushort Start = 1936;
                                internal const ushort Stop = 1951;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_K
                            {
                                internal const ushort Start = 1952;
                                internal const ushort Stop = 1967;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_L
                            {
                                internal const ushort Start = 1968;
                                internal const ushort Stop = 1983;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_M
                            {
                                internal const ushort Start = 1984;
                                internal const ushort Stop = 1999;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_N
                            {
                                internal const ushort Start = 2000;
                                internal const ushort Stop = 2015;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_O
                            {
                                internal const ushort Start = 2016;
                                internal const ushort Stop = 2031;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_P
                            {
                                internal const ushort Start = 2032;
                                internal const ushort Stop = 2047;
                                internal const ushort Size = 16;
                            }
                        }
                    }
                    /// <summary>
                    /// Raw inputs at 752..879 come directly before BcdMux.Raw.Inputs at 880, and
                    /// raw outputs at 1008..1135 come directly before BcdMux.Raw.Outputs at 1136.
                    /// Each output group sits 256 above its matching input group.
                    /// </summary>
                    internal static class Raw
                    {
                        /// <summary>
                        /// Group k (AB = 0 through OP = 7) starts at 752 + 16k, so Group_OP (k = 7)
                        /// gives 864..879.
                        /// </summary>
                        internal static class Inputs
                        {
                            internal static class Group_AB
                            {
                                internal const ushort Start = 752;
                                internal const ushort Stop = 767;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_CD
                            {
                                internal const ushort Start = 768;
                                internal const ushort Stop = 783;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_EF
                            {
                                internal const ushort Start = 784;
                                internal const ushort Stop = 799;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_GH
                            {
                                internal const ushort Start = 800;
                                internal const ushort Stop = 815;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_IJ
                            {
                                internal const ushort Start = 816;
                                internal const ushort Stop = 831;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_KL
                            {
                                internal const ushort Start = 832;
                                internal const ushort Stop = 847;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_MN
                            {
                                internal const ushort Start = 848;
                                internal const ushort Stop = 863;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_OP
                            {
                                internal const ushort Start = 864;
                                internal const ushort Stop = 879;
                                internal const ushort Size = 16;
                            }
                        }
                        /// <summary>
                        /// Outputs begin at 1008 = 752 + 256, one past
                        /// BcdMux.Raw.Inputs.Group_OP.Stop at 1007.
                        /// </summary>
                        internal static class Outputs
                        {
                            internal static class Group_AB
                            {
                                internal const ushort Start = 1008;
                                internal const ushort Stop = 1023;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_CD
                            {
                                internal const ushort Start = 1024;
                                internal const ushort Stop = 1039;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_EF
                            {
                                internal const ushort Start = 1040;
                                internal const ushort Stop = 1055;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_GH
                            {
                                internal const ushort Start = 1056;
                                internal const ushort Stop = 1071;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_IJ
                            {
                                internal const ushort Start = 1072;
                                internal const ushort Stop = 1087;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_KL
                            {
                                internal const ushort Start = 1088;
                                internal const ushort Stop = 1103;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_MN
                            {
                                internal const ushort Start = 1104;
                                internal const ushort Stop = 1119;
                                internal const ushort Size = 16;
                            }
                            internal static class Group_OP
                            {
                                internal const ushort Start = 1120;
                                internal const ushort Stop = 1135;
                                internal const ushort Size = 16;
                            }
                        }
                    }
                }
                /// <summary>
                /// Em24Counter has inputs only, with 256 registers in each form: raw at 1264..1519
                /// and converted at 2304..2559.
                /// </summary>
                internal static class Em24Counter
                {
                    /// <summary>
                    /// A single register at 1520, directly after the raw Em24 block ends at 1519.
                    /// </summary>
                    internal const ushort ResetAndSync = 1520;
                    /// <summary>
                    /// The converted block ends at 2559, one below Programming.Passkey at 2560.
                    /// </summary>
                    internal static class Converted
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 2304;
                            internal const ushort Stop = 2559;
                            internal const ushort Size = 256;
                        }
                    }
                    /// <summary>
                    /// The raw block sits between BcdMux.Raw.Outputs, which ends at 1263, and
                    /// ResetAndSync at 1520.
                    /// </summary>
                    internal static class Raw
                    {
                        internal static class Inputs
                        {
                            internal const ushort Start = 1264;
                            internal const ushort Stop = 1519;
                            internal const ushort Size = 256;
                        }
                    }
                }
                /// <summary>
                /// These values are written in hex. In decimal, Coils is 0..127, InputStatus is
                /// 0..7 and OutputStatus is 256..263.
                /// </summary>
                internal static class RealTime
                {
                    /// <summary>
                    /// Size 128 is 0x007F + 1.
                    /// </summary>
                    internal static class Coils
                    {
                        internal const ushort Start = 0x0000;
                        internal const ushort Stop = 0x007F;
                        internal const ushort Size = 128;
                    }
                    /// <summary>
                    /// InputStatus ends at 7, and Analink.Raw.Inputs begins at 8.
                    /// </summary>
                    internal static class InputStatus
                    {
                        internal const ushort Start = 0x00;
                        internal const ushort Stop = 0x07;
                        internal const ushort Size = 8;
                    }
                    /// <summary>
                    /// 0x100 is 256 and 0x107 is 263, so Analink.Raw.Outputs begins at the next
                    /// address, 264.
                    /// </summary>
                    internal static class OutputStatus
                    {
                        internal const ushort Start = 0x100;
                        internal const ushort Stop = 0x107;
                        internal const ushort Size = 8;
                    }
                }
            }
            /// <summary>
            /// Programming starts at Passkey (2560) and fills 2561..2846 with no gaps. In order, it
            /// packs Rs485_Settings and NumChannels, SplitIo, the seven formula sets, the mux cycle
            /// values, the four channel tables, ChannelRemap, the value delays, the clear values,
            /// the password, the name, the version, the date and DoubleScanFilter. ConfigArea and
            /// ResetArea both describe this whole span.
            /// </summary>
            internal static class Programming
            {
                /// <summary>
                /// Passkey is the register just below the configuration area, so ConfigArea and
                /// ResetArea, which start at 2561, do not include it.
                /// </summary>
                internal const ushort Passkey = 2560;
                /// <summary>
                /// Same address as ConfigArea.Start and ResetArea.Start: the first register of
                /// those areas.
                /// </summary>
                internal const ushort Rs485_Settings = 2561;
                /// <summary>
                /// NumChannels at 2562 sits between Rs485_Settings and SplitIo.Start at 2563.
                /// </summary>
                internal const ushort NumChannels = 2562;
                /// <summary>
                /// ChannelRemap at 2806 follows Output.Protocol.Stop at 2805. The two ValueDelay
                /// registers follow it at 2807 and 2808.
                /// </summary>
                internal const ushort ChannelRemap = 2806;
                /// <summary>
                /// ClearValue mixes two single registers with an eight-register range:
                /// BusFaultyTimeout at 2809, ResetAfterCfgPhase at 2810, then Start..Stop at
                /// 2811..2818. Start is therefore not the lowest address in this class.
                /// </summary>
                internal static class ClearValue
                {
                    internal const ushort BusFaultyTimeout = 2809;
                    internal const ushort ResetAfterCfgPhase = 2810;
                    /// <summary>
                    /// The range runs 2811..2818 and ends just before Configuration.Password.Start
                    /// at 2819.
                    /// </summary>
                    internal const ushort Start = 2811;
                    internal const ushort Stop = 2818;
                    internal const ushort Size = 8;
                }
                /// <summary>
                /// 286 registers, from Rs485_Settings at 2561 to the end of DoubleScanFilter at
                /// 2846 (2846 - 2561 + 1). ResetArea holds the same three values, so changing one
                /// class and not the other leaves them disagreeing.
                /// </summary>
                internal static class ConfigArea
                {
                    internal const ushort Start = 2561;
                    internal const ushort Stop = 2846;
                    internal const ushort Size = 286;
                }
                /// <summary>
                /// Configuration registers run from 2819 to 2838. Password is at 2819..2826 and
                /// Name follows directly at 2827..2834. After UcsVersion's two registers (2835,
                /// 2836) comes Date, at 2837 and 2838.
                /// </summary>
                internal static class Configuration
                {
                    internal const ushort PasswordFlags = 2838;
                    internal static class Date
                    {
                        internal const ushort YearMonth = 2837;
                        internal const ushort DayNumber = 2838;
                    }
                    /// <summary>
                    /// Eight registers directly after Password.Stop at 2826.
                    /// </summary>
                    internal static class Name
                    {
                        internal const ushort Start = 2827;
                        internal const ushort Stop = 2834;
                        internal const ushort Size = 8;
                    }
                    /// <summary>
                    /// Starts at 2819, one past ClearValue.Stop at 2818.
                    /// </summary>
                    internal static class Password
                    {
                        internal const ushort Start = 2819;
                        internal const ushort Stop = 2826;
                        internal const ushort Size = 8;
                    }
                }
                /// <summary>
                /// Seven formula sets, Custom1 to Custom7, of 14 registers each. A set holds
                /// Base.Offset1..Offset2 (7 registers), then Exponent.Offset1..Offset2 (6
                /// registers, with no Exp), then VarType last. Set n begins at 2571 + 14(n - 1).
                /// Custom7 therefore begins at 2571 + 84 = 2655, and its VarType at 2668 ends the
                /// block, just before Multiplexers.Standard.CycleValues at 2669.
                /// </summary>
                internal static class ConversionFormula
                {
                    internal static class Custom1
                    {
                        /// <summary>
                        /// VarType is the last register of the set, after Exponent.Offset2 at 2583,
                        /// not the first.
                        /// </summary>
                        internal const ushort VarType = 2584;
                        /// <summary>
                        /// Base registers run 2571..2577 in declaration order, with Exp between D2
                        /// and Offset2. 2571 is one past SplitIo.Stop at 2570.
                        /// </summary>
                        internal static class Base
                        {
                            internal const ushort Offset1 = 2571;
                            internal const ushort M1 = 2572;
                            internal const ushort M2 = 2573;
                            internal const ushort D1 = 2574;
                            internal const ushort D2 = 2575;
                            internal const ushort Exp = 2576;
                            internal const ushort Offset2 = 2577;
                        }
                        /// <summary>
                        /// Exponent registers at 2578..2583 follow Base's order without Exp.
                        /// Matching members up to D2 are 7 apart (M1: 2572 and 2579), while Offset2
                        /// is 6 apart (2577 and 2583).
                        /// </summary>
                        internal static class Exponent
                        {
                            internal const ushort Offset1 = 2578;
                            internal const ushort M1 = 2579;
                            internal const ushort M2 = 2580;
                            internal const ushort D1 = 2581;
                            internal const ushort D2 = 2582;
                            internal const ushort Offset2 = 2583;
                        }
                    }
                    /// <summary>
                    /// Every Custom2 address is 14 above the matching Custom1 address; for example,
                    /// VarType is 2584 + 14 = 2598.
                    /// </summary>
                    internal static class Custom2
                    {
                        internal const ushort VarType = 2598;
                        internal static class Base
                        {
                            internal const ushort Offset1 = 2585;
                            internal const ushort M1 = 2586;
                            internal const ushort M2 = 2587;
                            internal const ushort D1 = 2588;
                            internal const ushort D2 = 2589;
                            internal const ushort Exp = 2590;
                            internal const ushort Offset2 = 2591;
                        }
                        internal static class Exponent
                        {
                            internal const ushort Offset1 = 2592;
                            internal const ushort M1 = 2593;
                            internal const ushort M2 = 2594;
                            internal const ushort D1 = 2595;
                            internal const ushort D2 = 2596;
                            internal const ushort Offset2 = 2597;
                        }
                    }
                    /// <summary>
                    /// Custom3 is Custom1 + 28, so VarType is 2584 + 28 = 2612.
                    /// </summary>
                    internal static class Custom3
                    {
                        internal const ushort VarType = 2612;
                        internal static class Base
                        {
                            internal const ushort Offset1 = 2599;
                            internal const ushort M1 = 2600;
                            internal const ushort M2 = 2601;
                            internal const ushort D1 = 2602;
                            internal const ushort D2 = 2603;
                            internal const ushort Exp = 2604;
                            internal const ushort Offset2 = 2605;
                        }
                        internal static class Exponent
                        {
                            internal const ushort Offset1 = 2606;
                            internal const ushort M1 = 2607;
                            internal const ushort M2 = 2608;
                            internal const ushort D1 = 2609;
                            internal const ushort D2 = 2610;
                            internal const ushort Offset2 = 2611;
                        }
                    }
                    internal static class Custom4
                    {
                        internal const ushort VarType = 2626;
                        internal static class Base
                        {
                            internal const ushort Offset1 = 2613;
                            internal const ushort M1 = 2614;
                            internal const ushort M2 = 2615;
                            internal const ushort D1 = 2616;
                            internal const ushort D2 = 2617;
                            internal const ushort Exp = 2618;
                            internal const ushort Offset2 = 2619;
                        }
                        internal static class Exponent
                        {
                            internal const ushort Offset1 = 2620;
                            internal const ushort M1 = 2621;
                            internal const ushort M2 = 2622;
                            internal const ushort D1 = 2623;
                            internal const ushort D2 = 2624;
                            internal const ushort Offset2 = 2625;
                        }
                    }
                    internal static class Custom5
                    {
                        internal const ushort VarType = 2640;
                        internal static class Base
                        {
                            internal const ushort Offset1 = 2627;
                            internal const ushort M1 = 2628;
                            internal const ushort M2 = 2629;
                            internal const ushort D1 = 2630;
                            internal const ushort D2 = 2631;
                            internal const ushort Exp = 2632;
                            internal const ushort Offset2 = 2633;
                        }
                        internal static class Exponent
                        {
                            internal const ushort Offset1 = 2634;
                            internal const ushort M1 = 2635;
                            internal const ushort M2 = 2636;
                            internal const ushort D1 = 2637;
                            internal const ushort D2 = 2638;
                            internal const ushort Offset2 = 2639;
                        }
                    }
                    internal static class Custom6
                    {
                        internal const ushort VarType = 2654;
                        internal static class Base
                        {
                            internal const ushort Offset1 = 2641;
                            internal const ushort M1 = 2642;
                            internal const ushort M2 = 2643;
                            internal const ushort D1 = 2644;
                            internal const ushort D2 = 2645;
                            internal const ushort Exp = 2646;
                            internal const ushort Offset2 = 2647;
                        }
                        internal static class Exponent
                        {
                            internal const ushort Offset1 = 2648;
                            internal const ushort M1 = 2649;
                            internal const ushort M2 = 2650;
                            internal const ushort D1 = 2651;
                            internal const ushort D2 = 2652;
                            internal const ushort Offset2 = 2653;
                        }
                    }
                    /// <summary>
                    /// The last set, at 2655..2668, which is Custom1 + 6 × 14 = +84.
                    /// </summary>
                    internal static class Custom7
                    {
                        internal const ushort VarType = 2668;
                        internal static class Base
                        {
                            internal const ushort Offset1 = 2655;
                            internal const ushort M1 = 2656;
                            internal const ushort M2 = 2657;
                            internal const ushort D1 = 2658;
                            internal const ushort D2 = 2659;
                            internal const ushort Exp = 2660;
                            internal const ushort Offset2 = 2661;
                        }
                        internal static class Exponent
                        {
                            internal const ushort Offset1 = 2662;
                            internal const ushort M1 = 2663;
                            internal const ushort M2 = 2664;
                            internal const ushort D1 = 2665;
                            internal const ushort D2 = 2666;
                            internal const ushort Offset2 = 2667;
                        }
                    }
                }
                /// <summary>
                /// Eight registers that end at ConfigArea.Stop (2846), making this the last block
                /// of the configuration area.
                /// </summary>
                internal static class DoubleScanFilter
                {
                    internal const ushort Start = 2839;
                    internal const ushort Stop = 2846;
                    internal const ushort Size = 8;
                }
                /// <summary>
                /// Input and Output each have a Formula range and a Protocol range. All four
                /// declare only Start and Stop, and each spans 32 registers (2709 - 2678 + 1). They
                /// are consecutive from 2678 to 2805.
                /// </summary>
                internal static class Input
                {
                    internal static class Formula
                    {
                        internal const ushort Start = 2678;
                        internal const ushort Stop = 2709;
                    }
                    internal static class Protocol
                    {
                        internal const ushort Start = 2710;
                        internal const ushort Stop = 2741;
                    }
                }
                /// <summary>
                /// The cycle-value registers and the delay registers are kept apart. The
                /// CycleValues sit right after the formula sets, at 2669 and 2670..2677, while the
                /// ValueDelay registers sit after ChannelRemap, at 2807 and 2808.
                /// </summary>
                internal static class Multiplexers
                {
                    internal static class Em24
                    {
                        internal const ushort ValueDelay = 2808;
                        /// <summary>
                        /// Eight registers, after Standard.CycleValues' single register at 2669 and
                        /// before Input.Formula.Start at 2678.
                        /// </summary>
                        internal static class CycleValues
                        {
                            internal const ushort Start = 2670;
                            internal const ushort Stop = 2677;
                            internal const ushort Size = 8;
                        }
                    }
                    internal static class Standard
                    {
                        internal const ushort CycleValues = 2669;
                        internal const ushort ValueDelay = 2807;
                    }
                }
                /// <summary>
                /// Output.Formula starts at 2742, one past Input.Protocol.Stop at 2741.
                /// Output.Protocol ends at 2805, just before ChannelRemap.
                /// </summary>
                internal static class Output
                {
                    internal static class Formula
                    {
                        internal const ushort Start = 2742;
                        internal const ushort Stop = 2773;
                    }
                    internal static class Protocol
                    {
                        internal const ushort Start = 2774;
                        internal const ushort Stop = 2805;
                    }
                }
                /// <summary>
                /// The same span as ConfigArea, 2561..2846, so it also excludes Passkey at 2560.
                /// </summary>
                internal static class ResetArea
                {
                    internal const ushort Start = 2561;
                    internal const ushort Stop = 2846;
                    internal const ushort Size = 286;
                }
                /// <summary>
                /// SplitIo follows NumChannels at 2562 and ends at 2570, one before
                /// Custom1.Base.Offset1 at 2571.
                /// </summary>
                internal static class SplitIo
                {
                    internal const ushort Start = 2563;
                    internal const ushort Stop = 2570;
                    internal const ushort Size = 8;
                }
                /// <summary>
                /// Two registers after Configuration.Name, which ends at 2834, and before
                /// Date.YearMonth at 2837.
                /// </summary>
                internal static class UcsVersion
                {
                    internal const ushort MajorMinor = 2835;
                    internal const ushort Target = 2836;
                }
            }
    }
}
