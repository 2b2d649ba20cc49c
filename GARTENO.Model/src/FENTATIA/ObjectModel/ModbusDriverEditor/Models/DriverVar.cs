/*
 * Models one Modbus variable of a driver as a node in the driver tree, holding its formula,
 * limits, rules, bit-mode rows and Modbus addressing. Several setters keep derived state in step:
 * setting Name recomputes VarFamily from its prefix, and VarType and StringLen together set
 * LengthInByte. Digital variables that share an Address inside the same ancestor DriverGroup act
 * as one bitfield, so the DigitalBitfieldLabel setter and the SetBit... methods apply a change to
 * every such sibling at once. GetCopy builds a deep copy for a chosen parent, while Clone gives a
 * shallow one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using FENTATIA.ObjectModel.ModbusDriverEditor.Common;
using FENTATIA.ObjectModel.ModbusDriverEditor.Extensions;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Models
{
    /// <summary>
    /// Single modbus slave driver variable.
    /// </summary>
    public class DriverVar : DriverTreeNode, ICloneable
    {
        /// <summary>
        /// Value mathematical formula needed for every driver variable
        /// </summary>
        /// <remarks>Used to ensure readValueFormula transpilability</remarks>
        public struct ValueFormula
        {
            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) used to add a fixed quantity to a variable's readValueFormula
            /// </summary>
            /// <remarks>Used to ensure readValueFormula transpilability</remarks>
            public decimal Offset { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) used to add a quantity per every unit of a variable's readValueFormula
            /// </summary>
            /// <remarks>Used to ensure readValueFormula transpilability</remarks>
            public decimal Offset2 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) used to multiply readValueFormula by a quantity
            /// </summary>
            /// <remarks>Used to ensure readValueFormula transpilability</remarks>
            public decimal Multiplier1 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) used to multiply readValueFormula by a number per unit
            /// </summary>
            /// <remarks>Used to ensure readValueFormula transpilability</remarks>
            public decimal Multiplier2 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) used to divide readValueFormula by a quantity
            /// </summary>
            /// <remarks>Used to ensure readValueFormula transpilability</remarks>
            public decimal Divisor1 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) used to divide readValueFormula by a number per unit
            /// </summary>
            /// <remarks>Used to ensure readValueFormula transpilability</remarks>
            public decimal Divisor2 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) used to define the exponent of readValueFormula
            /// </summary>
            /// <remarks>Used to ensure readValueFormula transpilability</remarks>
            public decimal Exponent { get; set; }
        }

        /// <summary>
        /// Variable(reference) formula, needed for every driver variable
        /// </summary>
        /// <remarks>Used to determine current read value</remarks>
        public struct VariableFormula
        {
            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) or variable name used to add a fixed quantity to a variable's readValueFormula
            /// </summary>
            /// <remarks>Used to determine current read value</remarks>
            public string Offset { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) or variable name used to add a quantity per every unit of a variable's readValueFormula
            /// </summary>
            /// <remarks>Used to determine current read value</remarks>
            public string Offset2 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) or variable name used to multiply readValueFormula by a quantity
            /// </summary>
            /// <remarks>Used to determine current read value</remarks>
            public string Multiplier1 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) or variable name used to multiply readValueFormula by a number per unit
            /// </summary>
            /// <remarks>Used to determine current read value</remarks>
            public string Multiplier2 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) or variable name used to divide readValueFormula by a quantity
            /// </summary>
            /// <remarks>Used to determine current read value</remarks>
            public string Divisor1 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) or variable name used to divide readValueFormula by a number per unit
            /// </summary>
            /// <remarks>Used to determine current read value</remarks>
            public string Divisor2 { get; set; }

            /// <summary>
            /// Integer or real number (usually an engineering or hexadecimal number) or variable name used to define the exponent of readValueFormula
            /// </summary>
            /// <remarks>Used to determine current read value</remarks>
            public string Exponent { get; set; }
        }

        /// <summary>
        /// Variable limits structure
        /// </summary>
        public struct VariableLimits
        {
            /// <summary>
            /// Maximum byte (unsigned) or the smallest integer (signed) to determine signal overflow
            /// </summary>
            public decimal? Overflow { get; set; }

            /// <summary>
            /// Maximum byte (unsigned) or the smallest integer (signed) to determine signal underflow
            /// </summary>
            public decimal? Underflow { get; set; }

            /// <summary>
            /// Maximum acceptable value. Overflown values are considered an error.
            /// </summary>
            /// <remarks>It has to be smaller than "Overflow"</remarks>
            public decimal? MaxValue { get; set; }

            /// <summary>
            /// Minimum acceptable value (usually greater than "Underflow"). Underflown values are considered an error.
            /// </summary>
            public decimal? MinValue { get; set; }

            /// <summary>
            /// Error value, if read value is greater than MaxValue and is smaller than MinValue
            /// </summary>
            public decimal? ErrValue { get; set; }

            /// <summary>
            /// Maximum value before it resets to MinValue
            /// </summary>
            /// <remarks>Cannot be less than zero, and greater than MaxValue</remarks>
            public decimal? Rollover { get; set; }
        }

        private string _name;
        private VARTYPE _varType;
        private int _stringLen;
        private string _initialValue;

        /// <summary>
        /// Formula, FormulaVar and Limits are public fields of struct type, so callers can assign
        /// their members in place, e.g. Limits.MaxValue = 10; if they were properties, such member
        /// assignments would not compile, because a property returns a copy.
        /// </summary>
        public DriverVar.ValueFormula Formula;

        /// <summary>
        /// FormulaVar holds the same terms as text, each a number or a variable name, and every
        /// member starts as null.
        /// </summary>
        public DriverVar.VariableFormula FormulaVar;

        public string ComplexFormula;

        /// <summary>
        /// Limits members are nullable and start as null, so an unset bound can be told apart from
        /// zero.
        /// </summary>
        public DriverVar.VariableLimits Limits;

        /// <summary>
        /// The constructor starts this as an empty list; GetCopy gives the copy its own rule
        /// objects.
        /// </summary>
        public List<DriverVarRules> Rules { get; set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the driver variable class
        /// </summary>
        public DriverVar()
        {
            // Priority READ_LEVEL_1, Defuse 1 and Storage HISTORY are the values a new variable
            // starts with; the struct fields start with every member zero or null.
            Priority = VariablePriorityLevelEnum.READ_LEVEL_1;
            Formula = new DriverVar.ValueFormula();
            FormulaVar = new DriverVar.VariableFormula();
            Limits = new DriverVar.VariableLimits();
            Rules = new List<DriverVarRules>();
            DigitalWarnings = new List<DriverLabel>();
            Defuse = 1;
            Storage = StorageEnum.HISTORY;
            InitialValue = "0";
            DigitalPosition = -1;
            // BitMode starts as a new, empty DriverVarBitMode with IsBitMode false, so a newly
            // constructed variable has no null BitMode.
            BitMode = new DriverVarBitMode();
        }
        #endregion

        #region Identifiers

        /// <summary>
        /// Unique driver id.
        /// Driver id relates to driver configuration id.
        /// </summary>
        public long IdDriver { get; set; }

        /// <summary>
        /// Unique driver configuration item's id.
        /// Driver configuration id relates to drivers configuration(DriverConfig) item.
        /// </summary>
        public int IdDriverConfig { get; set; }

        /// <summary>
        /// Unique driver group's id. It refers to driver group in group list.
        /// This id should be used after every operation on group list.
        /// </summary>
        public int IdDriverGroup { get; set; }

        #endregion

        /// <summary>
        /// Driver variable name. It requires to follow naming convention.
        /// Variable names should have prefixes as folows:
        /// - genvar
        /// - infovar
        /// - ctrlvar
        /// - digitvar
        /// - multivar
        /// - multistate[...] => system variable
        /// - driver[...] => system variable
        /// </summary>
        /// <example>genvar1, infovar15, ctrlvar2, digitvar24, multivar99
        /// driverState, driverDate ...
        /// </example>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Every Name assignment recomputes VarFamily, so VarFamily cannot drift from the
                // name; a null name throws in SetVariableFamily's StartsWith call.
                SetVariableFamily();
            }
        }

        /// <summary>
        /// Driver variable name before cloning. It is needed to generate digital signals properly.
        /// </summary>
        public string ClonedFromName { get; set; }

        /// <summary>
        /// Mesurement unit of variable value from the view of userspace.
        /// </summary>
        /// <example>kWh, m3, kPa,...</example>
        public string Unit { get; set; }

        /// <summary>
        /// Defines a tree where the variable is placed. Sets UI label of variable in variables context tree.
        /// </summary>
        /// <example>Electricity consumption, Flow rate, deviceClock...</example>
        public string Label { get; set; }

        public VAROPTYPE VarOpType { get; set; }

        /// <summary>
        /// Variable value type
        /// </summary>
        public VARTYPE VarType
        {
            get
            {
                return _varType;
            }
            set
            {
                _varType = value;
                // LengthInByte follows the type: e.g. INT32 and FLOAT give 4; INT64, DOUBLE and
                // HOUR give 8; the byte halves and any unlisted type give 2, which GetLengthInWord
                // counts as one word.
                switch (_varType)
                {
                    case VARTYPE.UINT16:
                    case VARTYPE.INT16:
                        LengthInByte = 2;
                        break;
                    case VARTYPE.UINT32:
                    case VARTYPE.INT32:
                        LengthInByte = 4;
                        break;
                    case VARTYPE.UINT64:
                    case VARTYPE.INT64:
                        LengthInByte = 8;
                        break;
                    case VARTYPE.FLOAT:
                        LengthInByte = 4;
                        break;
                    case VARTYPE.STRING:
                        // STRING takes the current StringLen, which is 0 until it is set; the
                        // StringLen setter covers the other order of assignment.
                        LengthInByte = StringLen;
                        break;
                    case VARTYPE.HOUR:
                        LengthInByte = 8;
                        break;
                    case VARTYPE.UBYTELOW:
                    case VARTYPE.UBYTEHIGH:
                    case VARTYPE.BYTELOW:
                    case VARTYPE.BYTEHIGH:
                        LengthInByte = 2;
                        break;
                    case VARTYPE.DOUBLE:
                        LengthInByte = 8;
                        break;
                    default:
                        LengthInByte = 2;
                        break;
                }
            }
        }

        /// <summary>
        /// Variable enabler. If variable is disabled, it will not be read via modbus.
        /// </summary>
        public VariablePriorityLevelEnum Priority { get; set; }

        /// <summary>
        /// Defines in how many one minute cycles should the variable value be read
        /// </summary>
        public int Defuse { get; set; }

        /// <summary>
        /// Defines if variable should have history(user courses in trend). History should always be used, when accumulated values are subjects.
        /// Devices do not communicate sufficiently when minute courses are used.
        /// </summary>
        /// <example>
        /// Digital input, gas valve status => minute
        /// Electricity consumption(meter reading) => history
        /// </example>
        public StorageEnum Storage { get; set; }

        /// <summary>
        /// not used
        /// </summary>
        public int Timer { get; set; }

        /// <summary>
        /// not used
        /// </summary>
        public int BlockAddress { get; set; }

        /// <summary>
        /// Bitfield/bytefield order definition for byte-wide variables
        /// </summary>
        public SwapTypeBit SwapComb { get; set; }

        public int PhaseId { get; set; }

        public int DigitalPosition { get; set; }

        /// <summary>
        /// Bytefield/stringfield length for variables of type STRING
        /// </summary>
        public int StringLen
        {
            get
            {
                return _stringLen;
            }
            set
            {
                _stringLen = value;
                // Only STRING variables take their length from StringLen, so the two setters work
                // in either order, e.g. StringLen 10 then VarType STRING, or the reverse, both end
                // with LengthInByte 10.
                if (VarType == VARTYPE.STRING)
                {
                    LengthInByte = _stringLen;
                }
            }
        }

        /// <summary>
        /// Modbus function used for reading variable value
        /// </summary>
        public MODBUS_READ_FN FuncR { get; set; }

        /// <summary>
        /// Modbus function used for writing new value to variable
        /// </summary>
        public MODBUS_WRITE_FN FuncW { get; set; }

        /// <summary>
        /// Decimal variable address.
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// The constructor creates this empty; GetCopy deep-copies it and tolerates null, while
        /// Clone shares the same instance.
        /// </summary>
        public DriverVarBitMode BitMode { get; set; }

        /// <summary>
        /// Initial value for variable while driver is performing driver setup message function.
        /// Not supported for every function. On driver setup message is executed only 
        /// if there is driver configuration change or device restart.
        /// </summary>
        public string InitialValue {
            get
            {
                return _initialValue;
            }
            set
            {
                // Plain spaces are removed anywhere in the text, e.g. "1 000" becomes "1000"; a
                // null value throws at Replace.
                _initialValue = value.Replace(" ", string.Empty);
                if (string.IsNullOrEmpty(_initialValue))
                {
                    // Empty input, including text made only of spaces, falls back to "0", so the
                    // stored value is never empty.
                    _initialValue = "0";
                }
            }
        }

        /// <summary>
        /// generated
        /// </summary>
        /// <example>VarType.UINT16 => > LengthInByte = 2</example>
        public int LengthInByte { get; set; }

        #region Computed properties

        /// <summary>
        /// Get legth of vaiable in 16b words
        /// </summary>
        /// <returns></returns>
        public int GetLengthInWord()
        {
            // Integer division truncates, e.g. a STRING of 5 bytes reports 2 words.
            return LengthInByte / 2;
        }

        /// <summary>
        /// Sets LengthInByte based on word length
        /// </summary>
        /// <param name="wordLength"></param>
        public void SetLengthInByte(int wordLength)
        {
            // This overwrites the length that VarType derived, e.g. 3 words give LengthInByte 6; a
            // later VarType assignment recomputes it.
            LengthInByte = wordLength * 2;
        }

        /// <summary>
        /// Sets address from hex string
        /// </summary>
        /// <param name="hexString"></param>
        public void AddressHexSet(string hexString)
        {
            // Address is replaced even when the text does not parse, in which case it becomes 0.
            Address = ConvertHexToInt(hexString);
        }

        /// <summary>
        /// Converts hex string to integer
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public int ConvertHexToInt(string hexString)
        {
            // When TryParse fails, result stays 0, so invalid text, null or a "0x" prefix all give
            // 0; e.g. "1A" gives 26, and "FFFFFFFF" fits into int as -1.
            int.TryParse(hexString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int result);
            return result;
        }

        /// <summary>
        /// Gets address as a hex string
        /// </summary>
        /// <returns></returns>
        public string AddressHexGet()
        {
            // X4 pads to at least four upper-case hex digits, e.g. 26 gives 001A; larger values
            // print more digits.
            return string.Format("{0:X4}", Address);
        }
        #endregion

        /// <summary>
        /// When group type is command, address of correspondent status variable should be set.
        /// Command and status variables are combined to one variable, where value 0 of status variable means command is 
        /// executed or 0 position, 1 means command not executed or 1 position, 2 means command is executed or 2nd position, etc.
        /// </summary>
        /// <example>
        /// genvar10 is a valve command variable, while genvar15 is a valve status variable.
        /// Value 0 of genvar15 means valve is closed, while value of genvar10 forced by client/server command is 
        /// changing to value 1.
        /// Driver waits for status(genval15) change to 1. If there is no change after 30 seconds, command
        /// is considered to be unsuccessful and command variable recives default non-executed value(genvar10 = 0).
        /// </example>
        public string ControlVariableName { get; set; }

        /// <summary>
        /// Defines group atribbute type.
        /// When group type is command, parent group should be control group.
        /// </summary>
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Not used.
        /// </summary>
        public int Weight { get; set; }

        /// <summary>
        /// Defines if variable is real device variable or driver system variable.
        /// </summary>
        public SystemApplicationType System { get; set; }

        /// <summary>
        /// Defines if variable is generated in addition of other variable use. 
        /// </summary>
        public VARIABLE_BIND_TYPE BindType { get; set; }

        /// <summary>
        /// Defines variable family which is derived from variable name.
        /// Setting VarFamily has no affect, since it is readonly property.
        /// This property is actually use when driver is exported to xml. It is written
        /// in varfml attribute of var xml node.
        /// </summary>
        public VariableFamilyEnum VarFamily { get; private set; }
        /// <summary>
        /// Only the Name setter calls this, so VarFamily keeps its default until a name is
        /// assigned.
        /// </summary>
        private void SetVariableFamily()
        {
            // The prefixes are checked case-sensitively in this order; any other name, including
            // system names such as driverState or multistate..., falls through to Electric.
            if (Name.StartsWith("genvar"))
            {
                VarFamily = VariableFamilyEnum.Generic;
            }
            else if (Name.StartsWith("ctrlvar"))
            {
                VarFamily = VariableFamilyEnum.Control;
            }
            else if (Name.StartsWith("infovar"))
            {
                VarFamily = VariableFamilyEnum.Info;
            }
            else if (Name.StartsWith("digitvar"))
            {
                VarFamily = VariableFamilyEnum.Digital;
            }
            else if (Name.StartsWith("multivar"))
            {
                VarFamily = VariableFamilyEnum.MultiState;
            }
            else
            {
                VarFamily = VariableFamilyEnum.Electric;
            }
        }

        /// <summary>
        /// Starts as an empty list; GetCopy builds a new list for the copy, while Clone shares this
        /// one.
        /// </summary>
        public List<DriverLabel> DigitalWarnings { get; set; }

        private string _digitalBitfieldLabel;
        /// <summary>
        /// Acts as the label of the whole bitfield: setting it on one digital variable updates
        /// every digital variable at the same Address in the ancestor group.
        /// </summary>
        public string DigitalBitfieldLabel
        {
            get { return _digitalBitfieldLabel; }
            set
            {
                // This change guard ends the propagation: each sibling set below re-enters this
                // setter, looks up the others again and stops at those that already hold the new
                // value, so without the guard the calls would recurse without end.
                if (_digitalBitfieldLabel != value)
                {
                    _digitalBitfieldLabel = value;

                    // The lookup runs after the field is stored, so re-entrant calls from siblings
                    // see this variable as already updated; the hard cast throws if the ancestor
                    // node is not a DriverGroup.
                    var parentGroup = (DriverGroup)GetAncestorGroupNode();

                    if (parentGroup != null && parentGroup.VarList != null)
                    {
                        // The filter runs lazily during the loop and includes this variable itself
                        // when it is Digital.
                        var otherVars = parentGroup.VarList.Where(
                            v => v.VarFamily == VariableFamilyEnum.Digital &&
                            v.Address == Address);

                        foreach (var otherVar in otherVars)
                        {
                            // Changing sibling properties inside the loop is allowed because
                            // VarList itself is not modified.
                            otherVar.DigitalBitfieldLabel = _digitalBitfieldLabel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the label of any bitfield by its address, whereas DigitalBitfieldLabel reads
        /// this variable's own bitfield.
        /// </summary>
        public string GetBitifieldLabelByAddress(int bitfieldAddress)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                var otherVars = parentGroup.VarList.Where(
                            v => v.VarFamily == VariableFamilyEnum.Digital &&
                            v.Address == bitfieldAddress);

                foreach (var otherVar in otherVars)
                {
                    // The loop returns on its first match, which may be null if no label was set;
                    // later matches are ignored, and empty string means no group or no match.
                    return otherVar.DigitalBitfieldLabel;
                }
            }

            return string.Empty;
        }

        public void SetBitfieldAddress(string newHexAddress)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                // The old address is captured before the loop because the Where filter runs lazily
                // while the loop changes addresses; if the lambda read Address, it would stop
                // matching the remaining siblings once this variable had moved.
                int oldAddress = Address;
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == oldAddress);

                foreach (var otherVar in otherVars)
                {
                    // Every sibling parses the same hex text, so an unparsable string moves the
                    // whole bitfield to address 0.
                    otherVar.AddressHexSet(newHexAddress);
                }
            }
        }

        public void SetBitfieldModbusReadFunction(MODBUS_READ_FN newMbFn)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                // Like the SetBit... methods below, this applies one field to every digital
                // variable at this Address in the ancestor group, this one included when it is
                // Digital, and does nothing when no group or VarList is found.
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == Address);

                foreach (var otherVar in otherVars)
                {
                    otherVar.FuncR = newMbFn;
                }
            }
        }

        public void SetBitfieldModbusWriteFunction(MODBUS_WRITE_FN newMbFn)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == Address);

                foreach (var otherVar in otherVars)
                {
                    otherVar.FuncW = newMbFn;
                }
            }
        }

        public void SetBitfieldVarType(VARTYPE newVarType)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == Address);

                foreach (var otherVar in otherVars)
                {
                    // The VarType setter recomputes each sibling's LengthInByte, e.g. UINT32 gives
                    // 4.
                    otherVar.VarType = newVarType;
                }
            }
        }

        public void SetBitifieldSwapComb(SwapTypeBit newSwapComb)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == Address);

                foreach (var otherVar in otherVars)
                {
                    otherVar.SwapComb = newSwapComb;
                }
            }
        }

        public void SetBitifieldPriority(VariablePriorityLevelEnum newPriority)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == Address);

                foreach (var otherVar in otherVars)
                {
                    otherVar.Priority = newPriority;
                }
            }
        }

        public void SetBitifieldControlVariableName(string newControlVariableName)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == Address);

                foreach (var otherVar in otherVars)
                {
                    otherVar.ControlVariableName = newControlVariableName;
                }
            }
        }

        public void SetBitfieldInitialValue(string hexValue)
        {
            var parentGroup = (DriverGroup)GetAncestorGroupNode();

            if (parentGroup != null && parentGroup.VarList != null)
            {
                var otherVars = parentGroup.VarList.Where(
                    v => v.VarFamily == VariableFamilyEnum.Digital &&
                    v.Address == Address);

                foreach (var otherVar in otherVars)
                {
                    // The value goes through the InitialValue setter, so spaces are stripped and
                    // empty text becomes "0"; it is stored as text, with no hex conversion.
                    otherVar.InitialValue = hexValue;
                }
            }
        }

        public object Clone()
        {
            // MemberwiseClone is shallow: the struct fields are copied by value, but Rules,
            // DigitalWarnings and BitMode stay shared with the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Builds a new DriverVar property by property, so the lists and BitMode get their own
        /// instances, and the formula and limit structs are copied by value.
        /// </summary>
        public DriverVar GetCopy(DriverGroup newParent = null)
        {

            DriverGroup parent;
            long idDriver;
            int idDriverConfig;
            int idDriverGroup;

            // A given newParent supplies the three ids, so the copy and its rules are stamped for
            // the destination group; otherwise the copy keeps this variable's parent and ids.
            if (newParent != null)
            {
                parent = newParent;
                idDriver = newParent.IdDriver;
                idDriverConfig = newParent.IdDriverConfig;
                idDriverGroup = newParent.IdDriverGroup;
            }
            else
            {
                parent = (DriverGroup)Parent;
                idDriver = this.IdDriver;
                idDriverConfig = IdDriverConfig;
                idDriverGroup = this.IdDriverGroup;
            }

            // Initializer assignments run in order: StringLen is set before VarType, so a STRING
            // copy derives its length, and then LengthInByte = this.LengthInByte restores a length
            // set through SetLengthInByte. Name, Address and Parent are set before
            // DigitalBitfieldLabel, whose setter can relabel digital siblings at that address in
            // the group it finds.
            var newDriverVar = new DriverVar
            {
                Parent = parent,
                IdDriver = idDriver,
                IdDriverConfig = idDriverConfig,
                IdDriverGroup = idDriverGroup,
                Name = this.Name,
                Address = this.Address,
                BindType = this.BindType,
                BlockAddress = this.BlockAddress,
                ClonedFromName = this.ClonedFromName,
                ComplexFormula = this.ComplexFormula,
                ControlVariableName = this.ControlVariableName,
                Defuse = this.Defuse,
                Formula = this.Formula,
                FormulaVar = this.FormulaVar,
                FuncR = this.FuncR,
                FuncW = this.FuncW,
                GroupType = this.GroupType,
                Label = this.Label,
                Limits = this.Limits,
                PhaseId = this.PhaseId,
                Priority = this.Priority,
                Storage = this.Storage,
                StringLen = this.StringLen,
                SwapComb = this.SwapComb,
                System = this.System,
                Timer = this.Timer,
                Unit = this.Unit,
                VarOpType = this.VarOpType,
                VarType = this.VarType,
                LengthInByte = this.LengthInByte,
                InitialValue = this.InitialValue,
                BitMode = this.BitMode?.GetCopy(),
                Weight = this.Weight,
                DigitalPosition = this.DigitalPosition,
                DigitalBitfieldLabel = this.DigitalBitfieldLabel
            };

            // Rules are copied one by one; if this.Rules is null, the copy keeps the empty list
            // from its constructor.
            if (Rules != null)
            {
                newDriverVar.Rules = new List<DriverVarRules>();

                foreach (var item in Rules)
                {
                    var newRule = item.GetCopy();
                    // The copied rule's ids are overwritten with the destination ids; since
                    // DriverVarRules.IsEqualTo compares ids, a rule moved to another group no
                    // longer equals its source.
                    newRule.IdDriver = idDriver;
                    newRule.IdDrvGroup = idDriverGroup;

                    newDriverVar.Rules.Add(newRule);
                }
            }

            if (DigitalWarnings != null)
            {
                newDriverVar.DigitalWarnings = new List<DriverLabel>();

                foreach (var item in DigitalWarnings)
                {
                    // Each warning is added through its own GetCopy into a list that belongs only
                    // to the copy.
                    newDriverVar.DigitalWarnings.Add(item.GetCopy());
                }
            }
            return newDriverVar;
        }

        public string GetDigitalTreeNodeLabel()
        {
            // E.g. DigitalPosition 3 and Label Pump give "3: Pump"; the starting position -1 gives
            // "-1: Pump".
            return this.DigitalPosition.ToString() + ": " + Label;
        }

        public string GetBitfieldTreeNodeLabel()
        {
            // E.g. Address 26 and label Status give "0x001Ah: Status".
            return "0x" + this.AddressHexGet() + "h: " + this.DigitalBitfieldLabel;
        }

        public IEnumerable<DriverVar> GetBitfieldVariables()
        {
            var groupNode = (DriverGroup)GetAncestorGroupNode();

            if (groupNode == null)
            {
                // Null, not an empty sequence, is returned when there is no group, when the group
                // is neither DIGITAL_IN nor DIGITAL_OUT, or when its VarList is empty.
                return null;
            }

            if (groupNode.GroupType == GroupType.DIGITAL_IN ||
                groupNode.GroupType == GroupType.DIGITAL_OUT)
            {
                if (groupNode.VarList.Any())
                {
                    // ToList fixes the result at call time; it includes this variable when it is
                    // Digital.
                    return groupNode.VarList.Where(
                        v => v.VarFamily == VariableFamilyEnum.Digital &&
                        v.Address == this.Address).ToList();
                }
            }

            return null;
        }
    }
}
