/*
 * Turns published Em24, formula and realtime variables into DriverVar entries for a Modbus driver,
 * and returns null for a null or unpublished variable. For Em24 and formula variables, an
 * EntryInfo is built first: the protocol is looked up, ConfigurationReport turns the start channel
 * and mux value into an address and a mask, and the mask, the mode and the byte length choose the
 * VARTYPE. Realtime word and bit variables get their register address, bit position and bitfield
 * label from the group letter of their channel identifier, and letters are paired (A/B, C/D, …)
 * into one 16-bit register. Generic variables are named "genvar" plus one more than the count the
 * caller passes in. AssignToGroup can later overwrite a variable's driver id and name from a
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.XmlDriver.DriverCreator;
using GARTENO.Model.XmlDriver.DriverCreator.Helpers;
using GARTENO.Model.XmlDriver.Variables;
using Em24 = GARTENO.Model.XmlDriver.Variables.Em24;
using GARTENO.Model.XmlDriver.Variables.Formula;
using GARTENO.Model.XmlDriver.Variables.Realtime;
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;
using FENTATIA.ObjectModel.ModbusDriverEditor.Models;

namespace GARTENO.Model.XmlDriver.DriverCreator
{
    internal static class VariableExtensions
    {
        /// <summary>
        /// Carries the address, byte length, VARTYPE and mask computed by the ToEntryInfo overloads
        /// into the matching DriverVar fields.
        /// </summary>
        internal class EntryInfo
        {
            public int Address;
            public int LengthInByte;
            public VARTYPE VarType;
            public ushort Mask;
        }

        #region Em24 Vars

        /// <summary>
        /// Returns null when the variable is null, unpublished, or has no XML field mapping for its
        /// measure type and subtype. The name, label, operation type and unit come from that
        /// mapping.
        /// </summary>
        public static DriverVar ToDriverVar(this IEm24Variable em24var, long driverId)
        {
            if (em24var == null)
            {
                return null;
            }
            if (!em24var.IsPublished)
            {
                return null;
            }

            XmlVarFields xmlVarFields = em24var.ToXmlFields();
            if (xmlVarFields == null)
            {
                return null;
            }

            DriverVar driverVar = new DriverVar();

            driverVar.IdDriver = driverId;
            driverVar.Name = xmlVarFields.VarName;
            driverVar.Label = xmlVarFields.Label;
            driverVar.VarOpType = xmlVarFields.VarOpType;
            driverVar.Unit = xmlVarFields.Unit;

            // Always computed in Raw mode here, so a 2-byte analog entry whose mask is not a byte
            // mask becomes UINT16.
            EntryInfo entryInfo = em24var.ToEntryInfo(VarModes.Raw);
            driverVar.Address = entryInfo.Address;
            driverVar.LengthInByte = entryInfo.LengthInByte;
            driverVar.VarType = entryInfo.VarType;
            // Only the 4-byte counter entries get SWAP32; analog entries keep whatever SwapComb
            // DriverVar defaults to.
            if (em24var.VarType == Em24.VarTypes.Counter)
            {
                driverVar.SwapComb = SwapTypeBit.SWAP32;
            }

            // The scaling formula is derived from the variable's measure range.
            driverVar.Formula = em24var.MeasureRange.ToFormula();

            driverVar.FuncR = MODBUS_READ_FN.READ_HOLDING_REGISTERS;
            driverVar.FuncW = MODBUS_WRITE_FN.NONE;
            driverVar.System = SystemApplicationType.EM;

            return driverVar;
        }

        /// <summary>
        /// Counters use the counter protocol and 4 bytes, and every other kind uses the analog
        /// protocol and 2 bytes. The mux value is the address relative to the start of the range,
        /// for example Var2Range with address 20 gives 20 - 16 = 4; an address outside the range
        /// gives -1, which is passed on unchanged. Raw and converted mode pick different
        /// ConfigurationReport helpers for the address and the mask.
        /// </summary>
        internal static EntryInfo ToEntryInfo(this IEm24Variable em24var, VarModes publishMode)
        {
            EntryInfo entryInfo = new EntryInfo();

            string protocolName;
            if (em24var.VarType == Em24.VarTypes.Counter)
            {
                protocolName = "GARTENO.Model.Protocols.Em24.Counter";
                entryInfo.LengthInByte = 4;
            }
            else
            {
                protocolName = "GARTENO.Model.Protocols.Em24.Analog";
                entryInfo.LengthInByte = 2;
            }
            // The as-cast yields null if the protocol returned is not a ProtocolBase.
            Channels.Base.ProtocolBase protocol = Channels.ProtocolFactory.DefaultInstance.GetProtocol(protocolName) as Channels.Base.ProtocolBase;
            int muxValue = ChannelRangeHelper.MuxValueFromRange(em24var.ChannelsRange, em24var.Address);
            if (publishMode == VarModes.Raw)
            {
                entryInfo.Address = Report.ConfigurationReport.ToRawEntryAddress(protocol, em24var.ChannelsRange.StartChannel, muxValue);

                entryInfo.Mask = Report.ConfigurationReport.ToRawEntryMask(protocol, em24var.ChannelsRange.StartChannel);
            }
            else
            {
                entryInfo.Address = Report.ConfigurationReport.ToConvertedEntryAddress(protocol, em24var.ChannelsRange.StartChannel, muxValue);

                entryInfo.Mask = Report.ConfigurationReport.ToConvertedEntryMask(protocol, em24var.ChannelsRange.StartChannel);
            }

            // A byte mask wins over length; otherwise a 4-byte counter becomes INT32 and a 2-byte
            // entry depends on the mode.
            entryInfo.VarType = entryInfo.Mask.ToEm24VarType(publishMode, entryInfo.LengthInByte);

            return entryInfo;
        }

        public static XmlVarFields ToXmlFields(this IEm24Variable em24var)
        {
            if (em24var == null)
            {
                return null;
            }
            // A null variable gives null so that callers such as RequiresGroup can use a null
            // check.
            return Helpers.XmlFieldHelper.GetFieldsFrom(em24var.MeasureType, em24var.MeasureSubType);
        }

        /// <summary>
        /// Returns false when there is no field mapping or the mapping names no group; otherwise it
        /// is an exact string comparison with groupName.
        /// </summary>
        public static bool RequiresGroup(this IEm24Variable em24var, string groupName)
        {
            XmlVarFields xmlVarFields = em24var.ToXmlFields();
            if (xmlVarFields?.InsertIntoGroup == null)
            {
                return false;
            }
            return xmlVarFields.InsertIntoGroup.Equals(groupName);
        }

        #endregion Em24 Vars

        #region Formula Vars

        /// <summary>
        /// The name is built from numGenericVars + 1, so the caller passes the number of generic
        /// variables already created, for example 3 gives "genvar4". Label and unit are cut to 31
        /// characters by TruncateForVmuc. An Input formula is only readable through holding
        /// registers, and any other IoType is only writable through a single-register preset.
        /// </summary>
        public static DriverVar ToDriverVar(this IFormulaVariable formulaVar, long driverId, int numGenericVars, VarModes publishMode, IoType formulaIoType)
        {
            if (formulaVar == null)
            {
                return null;
            }
            if (!formulaVar.IsPublished)
            {
                return null;
            }

            DriverVar driverVar = new DriverVar();

            driverVar.IdDriver = driverId;
            driverVar.Name = $"genvar{numGenericVars + 1}";
            driverVar.Label = formulaVar.VarName.TruncateForVmuc();
            driverVar.VarOpType = VAROPTYPE.AVG;
            driverVar.Unit = formulaVar.MeasureUnit.TruncateForVmuc();

            EntryInfo entryInfo = formulaVar.ToEntryInfo(publishMode);
            driverVar.Address = entryInfo.Address;
            driverVar.LengthInByte = entryInfo.LengthInByte;
            driverVar.VarType = entryInfo.VarType;

            // The OneThousand measure range is used as the formula for every formula variable,
            // whatever its own range.
            driverVar.Formula = Em24.MeasureRanges.OneThousand.ToFormula();

            if (formulaIoType == IoType.Input)
            {
                driverVar.FuncR = MODBUS_READ_FN.READ_HOLDING_REGISTERS;
                driverVar.FuncW = MODBUS_WRITE_FN.NONE;
            }
            else
            {
                driverVar.FuncR = MODBUS_READ_FN.NONE;
                driverVar.FuncW = MODBUS_WRITE_FN.PRESET_SINGLE_REGISTER;
            }

            return driverVar;
        }

        /// <summary>
        /// Unlike the Em24 overload, the protocol name and the mux value come straight from the
        /// formula variable, with no conversion through ChannelRangeHelper. The byte length is
        /// fixed at 2 whatever the protocol.
        /// </summary>
        internal static EntryInfo ToEntryInfo(this IFormulaVariable formulaVar, VarModes publishMode)
        {
            EntryInfo entryInfo = new EntryInfo();
            Channels.Base.ProtocolBase protocol = Channels.ProtocolFactory.DefaultInstance.GetProtocol(formulaVar.Protocol) as Channels.Base.ProtocolBase;
            if (publishMode == VarModes.Raw)
            {
                entryInfo.Address = Report.ConfigurationReport.ToRawEntryAddress(protocol, formulaVar.ChannelsRange.StartChannel, formulaVar.MuxValue);

                entryInfo.Mask = Report.ConfigurationReport.ToRawEntryMask(protocol, formulaVar.ChannelsRange.StartChannel);
            }
            else
            {
                entryInfo.Address = Report.ConfigurationReport.ToConvertedEntryAddress(protocol, formulaVar.ChannelsRange.StartChannel, formulaVar.MuxValue);

                entryInfo.Mask = Report.ConfigurationReport.ToConvertedEntryMask(protocol, formulaVar.ChannelsRange.StartChannel);
            }

            // Hard-coded for all formula vars...
            entryInfo.LengthInByte = 2;

            // The VARTYPE depends on the mask and on the variable's raw or converted range, as
            // selected by publishMode.
            entryInfo.VarType = formulaVar.ToVarType(entryInfo.Mask, publishMode);

            return entryInfo;
        }

        #endregion Formula Vars

        #region Realtime Vars

        /// <summary>
        /// Gets a generic name like the formula variables, and uses the variable name as label with
        /// the group pair string as fallback. The register address comes from ToModbusAddress, and
        /// the word is both readable through holding registers and writable through a
        /// single-register preset.
        /// </summary>
        public static DriverVar ToDriverVar(this IRealtimeWordVariable realtimeWordVar, long driverId, int numGenericVars)
        {
            if (realtimeWordVar == null)
            {
                return null;
            }
            if (!realtimeWordVar.IsPublished)
            {
                return null;
            }

            DriverVar driverVar = new DriverVar();

            driverVar.IdDriver = driverId;
            string label = !string.IsNullOrEmpty(realtimeWordVar.VarName) ? realtimeWordVar.VarName : realtimeWordVar.GroupPairString();
            driverVar.Name = $"genvar{numGenericVars + 1}";
            driverVar.Label = label.TruncateForVmuc();
            driverVar.VarOpType = VAROPTYPE.AVG;
            driverVar.Unit = string.Empty;
            driverVar.Address = realtimeWordVar.Identifier.ToModbusAddress();
            driverVar.LengthInByte = 2;
            driverVar.VarType = VARTYPE.UINT16;

            driverVar.Formula = Em24.MeasureRanges.OneThousand.ToFormula();

            driverVar.FuncR = MODBUS_READ_FN.READ_HOLDING_REGISTERS;
            driverVar.FuncW = MODBUS_WRITE_FN.PRESET_SINGLE_REGISTER;

            // Only the identifiers of the first group of each pair turn on bit mode with 16 rows.
            // Rows 0..7 are labelled with the first letter and rows 8..15 with the second,
            // numbered 1..8. For example, for Input_C1 row 3 is "C4" and row 10 is "D3". Any other
            // identifier leaves BitMode unchanged.
            switch (realtimeWordVar.Identifier.Identifier)
            {
                case "Input_A1":
                case "Output_A1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "A" : "B";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;

                case "Input_C1":
                case "Output_C1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "C" : "D";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;

                case "Input_E1":
                case "Output_E1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "E" : "F";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;

                case "Input_G1":
                case "Output_G1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "G" : "H";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;

                case "Input_I1":
                case "Output_I1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "I" : "J";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;

                case "Input_K1":
                case "Output_K1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "K" : "L";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;

                case "Input_M1":
                case "Output_M1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "M" : "N";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;

                case "Input_O1":
                case "Output_O1":
                    driverVar.BitMode.IsBitMode = true;
                    for (int i = 0; i < 16; i++)
                    {
                        string prefix = (i < 8) ? "O" : "P";
                        string label1 = prefix + ((i % 8) + 1);
                        driverVar.BitMode.Rows.Add(new DriverVarBitModeRow(label1, i));
                    }
                    break;
            }

            return driverVar;
        }

        public static DriverVar ToDriverVar(this IRealtimeBitVariable realtimeBitVar, IEnumerable<IRealtimeBitVariable> allBitVars, Func<string, bool> isInputCoilWriteable)
        {
            if (realtimeBitVar == null)
            {
                return null;
            }
            if (!realtimeBitVar.IsPublished)
            {
                return null;
            }

            // IdDriver and Name are not set here; AssignToGroup is what fills them from a
            // DriverGroup.
            DriverVar driverVar = new DriverVar();

            driverVar.Label = !string.IsNullOrEmpty(realtimeBitVar.VarName) ? realtimeBitVar.VarName : realtimeBitVar.Identifier.Name;
            driverVar.VarOpType = VAROPTYPE.DIGITAL;
            driverVar.Unit = string.Empty;
            driverVar.LengthInByte = 2;
            driverVar.VarType = VARTYPE.UINT16;

            driverVar.Formula = Em24.MeasureRanges.OneThousand.ToFormula();

            // An input reads in one of two ways, and an output is only written through the DUPLINE
            // special write function.
            if (realtimeBitVar.Identifier.ChannelType == IoType.Input)
            {
                // Special case for doing both input and output status on the same wiring
                bool lookForTwins = allBitVars.Where(x => x.Identifier.Name == realtimeBitVar.Identifier.Name 
                                                       && x.Identifier.ChannelType != realtimeBitVar.Identifier.ChannelType)
                                              .Any()
                                              & (isInputCoilWriteable?.Invoke(realtimeBitVar.Identifier.Name) ?? true);
                // True when another bit variable has the same identifier name with the other
                // channel type and the callback agrees; a null callback counts as agreement.
                // Because the single & does not short-circuit, a non-null callback is invoked even
                // when no twin exists. With a twin the input is read as a holding register, and
                // without one it uses the DUPLINE special read.
                if (lookForTwins)
                {
                    driverVar.FuncR = MODBUS_READ_FN.READ_HOLDING_REGISTERS;
                }
                else
                {
                    driverVar.FuncR = MODBUS_READ_FN.DUPLINE_SPECIAL_WRITE_REGISTERS;
                }
                driverVar.FuncW = MODBUS_WRITE_FN.NONE;
            }
            else
            {
                driverVar.FuncR = MODBUS_READ_FN.NONE;
                driverVar.FuncW = MODBUS_WRITE_FN.DUPLINE_SPECIAL_WRITE_REGISTERS;
            }

            // Read_Input_Status (i.e. Discrete_Input or FC 02) has a different addressing scheme than the other registers
            if (driverVar.FuncR == MODBUS_READ_FN.READ_INPUT_STATUS)
            {
                // Coil-style addressing uses the identifier's Index directly.
                driverVar.Address = realtimeBitVar.Identifier.ToRealTimeCoilAddress();
            }
            else
            {
                // Register-style addressing: the register of the letter pair, the bit position
                // inside it, and a localized label naming the pair.
                driverVar.Address = realtimeBitVar.Identifier.ToModbusAddress();
                driverVar.DigitalPosition = realtimeBitVar.Identifier.ToDigitalPosition();
                driverVar.DigitalBitfieldLabel = realtimeBitVar.Identifier.ToBitfieldLabel();
            }

            return driverVar;
        }

        #endregion Realtime Vars

        #region Common

        /// <summary>
        /// The byte masks 0xff and 0xff00 decide the type before the length is looked at. Otherwise
        /// 2 bytes gives UINT16 in Raw mode and INT16 in converted mode, and 4 bytes gives INT32 in
        /// either mode. Any other length falls back to the 2-byte rule.
        /// </summary>
        internal static VARTYPE ToEm24VarType(this ushort mask, VarModes publishMode, int lengthInByte = 2)
        {
            switch (mask)
            {
                case 0xff:
                    return VARTYPE.BYTELOW;
                case 0xff00:
                    return VARTYPE.BYTEHIGH;
                default:
                    break;
            }

            switch (lengthInByte)
            {
                case 2:
                    {
                        if (publishMode == VarModes.Raw)
                        {
                            return VARTYPE.UINT16;
                        }
                        return VARTYPE.INT16;
                    }
                case 4:
                    {
                        return VARTYPE.INT32;
                    }
            }

            return (publishMode == VarModes.Raw) ? VARTYPE.UINT16 : VARTYPE.INT16;
        }

        /// <summary>
        /// Raw mode checks RawMeasureRange and converted mode checks ConvertedMeasureRange. The
        /// byte masks give the unsigned byte types only for Unsigned8, and the other masks give
        /// UINT16 only for Unsigned16; every other range gives the signed type.
        /// </summary>
        internal static VARTYPE ToVarType(this IFormulaVariable formulaVar, ushort mask, VarModes publishMode)
        {
            FormulaVariableRange formulaRange = (publishMode == VarModes.Raw) ? formulaVar.RawMeasureRange : formulaVar.ConvertedMeasureRange;
            switch (mask)
            {
                case 0xff:
                    {
                        if (formulaRange == FormulaVariableRange.Unsigned8)
                        {
                            return VARTYPE.UBYTELOW;
                        }
                        return VARTYPE.BYTELOW;
                    }
                case 0xff00:
                    {
                        if (formulaRange == FormulaVariableRange.Unsigned8)
                        {
                            return VARTYPE.UBYTEHIGH;
                        }
                        return VARTYPE.BYTEHIGH;
                    }
                default:
                    {
                        if (formulaRange == FormulaVariableRange.Unsigned16)
                        {
                            return VARTYPE.UINT16;
                        }
                        return VARTYPE.INT16;
                    }
            }
        }

        /// <summary>
        /// A null identifier gives address 0. Inputs start at 0 and outputs at 0x0100, plus the
        /// index of the group-letter pair.
        /// </summary>
        public static int ToModbusAddress(this GARTENO.Model.Interfaces.Channels.IChannelIdentifier identifier)
        {
            if (identifier == null)
            {
                return 0;
            }

            // Letters are paired by rounding their offset from 'A' down to even and halving it.
            // For example, 'D' gives 3, then 2, then 1, so an input is at 1 and an output at
            // 0x0101, and 'A' and 'B' both give 0.
            int groupNamePreMod = identifier.GroupName - 'A';
            int groupNameMod = (groupNamePreMod % 2 == 0) ? groupNamePreMod : groupNamePreMod - 1;
            int groupNamePostMod = groupNameMod / 2;

            int ret = ((identifier.ChannelType == IoType.Input) ? 0 : 0x0100) + groupNamePostMod;

            return ret;
        }

        public static int ToRealTimeCoilAddress(this GARTENO.Model.Interfaces.Channels.IChannelIdentifier identifier)
        {
            if (identifier == null)
            {
                return 0;
            }

            return identifier.Index;
        }

        /// <summary>
        /// A letter at an even offset from 'A' (A, C, E…) uses bits 0..7 and one at an odd offset
        /// uses bits 8..15, and the 1-based GroupIndex picks the bit. For example, 'D' with index 3
        /// gives 8 + 2 = 10, which matches row 10, "D3", in the bit-mode rows of the word
        /// variables.
        /// </summary>
        public static int ToDigitalPosition(this GARTENO.Model.Interfaces.Channels.IChannelIdentifier identifier)
        {
            if (identifier == null)
            {
                return 0;
            }

            int groupNameDetermination = ((identifier.GroupName - 'A') % 2 == 0) ? 0x00 : 0x08;
            int groupIndexSubOne = identifier.GroupIndex - 1;
            int ret = groupNameDetermination + groupIndexSubOne;

            return ret;
        }

        public static string ToBitfieldLabel(this GARTENO.Model.Interfaces.Channels.IChannelIdentifier identifier)
        {
            if (identifier == null)
            {
                return string.Empty;
            }

            // The pair is always written in even/odd order, so both 'C' and 'D' give "C-D", which
            // fills the localized input or output status text.
            char groupChar = identifier.GroupName;
            char groupLeft;
            char groupRight;
            if ((groupChar - 'A') % 2 == 0)
            {
                groupLeft = groupChar;
                groupRight = (char)(groupChar + 1);
            }
            else
            {
                groupLeft = (char)(groupChar - 1);
                groupRight = groupChar;
            }

            ResourceLoader.Keys.Key key = (identifier.ChannelType == IoType.Input) ? GARTENO.Localization.Keys.Windows.ReportsPanel.RealTime.InputStatus :
                                                                                     GARTENO.Localization.Keys.Windows.ReportsPanel.RealTime.OutputStatus;
            string param = $"{groupLeft}-{groupRight}";
            return key.LocalizeWithParam(param);
        }

        /// <summary>
        /// Null or empty gives an empty string; longer names are cut to their first 31 characters,
        /// for example a 40-character name keeps characters 0..30.
        /// </summary>
        public static string TruncateForVmuc(this string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            if (name.Length <= 31)
            {
                return name;
            }
            return name.Substring(0, 31);
        }

        /// <summary>
        /// Does nothing if either argument is null; otherwise the variable takes the group's driver
        /// id and the given name, which overwrites what ToDriverVar set.
        /// </summary>
        public static void AssignToGroup(this DriverVar driverVar, DriverGroup driverGroup, string driverVarName)
        {
            if (driverVar == null || driverGroup == null)
            {
                return;
            }

            driverVar.IdDriver = driverGroup.IdDriver;
            driverVar.Name = driverVarName;
        }

        #endregion Common
    }
}
