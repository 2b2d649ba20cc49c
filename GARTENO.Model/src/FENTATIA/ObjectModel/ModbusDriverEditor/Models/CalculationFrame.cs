/*
 * Models a calculation frame, a block of addresses built from CalculatedFrameVariable entries.
 * After variables are added, SetStartAddress and SetLastAddress derive the address range,
 * FrameLengthCalc turns that range into Length, and FrameTypeCalc encodes the system and Modbus
 * function as bit values. Weight is computed lazily from the variables and cached, and the
 * comparison methods give -1, 0 or 1 for ordering frames by weight or start address. CopyFrom and
 * GetCopy duplicate header fields but not the variable list.
 */
using System.Collections.Generic;
using System.Linq;
using FENTATIA.ObjectModel.ModbusDriverEditor.Common;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    public class CalculationFrame : DriverTreeNode
    {
        public List<CalculatedFrameVariable> Variables;
        /// <summary>
        /// -1 marks a weight not yet computed; any negative value makes the Weight getter
        /// recompute.
        /// </summary>
        private float _weigth = -1;
        /// <summary>
        /// CalculateWeight declares a local with the same name, so it uses its own 0.5 rather than
        /// this constant.
        /// </summary>
        public const float weakDependencyWeight   = 0.5f;

        public CalculationFrame()
        {
            Variables = new List<CalculatedFrameVariable>();
        }
        public long IdDriver { get; set; }
        public long IdDrvConfig { get; set; }
        public int IdDrvGroup { get; set; }
        public string VarsStr { get; set; }
        public int PhaseId { get; set; }
        public string Name { get; set; }
        public int LastAddress { get; set; }
        public int EndAddress { get; set; }
        public int IdDrvSuperFrame { get; set; }
        public int FrameType { get; set; }
        public int StartAddress { get; set; }
        public int Priority { get; set; }
        public int Length { get; set; }
        public float Weight
        {
            get
            {
                // Once a non-negative weight is stored it is kept even if Variables changes later;
                // assigning a negative Weight forces recomputation on the next read.
                if (_weigth < 0)
                    CalculateWeight();
                return _weigth;
            }
            set
            {
                _weigth = value;
            }
        }

        public void SetStartAddress(int addr)
        {
            StartAddress = addr;
        }

        /// <summary>
        /// Parses hexadecimal digits with no 0x prefix, e.g. "1A" gives 26; an empty string gives
        /// 0, and text that is not hex throws FormatException.
        /// </summary>
        public void AddressHexSet(string hexString)
        {
            if (hexString == string.Empty)
            {
                StartAddress = 0;
                return;
            }
            StartAddress = int.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
        }
        public string StartAddressHexGet()
        {
            // Pads to at least four upper-case hex digits: 26 gives "001A".
            return $"{StartAddress:X4}";
        }

        public void WeightAvg(float addWeight)
        {
            // Averages the stored value with the argument without running CalculateWeight: stored
            // 2 and added 4 give 3.
            _weigth = (_weigth + addWeight) / 2;
        }
        /// <summary>
        /// The result is the largest variable weight, less 0.5 if any variable's weight differs
        /// from the first one's. Weights 2, 3, 3 give 3 - 0.5 = 2.5; weights 2, 2 give 2; an empty
        /// or null list gives 0.
        /// </summary>
        private float CalculateWeight()
        {
            if (Variables != null && Variables.Any())
            {
                var weakDependencyWeight = 0f;
                var renamingWeight = Variables.ElementAt(0).Weight;

                foreach (var frame in Variables)
                {
                    if (frame.Weight != renamingWeight)
                    {
                        weakDependencyWeight = 0.5f;
                    }
                    if (frame.Weight > renamingWeight)
                    {
                        renamingWeight = frame.Weight;
                    }
                }

                _weigth = renamingWeight - weakDependencyWeight;
            }
            else
            {
                _weigth = 0;
            }

            return _weigth;
        }

        public int CompareWeightWith(CalculationFrame ComparisonObj)
        {
            if (Weight < ComparisonObj.Weight)
            {
                return -1;
            }
            else if (Weight == ComparisonObj.Weight)
            {
                return 0;
            }
            return 1;
        }

        public int CompareStartAddressWith(CalculationFrame ComparisonObj)
        {
            if (StartAddress < ComparisonObj.StartAddress)
            {
                return -1;
            }
            else if (StartAddress == ComparisonObj.StartAddress)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Sets StartAddress to the lowest variable address; an empty Variables list makes
        /// ElementAt(0) throw.
        /// </summary>
        public void SetStartAddress()
        {
            StartAddress = Variables.OrderBy(v => v.Address).ElementAt(0).Address;
            foreach (var frame in Variables)
            {
                if (frame.Address < StartAddress) { StartAddress = frame.Address; }
            }
        }

        /// <summary>
        /// Takes the highest variable address and the length of the variable there, and sets
        /// EndAddress one past its last word: variables at 10 (2 words) and 20 (4 words) give
        /// LastAddress 20 and EndAddress 24. When several share the highest address, the length
        /// comes from the first in list order. Throws on an empty list.
        /// </summary>
        public void SetLastAddress()
        {
            LastAddress = Variables.OrderBy(v => v.Address).ElementAt(0).Address;
            var lenght = Variables.OrderBy(v => v.Address).ElementAt(0).LengthInWord;
            foreach (var frame in Variables)
            {
                if (frame.Address > LastAddress)
                {
                    LastAddress = frame.Address;
                    lenght = frame.LengthInWord;
                }
            }
            EndAddress = LastAddress + lenght;
        }

        public void FrameLengthCalc()
        {
            // Needs SetStartAddress and SetLastAddress to have run first; with StartAddress 10 and
            // EndAddress 24, Length is 14.
            Length = EndAddress - StartAddress;
        }

        /// <summary>
        /// FrameType is a bit set: 1 for EM, 2 for PV, plus 8 for a write function
        /// or, when there is no write function, 4 for a Modbus read function. The
        /// system bits are added to the current value instead of resetting it, so calling this
        /// twice accumulates. Throws if Variables is empty.
        /// </summary>
        public int FrameTypeCalc(MODBUS_READ_FN mbR, MODBUS_WRITE_FN mbW = MODBUS_WRITE_FN.NONE)
        {
            // EM and PV overwrite FrameType with 1 or 2; any other system keeps the current value,
            // and the function bits below are added to it. Example: EM with FORCE_SINGLE_COIL
            // gives 9, PV with READ_HOLDING_REGISTERS and no write gives 6.
            var sys = Variables.ElementAt(0).System;
            switch (sys)
            {
                case SystemApplicationType.EM:
                    FrameType = 1;
                    break;
                case SystemApplicationType.PV:
                    FrameType = 2;
                    break;
                default:
                    break;
            }

            // When a write function is given the read function is ignored, and a write function
            // outside this list adds nothing.
            if (mbW != MODBUS_WRITE_FN.NONE)
            {
                if (mbW == MODBUS_WRITE_FN.FORCE_SINGLE_COIL ||
                    mbW == MODBUS_WRITE_FN.FORCE_MULTIPLE_COILS ||
                    mbW == MODBUS_WRITE_FN.PRESET_MULTIPLE_REGISTER ||
                    mbW == MODBUS_WRITE_FN.PRESET_SINGLE_REGISTER ||
                    mbW == MODBUS_WRITE_FN.DUPLINE_SPECIAL_WRITE_REGISTERS)
                {
                    FrameType += 8;
                }
            }
            else
            {
                switch (mbR)
                {
                    case MODBUS_READ_FN.READ_COIL_STATUS:
                    case MODBUS_READ_FN.READ_INPUT_STATUS:
                    case MODBUS_READ_FN.READ_HOLDING_REGISTERS:
                    case MODBUS_READ_FN.READ_INPUT_REGISTERS:
                    case MODBUS_READ_FN.DUPLINE_SPECIAL_WRITE_REGISTERS:
                        FrameType += 4;
                        break;
                }
            }

            return FrameType;
        }

        public void CopyFrom(CalculationFrame ObjToCop)
        {
            Parent = Parent;
            IdDriver = ObjToCop.IdDriver;
            IdDrvGroup = ObjToCop.IdDrvGroup;
            Name = ObjToCop.Name;
            FrameType = ObjToCop.FrameType;
            StartAddress = ObjToCop.StartAddress;
            // Reading ObjToCop.Weight may first compute and cache that frame's weight from its own
            // variables.
            Weight = ObjToCop.Weight;
            Priority = ObjToCop.Priority;
            IdDrvSuperFrame = ObjToCop.IdDrvSuperFrame;
        }

        /// <summary>
        /// The copy gets a fresh empty Variables list and no stored weight, so reading its Weight
        /// before adding variables stores 0, which later reads keep.
        /// </summary>
        public CalculationFrame GetCopy()
        {
            return new CalculationFrame
            {
                Parent = Parent,
                IdDriver = IdDriver,
                IdDrvGroup = IdDrvGroup,
                Name = Name,
                FrameType = FrameType,
                StartAddress = StartAddress,
                Length = Length,
                Priority = Priority,
                IdDrvSuperFrame = IdDrvSuperFrame
            };
        }
    }
}
