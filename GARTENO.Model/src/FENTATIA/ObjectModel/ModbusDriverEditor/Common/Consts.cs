/*
 * Holds compile-time constants for the Modbus driver editor: default names and labels, serial and
 * TCP settings, Modbus address limits, per-family variable limits and naming prefixes, and the
 * display strings behind IdTypeLabelEnum. Because these are const, each value is copied into any
 * assembly that reads it when that assembly is built. A change here therefore takes effect
 * elsewhere only after the code that uses it is rebuilt.
 */
using System;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Common
{
    public static class Consts
    {
        /// <summary>
        /// The leading backslash makes this a rooted path on Windows. Path.Combine(basePath,
        /// DATABASE_DIRECTORY) returns only this value and drops basePath, while plain string
        /// concatenation yields basePath followed by the folder.
        /// </summary>
        public const string DATABASE_DIRECTORY = @"\EWDriverEditorDb";

        public const string VERSION = "0.1";
        public const bool DEBUG_MODE = true;
        public const bool DEVELOPER_MODE = false;
        public const bool SUPERFRAME_DEFAULT_BUILD = false;

        public const string CUSTOM_DERIVER = "CUSTOM";

        public const string START_VERSION = "0.0";

        public const string START_COPY_VERSION = "0.1";

        /// <summary>
        /// 125 is the largest register count the Modbus standard allows in one read-registers
        /// request (function 0x03 or 0x04).
        /// </summary>
        public const int MAXFRAMELEN = 125;
        public const int MAXFRAMELEN_SOFTWARE = 125;
        /// <summary>
        /// This value and TIMEOUT share the same 10 ms unit, so a new time must be given as a count
        /// of 10 ms units; for example, 2 s would be written as 200.
        /// </summary>
        public const int INTERFRAMETIME = 10;//  10 = 100msec
        public const int TIMEOUT = 500;  // 5 sec

        public const int DATAMAXSIZE = 10;

        public const int ERRSKIPTHRES = 3;
        public const int ERRSKIPCOUNT = 5;

        public const string DEF_CONFIG_NAME = "Default";
        public const string BASE_CONFIG_NAME = "Config";
        public const string DEF_GROUP_LABEL = "Default Group";
        public const string BASE_GROUP_NAME = "Group";

        public const string BASE_TREND_NAME = "Trend";

        public const string DEF_BITFIELD_LABEL = "Bitfield";
        public const string COPYNAME = "Copy";

        public const string VAR_ANALOGUE_LABEL = "Analogue";

        /// <summary>
        /// 502 is the port registered for Modbus TCP. The gateway default is the next port, 503, so
        /// both can be open on one host.
        /// </summary>
        public const int DEFAULT_TCP_PORT = 502;
        public const int DEFAULT_GATEWAY_PORT = 503;

        /// <summary>
        /// -1 is below every InstrumType value (0 to 13), so an instrument type holding it matches
        /// no member.
        /// </summary>
        public const int DEPRECATED_INSTRUM_TYPE = -1;

        /// <summary>
        /// MIN_MODBUS_ADDR and MAX_MODBUS_ADDR are inclusive bounds. Address 0, the Modbus
        /// broadcast address, falls below the range, and 255 is the largest value one byte holds.
        /// </summary>
        public const int MIN_MODBUS_ADDR = 1;

        public const int MAX_MODBUS_ADDR = 255;

        // Software EnergyMeter Virtual Device T-Series for PCS
        public const int VIRT_AC_IDDRIVER = 1000;

        // Software EnergyMeter Virtual Device T-Series
        // Software EnergyMeter Virtual Device M-Series
        // Software EnergyMeter Virtual Device EM210
        public const int VIRT_DC_IDDRIVER = 1001;

        // Fake MAC
        // CALMETO OUI (Organizationally unique identifier) = 00-14-3D (in Hexadecimal)
        public const long CALMETO_OUI_MAC = 6638;
        public const long MINMAC = 111368208384;

        // Baudrates
        public const string BR110 = "110";
        /// <summary>
        /// Baud rates are kept as text. GatewayBaudrate lists only 13 of these 18 rates, leaving
        /// out 14400, 28800, 76800, 128000 and 230400.
        /// </summary>
        public const string BR150 = "150";
        public const string BR300 = "300";
        public const string BR600 = "600";
        public const string BR1200 = "1200";
        public const string BR2400 = "2400";
        public const string BR4800 = "4800";
        public const string BR9600 = "9600";
        public const string BR14400 = "14400";
        public const string BR19200 = "19200";
        public const string BR28800 = "28800";
        public const string BR38400 = "38400";
        public const string BR57600 = "57600";
        public const string BR76800 = "76800";
        public const string BR115200 = "115200";
        public const string BR128000 = "128000";
        public const string BR230400 = "230400";
        public const string BR256000 = "256000";

        // Id Type Level Master   
        public const string EnergyMeter = "Energy Meter*";
        /// <summary>
        /// Each of these asterisk-ended strings is the Description of the IdTypeLabelEnum member in
        /// the same position, so editing one renames that member's description as well.
        /// </summary>
        public const string EnergyAnalizer = "Energy Analyser*";
        public const string PowerQualityAnalyser = "Power Quality Analyser*";
        public const string MultifunctionMeter = "Multifunction Meter*";
        public const string QuickFitEnergyMeter = "Quick-fit Energy Meter*";
        public const string RetroFitEnergyMeter = "Retro-fit Energy Meter*";
        public const string PowerTransducer = "Power Transducer*";
        public const string DcEnergyMeter = "Dc Energy Meter*";
        public const string BranchCircuitMeter = "Branch Circuit Meter*";
        public const string Generic = "Generic*";
        public const string PvInverter = "Inverter*";
        public const string Digital = "Digital*";

        // SUPERFRAME variables naming convention
        public const string GenericVariablePrefix = "genvar";
        /// <summary>
        /// Each name prefix pairs with a label prefix and a maximum count below. For example, the
        /// Control family uses "ctrlvar", "Control Var" and MaxControlVariables (25).
        /// </summary>
        public const string ControlVariablePrefix = "ctrlvar";
        public const string InfoVariablePrefix = "infovar";
        public const string DigitalVariablePrefix = "digitvar";
        public const string MultiStateVariablePrefix = "multivar";

        public const string GenericVariableLabelPrefix = "Generic Var";
        public const string ControlVariableLabelPrefix = "Control Var";
        public const string InfoVariableLabelPrefix = "Info Var";
        public const string DigitalVariableLabelPrefix = "Digital Var";
        public const string MultiStateVariableLabelPrefix = "Multi-State Var";
        public const string AnalogueVariableLabelPrefix = "Analogue Var";

        public const int MaxGenericVariables = 25;
        public const int MaxControlVariables = 25;
        public const int MaxInfoVariables = 25;
        /// <summary>
        /// The Digital limit of 64 equals the number of bit positions from DIGITAL_POS_MIN (0) to
        /// DIGITAL_POS_MAX (63).
        /// </summary>
        public const int MaxDigitalVariables = 64;
        public const int MaxMultiStateVariables = 25;

        public const int MAX_TREND_VARIABLES = 15;

        public const int MAX_VARIABLE_RULES = 100;

        // Digital Variable 
        public const int DIGITAL_POSITION_NOT_SET = -1;
        /// <summary>
        /// The not-set marker of -1 lies just below this inclusive 0 to 63 range, so a plain range
        /// check rejects an unset position without a separate test.
        /// </summary>
        public const int DIGITAL_POS_MIN = 0;
        public const int DIGITAL_POS_MAX = 63;

        // System generic variable names
        public const string COUNTER1 = "counter1";
        public const string COUNTER2 = "counter2";
        public const string COUNTER3 = "counter3";
    }
}
