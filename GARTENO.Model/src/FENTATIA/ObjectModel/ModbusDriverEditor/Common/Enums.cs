/*
 * Defines the enumerations the driver editor uses for serial and TCP settings, Modbus function
 * codes, device, group and variable kinds, build status, trend colours and languages. Many members
 * carry a System.ComponentModel DescriptionAttribute that holds a display string. Several of these
 * number sets are not contiguous, or their numbers do not match the quantity they name, so convert
 * by member name or by the explicit value rather than by position. Where 0 is not a neutral
 * member, default(T) and an uninitialised field land on a real choice; for example, GroupType
 * defaults to GENERIC, not UNKNOWN.
 */
using System;
using ComponentModel = System.ComponentModel;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Common
{
    /// <summary>
    /// 0:Hardware  1:Software
    /// </summary>
    public enum DEVICE_SIDE
    {
        /// <summary>
        /// Used as slave -> Hardware (VMUC)
        /// </summary>
        SLAVE = 0,
        /// <summary>
        /// Used as master -> Software (VMUD-PC  VMUC-PC)
        /// </summary>
        MASTER = 1
    }

    /// <summary>
    /// DataBitsEnum
    /// </summary>
    public enum DataBitsEnum
    {
        /// <summary>
        /// The stored value is the bit count minus 5. BIT8 is 3 with Description "8", so casting to
        /// int gives an index, not a number of data bits.
        /// </summary>
        [ComponentModel.Description("5")]
        BIT5 = 0,
        [ComponentModel.Description("6")]
        BIT6 = 1,
        [ComponentModel.Description("7")]
        BIT7 = 2,
        [ComponentModel.Description("8")]
        BIT8 = 3,
        [ComponentModel.Description("9")]
        BIT9 = 4
    }

    /// <summary>
    /// Driver Pattern Type
    /// </summary>
    public enum DriverPatternType
    {
        /// <summary>
        /// UNKNOWN is 0, so default(DriverPatternType) is UNKNOWN. It is the only member here
        /// without a Description attribute, so a description lookup for it finds none.
        /// </summary>
        UNKNOWN = 0,
        [ComponentModel.Description("1 Phase")]
        METER_MONOPHASE = 1,
        [ComponentModel.Description("3 Phase")]
        METER_THREEPHASE = 2,
        [ComponentModel.Description("DC Instrument")]
        METER_DC = 3,
        [ComponentModel.Description("Inverter")]
        INVERTER = 4,
        [ComponentModel.Description("Totalizer")]
        METER_TOTALIZER = 5,
        [ComponentModel.Description("Generic")]
        GENERIC = 6,
        [ComponentModel.Description("Advance")]
        ADVANCED = 7,
        [ComponentModel.Description("Digital")]
        DIGITAL = 8
    }

    /// <summary>
    /// Driver Source
    /// </summary>
    public enum DriverSource
    {
        IXRITOR = 0,
        UCS = 1,
        SD2GARTENO24 = 2
    }

    public enum GatewayBaudrate
    {
        /// <summary>
        /// These values are positions from 0 to 12, not baud rates. GTBR9600 is 7, and because
        /// 14400 is absent GTBR19200 comes next as 8; map to the Consts baud strings by name, for
        /// example GTBR9600 to BR9600.
        /// </summary>
        GTBR110 = 0,
        GTBR150 = 1,
        GTBR300 = 2,
        GTBR600 = 3,
        GTBR1200 = 4,
        GTBR2400 = 5,
        GTBR4800 = 6,
        GTBR9600 = 7,
        GTBR19200 = 8,
        GTBR38400 = 9,
        GTBR57600 = 10,
        GTBR115200 = 11,
        GTBR256000 = 12
    }

    public enum GroupType
    {
        [ComponentModel.Description("Generic")]
        GENERIC = 0,
        [ComponentModel.Description("AC 3 - Phase")]
        TRIPHASE = 1,
        [ComponentModel.Description("AC 1 - Phase(Free)")]
        CFGMONODIFF = 2,
        [ComponentModel.Description("AC 1-Phase (Fixed)")]
        CFGMONOSAME = 3,
        /// <summary>
        /// FIXED_L1 to FIXED_L3 (4 to 6) sit 3 above PhaseIdEnum L1 to L3 (1 to 3), so any numeric
        /// conversion between the two enums needs that offset of 3.
        /// </summary>
        [ComponentModel.Description("AC 1-Phase (L1)")]
        FIXED_L1 = 4,
        [ComponentModel.Description("AC 1-Phase (L2)")]
        FIXED_L2 = 5,
        [ComponentModel.Description("AC 1-Phase (L3)")]
        FIXED_L3 = 6,
        [ComponentModel.Description("DC")]
        DC = 7,
        [ComponentModel.Description("Inverter")]
        INVERTER = 8,
        [ComponentModel.Description("Digital In")]
        DIGITAL_IN = 9,
        [ComponentModel.Description("Digital Out")]
        DIGITAL_OUT = 10,
        [ComponentModel.Description("Analogue Out")]
        ANALOGUE_OUT = 11,

        UNKNOWN = 12,
    }

    /// <summary>
    /// This is a "wrapper" for description of IdTypeEnum15
    /// </summary>
    public enum IdTypeLabelEnum
    {
        /// <summary>
        /// Attribute arguments must be compile-time constants, which is why these descriptions
        /// refer to the Consts const strings. The values run from 0 to 11 in the same order in
        /// which those strings are declared.
        /// </summary>
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.EnergyMeter)]
        EnergyMeter = 0,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.EnergyAnalizer)]
        EnergyAnalyser = 1,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.PowerQualityAnalyser)]
        PowerQualityAnalyser = 2,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.MultifunctionMeter)]
        MultifunctionMeter = 3,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.QuickFitEnergyMeter)]
        QuickFitEnergyMeter = 4,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.RetroFitEnergyMeter)]
        RetroFitEnergyMeter = 5,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.PowerTransducer)]
        PowerTransducer = 6,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.DcEnergyMeter)]
        DcEnergyMeter = 7,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.BranchCircuitMeter)]
        BranchCircuitMeter = 8,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.Generic)]
        Generic = 9,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.PvInverter)]
        PvInverter = 10,
        [ComponentModel.Description(FENTATIA.ObjectModel.ModbusDriverEditor.Common.Consts.Digital)]
        Digital = 11
    }

    /// <summary>
    /// Values 5 and 6 are not assigned. Casting either one gives an unnamed value that
    /// Enum.IsDefined rejects.
    /// </summary>
    public enum InstrumType
    {
        /// <summary>
        /// VMU_M  Linea M AC Meter
        /// </summary>
        IT_VMU_M = 0,
        IT_VMU_ML = 1,
        IT_ENERGYM = 2,
        IT_INVERTER = 3,
        IT_VIRTEM = 4,
        IT_GENERIC = 7,
        IT_ENERGYM_DC = 8,
        IT_VIRTENERGYM_DC = 9,
        IT_DIGITAL_IN = 10,
        IT_DIGITAL_OUT = 11,
        IT_ANALOGUE_OUT = 12,
        UNKNOWN = 13
    }

    public enum MODBUS_READ_FN
    {
        // For MODBUS RTU QUERIES
        [ComponentModel.Description("None")]
        NONE = 0,
        /// <summary>
        /// Each value equals the Modbus function code shown in its Description.
        /// READ_HOLDING_REGISTERS is 3 (0x03) and DUPLINE_SPECIAL_WRITE_REGISTERS is 100, which is
        /// 0x64, so casting to byte gives the function code.
        /// </summary>
        [ComponentModel.Description("Read Coil Status (0x01)")]
        READ_COIL_STATUS = 1,
        [ComponentModel.Description("Read Input Status (0x02)")]
        READ_INPUT_STATUS = 2,
        [ComponentModel.Description("Holding Registers (0x03)")]
        READ_HOLDING_REGISTERS = 3,
        [ComponentModel.Description("Input Registers (0x04)")]
        READ_INPUT_REGISTERS = 4,
        [ComponentModel.Description("Special Dupline Write/Read (0x64)")]
        DUPLINE_SPECIAL_WRITE_REGISTERS = 100,

        // For MODBUS TCP QUERIES
        //ByFC1 --> READ_COIL_STATUS 
        //ByFC2 --> READ_INPUT_STATUS 
        //ByFC3 --> READ_HOLDING_REGISTERS 
        //ByFC4 --> READ_INPUT_REGISTERS 
    }

    public enum MODBUS_WRITE_FN
    {
        // For MODBUS RTU QUERIES
        [ComponentModel.Description("None")]
        NONE = 0,
        /// <summary>
        /// The write list follows the same rule: FORCE_MULTIPLE_COILS 15 is 0x0F and
        /// PRESET_MULTIPLE_REGISTER 16 is 0x10. The value 100 also appears in MODBUS_READ_FN, with
        /// the same Description.
        /// </summary>
        [ComponentModel.Description("Force Single Coil (0x05)")]
        FORCE_SINGLE_COIL = 5,
        [ComponentModel.Description("Preset Single Register (0x06)")]
        PRESET_SINGLE_REGISTER = 6,
        [ComponentModel.Description("Force Multiple Coils (0x0F)")]
        FORCE_MULTIPLE_COILS = 15,
        [ComponentModel.Description("Preset Multiple Register (0x10)")]
        PRESET_MULTIPLE_REGISTER = 16,
        [ComponentModel.Description("Special Dupline Write/Read (0x64)")]
        DUPLINE_SPECIAL_WRITE_REGISTERS = 100,

        // For MODBUS TCP QUERIES
        //ByFC5 --> FORCE_SINGLE_COIL 
        //ByFC6 --> PRESET_SINGLE_REGISTER 
        //ByFC15 --> FORCE_MULTIPLE_COILS 
        //ByFC16 --> PRESET_MULTIPLE_REGISTER 
    }

    public enum ModbusTcpProtocolTypeEnum
    {
        /// <summary>
        /// The values are implicit, so MODBUS_TCP is 0 and MODBUS_OVERTCP is 1. Inserting a member
        /// before either one renumbers every member after it.
        /// </summary>
        MODBUS_TCP,
        MODBUS_OVERTCP
    }

    public enum PORT_TYPE
    {
        RS485 = 0,
        ETHERNET = 1,
        RS232 = 2
    }

    public enum PROTOCOL_TYPE
    {
        /// <summary>
        /// MODBUS_TCP is 35 rather than 1, so a test such as value == 1, or a loop over 0 and 1,
        /// misses it.
        /// </summary>
        [ComponentModel.Description("RTU")]
        MODBUS_RTU = 0,
        [ComponentModel.Description("TCP")]
        MODBUS_TCP = 35
    }

    public enum ParityEnum
    {
        /// <summary>
        /// The Descriptions are the single-letter parity codes used in serial notation such as 9600
        /// 8N1.
        /// </summary>
        [ComponentModel.Description("N")]
        NONE = 0,
        [ComponentModel.Description("E")]
        EVEN = 1,
        [ComponentModel.Description("O")]
        ODD = 2
    }

    public enum PhaseIdEnum
    {
        TRIPHASE = 0,
        L1 = 1,
        L2 = 2,
        L3 = 3
    }

    public enum SLAVE_ADDR_TYPE
    {
        FIXED = 0,
        CONSECUTIVE = 1,
        FREE = 2
    }

    public enum StatusCodeEnum
    {
        /// <summary>
        /// The codes step by 100 except BuildError at 250, so numeric order is Editing, BuildOk,
        /// BuildError, Activated, InUse. A comparison such as status &gt;= BuildOk therefore also
        /// includes BuildError.
        /// </summary>
        Editing = 100,
        BuildOk = 200,
        BuildError = 250,
        Activated = 300,
        InUse = 400
    }

    public enum StopBitsEnum
    {
        /// <summary>
        /// The value is a position: STOP1_5 is 1 and STOP2 is 2. Take the number of stop bits from
        /// the Description, not from the value.
        /// </summary>
        [ComponentModel.Description("1")]
        STOP1 = 0,
        [ComponentModel.Description("1.5")]
        STOP1_5 = 1,
        [ComponentModel.Description("2")]
        STOP2 = 2
    }

    public enum StorageEnum
    {
        NOT_SAVED = 0,
        HISTORY = 1,
        PLANT = 2
    }

    /// <summary>
    /// Members combine bitwise: ALL (7) is SWAP16 | SWAP32 | SWAP64 (1 | 2 | 4), and SWAP16 |
    /// SWAP64 gives 5. HasFlag(NONE) is true for every value because NONE is 0, so test for NONE by
    /// equality.
    /// </summary>
    [Flags]
    public enum SwapTypeBit
    {
        SWAP16 = 1,
        SWAP32 = 2,
        SWAP64 = 4,

        NONE = 0,
        ALL = 7
    }

    public enum SystemApplicationType
    {
        ALL = 0,
        EM = 1,
        PV = 2

        //All systems shall always have Digital counts
        //All systems shall always have Generic var 01 – 05
        //EM systems shall in addition have Generic var 06 – 10
        //PV systems shall in addition have Generic var 11 - 25. To guarantee backwards compatibility, SD23 Generic var 11 -14 shall be counted as VAL14, Generic var 07 shall count as DUPLINE, Generic var 08 and 10 shall count as VAL15 and VAL16 and Generic var 09 shall not be available/counted.
    }

    public enum TrendColors
    {
        /// <summary>
        /// The Descriptions are #RRGGBB hex colour strings. There are 18 members, numbered 0 to 17,
        /// which is three more than Consts.MAX_TREND_VARIABLES (15).
        /// </summary>
        [ComponentModel.Description("#0000FF")]
        Blue = 0,
        [ComponentModel.Description("#FF0000")]
        Red = 1,
        [ComponentModel.Description("#008000")]
        Green = 2,
        [ComponentModel.Description("#FFA500")]
        Orange = 3,
        [ComponentModel.Description("#008080")]
        Teal = 4,
        [ComponentModel.Description("#A52A2A")]
        Brown = 5,
        [ComponentModel.Description("#2E8B57")]
        SeaGreen = 6,
        [ComponentModel.Description("#FF8C00")]
        DarkOrange = 7,
        [ComponentModel.Description("#000080")]
        Navy = 8,
        [ComponentModel.Description("#FF00FF")]
        Fuchsia = 9,
        [ComponentModel.Description("#DC143C")]
        Crimson = 10,
        [ComponentModel.Description("#4169E1")]
        RoyalBlue = 11,
        [ComponentModel.Description("#9ACD32")]
        YellowGreen = 12,
        [ComponentModel.Description("#800080")]
        Purple = 13,
        [ComponentModel.Description("#800000")]
        Maroon = 14,
        [ComponentModel.Description("#00FFFF")]
        Aqua = 15,
        [ComponentModel.Description("#C0C0C0")]
        Silver = 16,
        [ComponentModel.Description("#808080")]
        Gray = 17
    }

    /// <summary>
    /// this is the client version of "LanguageType" 
    /// </summary>
    public enum FentatiaDriverLanguageType
    {
        /// <summary>
        /// Members run from 0 to 22 with no gaps, 23 languages in all. CHINESE_S is a separate
        /// member from CHINESE.
        /// </summary>
        [ComponentModel.Description("english")]
        ENGLISH = 0,
        [ComponentModel.Description("italian")]
        ITALIAN = 1,
        [ComponentModel.Description("german")]
        GERMAN = 2,
        [ComponentModel.Description("spanish")]
        SPANISH = 3,
        [ComponentModel.Description("french")]
        FRENCH = 4,
        [ComponentModel.Description("slovene")]
        SLOVENE = 5,
        [ComponentModel.Description("czech")]
        CZECH = 6,
        [ComponentModel.Description("slovak")]
        SLOVAK = 7,
        [ComponentModel.Description("chinese")]
        CHINESE = 8,
        [ComponentModel.Description("chinese_s")]
        CHINESE_S = 9,
        [ComponentModel.Description("polish")]
        POLISH = 10,
        [ComponentModel.Description("greek")]
        GREEK = 11,
        [ComponentModel.Description("turkish")]
        TURKISH = 12,
        [ComponentModel.Description("romanian")]
        ROMANIAN = 13,
        [ComponentModel.Description("japanese")]
        JAPANESE = 14,
        [ComponentModel.Description("swedish")]
        SWEDISH = 15,
        [ComponentModel.Description("finnish")]
        FINNISH = 16,
        [ComponentModel.Description("portuguese")]
        PORTUGUESE = 17,
        [ComponentModel.Description("farsi")]
        FARSI = 18,
        [ComponentModel.Description("dutch")]
        DUTCH = 19,
        [ComponentModel.Description("norwegian")]
        NORWEGIAN = 20,
        [ComponentModel.Description("russian")]
        RUSSIAN = 21,
        [ComponentModel.Description("dansk")]
        DANSK = 22
    }

    public enum VARIABLE_BIND_TYPE
    {
        /// <summary>
        /// The values are implicit, so WEAK_DEPENDENCY is 0 and is therefore the default.
        /// </summary>
        WEAK_DEPENDENCY,
        STRICT_DEPENDENCY
    }

    public enum VAROPTYPE
    {
        /// <summary>
        /// Values 2, 3 and 6 are not assigned, so casting any of them gives an unnamed value.
        /// </summary>
        COUNTER = 0,
        AVG = 1,
        SWAP = 4,  //swap
        SCALE = 5,  //scale
        INFO = 7,
        DMD = 8,
        DIGITAL = 9,
        MULTISTATE = 10
    }

    /// <summary>
    /// Variable Types
    /// </summary>
    public enum VARTYPE
    {
        /// <summary>
        /// The 16-bit types fit one 16-bit Modbus register, the 32-bit types two and the 64-bit
        /// types and DOUBLE four. Values 8 and 9 are unassigned, between STRING (7) and HOUR (10).
        /// </summary>
        UINT16 = 0,
        INT16 = 1,
        UINT32 = 2,
        INT32 = 3,
        UINT64 = 4,
        INT64 = 5,
        FLOAT = 6,
        STRING = 7,
        HOUR = 10,
        UBYTELOW = 11,
        UBYTEHIGH = 12,
        BYTELOW = 13,
        BYTEHIGH = 14,
        DOUBLE = 15
    }

    public enum VariableFamilyEnum
    {
        /// <summary>
        /// Generic, Control, Info, Digital and MultiState each have a name prefix and a maximum
        /// count in Consts; for example, Digital uses "digitvar" with a limit of 64. Electric has
        /// neither.
        /// </summary>
        Electric = 0,
        Generic = 1,
        Control = 2,
        Info = 3,
        Digital = 4,
        MultiState = 5
    }

    public enum VariablePriorityLevelEnum
    {
        /// <summary>
        /// Only READ_ONCE, READ_LEVEL_1 and USE_TIMER have Descriptions; levels 2 to 10 have none.
        /// USE_TIMER is 100, well outside 0 to 10, so a range check over the loop levels leaves it
        /// out.
        /// </summary>
        [ComponentModel.Description("ONCE")]
        READ_ONCE = 0,
        [ComponentModel.Description("LOOP")]
        READ_LEVEL_1 = 1,
        READ_LEVEL_2 = 2,
        READ_LEVEL_3 = 3,
        READ_LEVEL_4 = 4,
        READ_LEVEL_5 = 5,
        READ_LEVEL_6 = 6,
        READ_LEVEL_7 = 7,
        READ_LEVEL_8 = 8,
        READ_LEVEL_9 = 9,
        READ_LEVEL_10 = 10,
        [ComponentModel.Description("TIMER")]
        USE_TIMER = 100
    }

    // Rules Related
    public enum VariableRuleEnum
    {
        /// <summary>
        /// Each Description holds the comparison symbol for its rule. NONE is 0 and is therefore
        /// the default; Consts.MAX_VARIABLE_RULES caps the rule count at 100.
        /// </summary>
        [ComponentModel.Description("")]
        NONE = 0,
        [ComponentModel.Description("=")]
        EQUAL = 1,
        [ComponentModel.Description(">")]
        GREATER_THAN = 2,
        [ComponentModel.Description("<")]
        LESS_THAN = 3,
        [ComponentModel.Description(">=")]
        GREATER_THAN_OR_EQUAL = 4,
        [ComponentModel.Description("<=")]
        LESS_THAN_OR_EQUAL = 5
    }

    public enum VariableTypeEnum
    {
        /// <summary>
        /// NONE is -1 while MIN is 0, so default(VariableTypeEnum) and any field left unset read as
        /// MIN, not NONE.
        /// </summary>
        NONE = -1,

        MIN = 0,
        AVG = 1,
        MAX = 2
    }

    /// <summary>
    /// used by Driver Editor
    /// </summary>
    public enum VmucDriverLanguageType
    {
        /// <summary>
        /// ITALIAN is 0 and ENGLISH is 1, the reverse of FentatiaDriverLanguageType. From GERMAN (2) to
        /// FINNISH (16) the numbers match, and this list has no members after 16. Converting
        /// between the two enums by number therefore swaps Italian and English, so map them by name
        /// or by Description instead.
        /// </summary>
        [ComponentModel.Description("italian")]
        ITALIAN = 0,
        [ComponentModel.Description("english")]
        ENGLISH = 1,
        [ComponentModel.Description("german")]
        GERMAN = 2,
        [ComponentModel.Description("spanish")]
        SPANISH = 3,
        [ComponentModel.Description("french")]
        FRENCH = 4,
        [ComponentModel.Description("slovene")]
        SLOVENE = 5,
        [ComponentModel.Description("czech")]
        CZECH = 6,
        [ComponentModel.Description("slovak")]
        SLOVAK = 7,
        [ComponentModel.Description("chinese")]
        CHINESE = 8,
        [ComponentModel.Description("chinese_s")]
        CHINESE_S = 9,
        [ComponentModel.Description("polish")]
        POLISH = 10,
        [ComponentModel.Description("greek")]
        GREEK = 11,
        [ComponentModel.Description("turkish")]
        TURKISH = 12,
        [ComponentModel.Description("romanian")]
        ROMANIAN = 13,
        [ComponentModel.Description("japanese")]
        JAPANESE = 14,
        [ComponentModel.Description("swedish")]
        SWEDISH = 15,
        [ComponentModel.Description("finnish")]
        FINNISH = 16
    }

    public enum WriteFrameInitMode
    {
        /// <summary>
        /// ByRead is 0, so an unset WriteFrameInitMode reads as ByRead.
        /// </summary>
        [ComponentModel.Description("Read")]
        ByRead = 0,
        [ComponentModel.Description("Value")]
        ByValue = 1
    }
}
