/*
 * Declares a static, read-only tree of resource keys in which nested static classes under Windows
 * group ResourceLoader.Keys.Key fields. Each Key is built from a string literal equal to its own
 * field name. Every class in the tree also declares an AllKeys field constructed as new
 * AllKey(false). Callers reach a key by its full class path, but the stored string is only the
 * last segment, so many keys share text such as "Title" or "WindowTitle". The runtime sets each
 * class's static fields once, in declaration order, no later than the first read of one of them,
 * and it initializes nested classes separately from their enclosing class.
 */
namespace GARTENO.Localization.Keys
{
    /// <summary>
    /// Windows and every class nested in it are static, so none can be instantiated. The only way
    /// to reach a key is a dotted path such as Windows.MainWindow.WindowTitle, whose field holds
    /// just "WindowTitle".
    /// </summary>
    public static class Windows
    {
        /// <summary>
        /// The AllKey constructor receives only the flag false, not the sibling keys or the class
        /// path. The same call is repeated verbatim in every class below, so any class added to the
        /// tree follows the same pattern.
        /// </summary>
        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

        /// <summary>
        /// ChannelsPanel declares no plain Key of its own, only AllKeys, and all of its keys sit in
        /// nested classes. It is the one panel here without a WindowTitle key.
        /// </summary>
        public static class ChannelsPanel
        {
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            /// <summary>
            /// Table's three keys hold "Inputs", "Outputs" and "ChannelConfig". As everywhere in
            /// this tree, the literal copies the field name, so renaming a field without editing
            /// its literal leaves the stored text at the old name.
            /// </summary>
            public static class Table
            {
                /// <summary>
                /// Assigning a string literal compiles only because ResourceLoader.Keys.Key accepts
                /// an implicit conversion from string. Static readonly stops the reference from
                /// being replaced after type initialization, and const is not available for a type
                /// like this.
                /// </summary>
                public static readonly ResourceLoader.Keys.Key Inputs = "Inputs";
                public static readonly ResourceLoader.Keys.Key Outputs = "Outputs";
                public static readonly ResourceLoader.Keys.Key ChannelConfig = "ChannelConfig";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                /// <summary>
                /// These two keys differ from the other Tooltips members in the file only by the
                /// enclosing path: Windows.ChannelsPanel.Table.Tooltips.SelectAll stores just
                /// "SelectAll", with no prefix.
                /// </summary>
                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key SelectAll = "SelectAll";
                    public static readonly ResourceLoader.Keys.Key DeselectAll = "DeselectAll";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// GroupTitle is a class whose keys share names with the sibling classes below.
            /// Windows.ChannelsPanel.GroupTitle.Analink and Windows.ChannelsPanel.Protocols.Analink
            /// are separate fields that both hold "Analink".
            /// </summary>
            public static class GroupTitle
            {
                public static readonly ResourceLoader.Keys.Key Analink = "Analink";
                public static readonly ResourceLoader.Keys.Key EightBit = "EightBit";
                public static readonly ResourceLoader.Keys.Key Bcd = "Bcd";
                public static readonly ResourceLoader.Keys.Key Em24 = "Em24";
                /// <summary>
                /// Protocols, Options and Formulas are also the names of sibling classes. Code
                /// nested in ChannelsPanel but outside GroupTitle binds the bare name Protocols to
                /// the class, so this key must be written GroupTitle.Protocols there.
                /// </summary>
                public static readonly ResourceLoader.Keys.Key Protocols = "Protocols";
                public static readonly ResourceLoader.Keys.Key Options = "Options";
                public static readonly ResourceLoader.Keys.Key Formulas = "Formulas";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Protocols repeats the four protocol names from GroupTitle as its own keys and adds a
            /// GroupTitle key. Equal literals in two classes are still two distinct static fields.
            /// </summary>
            public static class Protocols
            {
                /// <summary>
                /// Inside Protocols, this field hides the enclosing ChannelsPanel.GroupTitle class
                /// during simple-name lookup. Code in this class that needs the class must
                /// therefore qualify it as ChannelsPanel.GroupTitle. Options and Formulas below
                /// have the same field and the same effect.
                /// </summary>
                public static readonly ResourceLoader.Keys.Key GroupTitle = "GroupTitle";
                public static readonly ResourceLoader.Keys.Key Analink = "Analink";
                public static readonly ResourceLoader.Keys.Key EightBit = "EightBit";
                public static readonly ResourceLoader.Keys.Key Bcd = "Bcd";
                public static readonly ResourceLoader.Keys.Key Em24 = "Em24";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                /// <summary>
                /// Protocols.Tooltips holds six keys. The three that start with Em24 are separate
                /// from Protocols.Em24 and GroupTitle.Em24 and carry longer literals such as
                /// "Em24Alarm".
                /// </summary>
                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key Standard = "Standard";
                    public static readonly ResourceLoader.Keys.Key NoPresence = "NoPresence";
                    public static readonly ResourceLoader.Keys.Key WithMux = "WithMux";
                    public static readonly ResourceLoader.Keys.Key Em24Alarm = "Em24Alarm";
                    public static readonly ResourceLoader.Keys.Key Em24Analog = "Em24Analog";
                    public static readonly ResourceLoader.Keys.Key Em24Counter = "Em24Counter";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// Options has the same shape as Protocols: a GroupTitle key, one key per option, and a
            /// Tooltips class.
            /// </summary>
            public static class Options
            {
                public static readonly ResourceLoader.Keys.Key GroupTitle = "GroupTitle";
                /// <summary>
                /// Options.SetWhenBusFaulty and Options.Tooltips.SetWhenBusFaulty both hold
                /// "SetWhenBusFaulty". Only the class path tells the two apart.
                /// </summary>
                public static readonly ResourceLoader.Keys.Key SetWhenBusFaulty = "SetWhenBusFaulty";
                public static readonly ResourceLoader.Keys.Key SplitIo = "SplitIo";
                public static readonly ResourceLoader.Keys.Key DoubleScan = "DoubleScan";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                /// <summary>
                /// The three names here match the three option keys above one for one, in the same
                /// order.
                /// </summary>
                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key SetWhenBusFaulty = "SetWhenBusFaulty";
                    public static readonly ResourceLoader.Keys.Key SplitIo = "SplitIo";
                    public static readonly ResourceLoader.Keys.Key DoubleScan = "DoubleScan";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// Formulas has only Standard and Custom beside its GroupTitle, while its Tooltips
            /// class lists eight other names. Unlike Options, the tooltip keys here do not mirror
            /// the keys above.
            /// </summary>
            public static class Formulas
            {
                public static readonly ResourceLoader.Keys.Key GroupTitle = "GroupTitle";
                public static readonly ResourceLoader.Keys.Key Standard = "Standard";
                public static readonly ResourceLoader.Keys.Key Custom = "Custom";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key LuxA = "LuxA";
                    public static readonly ResourceLoader.Keys.Key LuxB = "LuxB";
                    public static readonly ResourceLoader.Keys.Key Anemometer = "Anemometer";
                    public static readonly ResourceLoader.Keys.Key Humidity = "Humidity";
                    /// <summary>
                    /// Each literal copies its field name character for character, digits included.
                    /// For example, Degrees10To35 holds "Degrees10To35" and G43111120 holds
                    /// "G43111120".
                    /// </summary>
                    public static readonly ResourceLoader.Keys.Key Degrees10To35 = "Degrees10To35";
                    public static readonly ResourceLoader.Keys.Key Degrees0To50 = "Degrees0To50";
                    public static readonly ResourceLoader.Keys.Key G43111120 = "G43111120";
                    public static readonly ResourceLoader.Keys.Key BsiTemana = "BsiTemana";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// CantApplySettingBecause holds a Title key plus eleven reason keys and has no nested
            /// Tooltips class.
            /// </summary>
            public static class CantApplySettingBecause
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key ChannelIsNotFree = "ChannelIsNotFree";
                public static readonly ResourceLoader.Keys.Key CantCreateGroup = "CantCreateGroup";
                public static readonly ResourceLoader.Keys.Key CantUseChannelsAsMux = "CantUseChannelsAsMux";
                public static readonly ResourceLoader.Keys.Key CantUseChannelAsSync = "CantUseChannelAsSync";
                public static readonly ResourceLoader.Keys.Key SettingAppliesOnlyToInputs = "SettingAppliesOnlyToInputs";
                public static readonly ResourceLoader.Keys.Key SettingAppliesOnlyToOutputs = "SettingAppliesOnlyToOutputs";
                public static readonly ResourceLoader.Keys.Key SettingAppliesUpToNumChannels = "SettingAppliesUpToNumChannels";
                public static readonly ResourceLoader.Keys.Key ChannelsAreNotInsideRange = "ChannelsAreNotInsideRange";
                public static readonly ResourceLoader.Keys.Key RequiresAtLeastNumChannels = "RequiresAtLeastNumChannels";
                public static readonly ResourceLoader.Keys.Key RequiresSettingActivation = "RequiresSettingActivation";
                public static readonly ResourceLoader.Keys.Key OptionIsLockedByOutputChannel = "OptionIsLockedByOutputChannel";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }

        /// <summary>
        /// FormulaEditorPanel's WindowTitle is one of seven separate WindowTitle fields, one each
        /// in FormulaEditorPanel, InfoPanel, MainWindow, ReportsPanel, SettingsPanel, WizardPanel
        /// and XmlDriverPanel, all holding the same text.
        /// </summary>
        public static class FormulaEditorPanel
        {
            public static readonly ResourceLoader.Keys.Key WindowTitle = "WindowTitle";
            public static readonly ResourceLoader.Keys.Key CustomFormula = "CustomFormula";
            public static readonly ResourceLoader.Keys.Key CustomName = "CustomName";
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            /// <summary>
            /// A class named Actions appears under five panels, each time with different members.
            /// The name Actions alone does not identify a set of keys; the panel in the path does.
            /// </summary>
            public static class Actions
            {
                public static readonly ResourceLoader.Keys.Key ActivateFormula = "ActivateFormula";
                public static readonly ResourceLoader.Keys.Key ChangeFormulaType = "ChangeFormulaType";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }

        /// <summary>
        /// InfoPanel splits its keys into DeviceInfo, LocalInfo and LicenseInfo, and each of these
        /// opens with its own Title key.
        /// </summary>
        public static class InfoPanel
        {
            public static readonly ResourceLoader.Keys.Key WindowTitle = "WindowTitle";
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            /// <summary>
            /// DeviceInfo holds fifteen keys plus a Tooltips class with a single key.
            /// </summary>
            public static class DeviceInfo
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key NotConnected = "NotConnected";
                public static readonly ResourceLoader.Keys.Key NoCfgName = "NoCfgName";
                public static readonly ResourceLoader.Keys.Key PasswordRequiredTo = "PasswordRequiredTo";
                public static readonly ResourceLoader.Keys.Key ConfigurationName = "ConfigurationName";
                /// <summary>
                /// NumActiveChannels also appears as SettingsPanel.Configuration.NumActiveChannels.
                /// ModbusAddress also appears under MainWindow's Connection tooltips and in
                /// WizardPanel. Each occurrence is a separate field.
                /// </summary>
                public static readonly ResourceLoader.Keys.Key NumActiveChannels = "NumActiveChannels";
                public static readonly ResourceLoader.Keys.Key LastDownloadDate = "LastDownloadDate";
                public static readonly ResourceLoader.Keys.Key SoftwareVersion = "SoftwareVersion";
                public static readonly ResourceLoader.Keys.Key ModbusAddress = "ModbusAddress";
                public static readonly ResourceLoader.Keys.Key PortSettings = "PortSettings";
                public static readonly ResourceLoader.Keys.Key FirmwareVersion = "FirmwareVersion";
                public static readonly ResourceLoader.Keys.Key SerialNumber = "SerialNumber";
                public static readonly ResourceLoader.Keys.Key NumReceivedFrames = "NumReceivedFrames";
                public static readonly ResourceLoader.Keys.Key NumErrorFrames = "NumErrorFrames";
                public static readonly ResourceLoader.Keys.Key DiagnosticFlags = "DiagnosticFlags";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                /// <summary>
                /// A Tooltips class can hold a single key, as this one does, and it still declares
                /// its own AllKeys.
                /// </summary>
                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key ClearModbusStatistics = "ClearModbusStatistics";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// LocalInfo sits beside DeviceInfo, not inside it. InfoPanel.LocalInfo.Title and
            /// InfoPanel.DeviceInfo.Title are two fields that both hold "Title".
            /// </summary>
            public static class LocalInfo
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key ProgramVersion = "ProgramVersion";
                public static readonly ResourceLoader.Keys.Key FilePath = "FilePath";
                public static readonly ResourceLoader.Keys.Key FileNotSaved = "FileNotSaved";
                public static readonly ResourceLoader.Keys.Key FileVersion = "FileVersion";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// LicenseInfo holds three keys and has no nested classes.
            /// </summary>
            public static class LicenseInfo
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key Description = "Description";
                public static readonly ResourceLoader.Keys.Key ThirdPartyList = "ThirdPartyList";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }

        /// <summary>
        /// MainWindow nests four classes deep below Windows. For example,
        /// Windows.MainWindow.ActionsPanel.Tooltips.Connection.Port holds just "Port".
        /// </summary>
        public static class MainWindow
        {
            public static readonly ResourceLoader.Keys.Key WindowTitle = "WindowTitle";
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            /// <summary>
            /// The six keys here share names with classes nested in Tooltips. Inside Tooltips, the
            /// simple name Configuration binds to the nested class, not to this key.
            /// </summary>
            public static class ActionsPanel
            {
                public static readonly ResourceLoader.Keys.Key Configuration = "Configuration";
                public static readonly ResourceLoader.Keys.Key Connection = "Connection";
                public static readonly ResourceLoader.Keys.Key Device = "Device";
                public static readonly ResourceLoader.Keys.Key ModbusMap = "ModbusMap";
                public static readonly ResourceLoader.Keys.Key XmlDriver = "XmlDriver";
                public static readonly ResourceLoader.Keys.Key Info = "Info";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                /// <summary>
                /// Tooltips holds no keys of its own, only AllKeys and seven nested classes. One of
                /// them, Settings, has no same-named key in ActionsPanel.
                /// </summary>
                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                    public static class Configuration
                    {
                        public static readonly ResourceLoader.Keys.Key New = "New";
                        public static readonly ResourceLoader.Keys.Key Open = "Open";
                        public static readonly ResourceLoader.Keys.Key Save = "Save";
                        public static readonly ResourceLoader.Keys.Key SaveAs = "SaveAs";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }

                    /// <summary>
                    /// Connection holds nine keys. BaudRate, Parity and StopBits also appear in
                    /// SettingsPanel.Modbus, where the nearest counterpart to DataBits is named
                    /// DataLength. The two classes therefore do not share member names one for one.
                    /// </summary>
                    public static class Connection
                    {
                        public static readonly ResourceLoader.Keys.Key Connect = "Connect";
                        public static readonly ResourceLoader.Keys.Key Disconnect = "Disconnect";
                        public static readonly ResourceLoader.Keys.Key ExecuteDiscovery = "ExecuteDiscovery";
                        public static readonly ResourceLoader.Keys.Key Port = "Port";
                        public static readonly ResourceLoader.Keys.Key BaudRate = "BaudRate";
                        public static readonly ResourceLoader.Keys.Key Parity = "Parity";
                        public static readonly ResourceLoader.Keys.Key DataBits = "DataBits";
                        public static readonly ResourceLoader.Keys.Key StopBits = "StopBits";
                        public static readonly ResourceLoader.Keys.Key ModbusAddress = "ModbusAddress";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }

                    public static class Device
                    {
                        public static readonly ResourceLoader.Keys.Key DownloadCfg = "DownloadCfg";
                        public static readonly ResourceLoader.Keys.Key UploadCfg = "UploadCfg";
                        public static readonly ResourceLoader.Keys.Key UpdateFirmware = "UpdateFirmware";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }

                    /// <summary>
                    /// The ImportWizard literal here also appears in WizardPanel.WarningNotSaved,
                    /// as a separate field.
                    /// </summary>
                    public static class Settings
                    {
                        public static readonly ResourceLoader.Keys.Key EditSettings = "EditSettings";
                        public static readonly ResourceLoader.Keys.Key EditFormulas = "EditFormulas";
                        public static readonly ResourceLoader.Keys.Key ImportWizard = "ImportWizard";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }

                    /// <summary>
                    /// ModbusMap and XmlDriver hold a single key each, and Info below holds two.
                    /// </summary>
                    public static class ModbusMap
                    {
                        public static readonly ResourceLoader.Keys.Key ShowReport = "ShowReport";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }

                    public static class XmlDriver
                    {
                        public static readonly ResourceLoader.Keys.Key ShowDriver = "ShowDriver";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }

                    public static class Info
                    {
                        public static readonly ResourceLoader.Keys.Key ShowInfo = "ShowInfo";
                        public static readonly ResourceLoader.Keys.Key ShowHelp = "ShowHelp";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }
                }
            }

            /// <summary>
            /// A class named WarningNotSaved appears under MainWindow, SettingsPanel and
            /// WizardPanel. This one holds three keys, and the other two hold one each.
            /// </summary>
            public static class WarningNotSaved
            {
                public static readonly ResourceLoader.Keys.Key ExitApplication = "ExitApplication";
                public static readonly ResourceLoader.Keys.Key NewConfiguration = "NewConfiguration";
                public static readonly ResourceLoader.Keys.Key OpenConfiguration = "OpenConfiguration";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }

        /// <summary>
        /// ReportsPanel has only WindowTitle at its own level and groups everything else into
        /// nested classes.
        /// </summary>
        public static class ReportsPanel
        {
            public static readonly ResourceLoader.Keys.Key WindowTitle = "WindowTitle";
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            /// <summary>
            /// A class named TableTitle also appears inside ReportsPanel.LiveData with different
            /// keys: Coils and Registers here, BitOutputs and BitInputs there.
            /// </summary>
            public static class TableTitle
            {
                public static readonly ResourceLoader.Keys.Key Coils = "Coils";
                public static readonly ResourceLoader.Keys.Key Registers = "Registers";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Columns holds twelve keys. Address, DataMask and LiveData each have a Hex twin, and
            /// each twin is a separate key with its own literal, such as "AddressHex".
            /// </summary>
            public static class Columns
            {
                public static readonly ResourceLoader.Keys.Key RegisterType = "RegisterType";
                public static readonly ResourceLoader.Keys.Key ReadWriteType = "ReadWriteType";
                public static readonly ResourceLoader.Keys.Key ModbusReadFx = "ModbusReadFx";
                public static readonly ResourceLoader.Keys.Key ModbusWriteFx = "ModbusWriteFx";
                public static readonly ResourceLoader.Keys.Key Address = "Address";
                public static readonly ResourceLoader.Keys.Key DataMask = "DataMask";
                public static readonly ResourceLoader.Keys.Key AddressHex = "AddressHex";
                public static readonly ResourceLoader.Keys.Key DataMaskHex = "DataMaskHex";
                public static readonly ResourceLoader.Keys.Key NumWords = "NumWords";
                public static readonly ResourceLoader.Keys.Key Description = "Description";
                /// <summary>
                /// Inside Columns the name LiveData binds to this field. From elsewhere in
                /// ReportsPanel, the bare name LiveData binds to the ReportsPanel.LiveData class.
                /// </summary>
                public static readonly ResourceLoader.Keys.Key LiveData = "LiveData";
                public static readonly ResourceLoader.Keys.Key LiveDataHex = "LiveDataHex";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Explanations holds four keys and no nested classes.
            /// </summary>
            public static class Explanations
            {
                public static readonly ResourceLoader.Keys.Key DeviceAutoRemapsWriting = "DeviceAutoRemapsWriting";
                public static readonly ResourceLoader.Keys.Key CoilReadonlyDueToProtocol = "CoilReadonlyDueToProtocol";
                public static readonly ResourceLoader.Keys.Key RegisterAllReadonlyDueToProtocol = "RegisterAllReadonlyDueToProtocol";
                public static readonly ResourceLoader.Keys.Key RegisterPartiallyReadonlyDueToProtocol = "RegisterPartiallyReadonlyDueToProtocol";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// This Protocols class is separate from ChannelsPanel.Protocols. It holds no keys
            /// itself and nests one class per protocol name instead.
            /// </summary>
            public static class Protocols
            {
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                /// <summary>
                /// RawValue and ConvertedValue repeat in every protocol class below.
                /// Protocols.Analink.RawValue and Protocols.Bcd.RawValue both hold "RawValue".
                /// Analink is the one class without Multiplexer.
                /// </summary>
                public static class Analink
                {
                    public static readonly ResourceLoader.Keys.Key RawValue = "RawValue";
                    public static readonly ResourceLoader.Keys.Key ConvertedValue = "ConvertedValue";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                public static class Bcd
                {
                    public static readonly ResourceLoader.Keys.Key RawValue = "RawValue";
                    public static readonly ResourceLoader.Keys.Key ConvertedValue = "ConvertedValue";
                    public static readonly ResourceLoader.Keys.Key Multiplexer = "Multiplexer";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                public static class EightBit
                {
                    public static readonly ResourceLoader.Keys.Key RawValue = "RawValue";
                    public static readonly ResourceLoader.Keys.Key ConvertedValue = "ConvertedValue";
                    public static readonly ResourceLoader.Keys.Key Multiplexer = "Multiplexer";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                /// <summary>
                /// Em24 holds no keys of its own. Analog and Counter each carry the three shared
                /// keys plus one extra, ForceSync or ForceReset.
                /// </summary>
                public static class Em24
                {
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                    public static class Analog
                    {
                        public static readonly ResourceLoader.Keys.Key RawValue = "RawValue";
                        public static readonly ResourceLoader.Keys.Key ConvertedValue = "ConvertedValue";
                        public static readonly ResourceLoader.Keys.Key Multiplexer = "Multiplexer";
                        public static readonly ResourceLoader.Keys.Key ForceSync = "ForceSync";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }

                    public static class Counter
                    {
                        public static readonly ResourceLoader.Keys.Key RawValue = "RawValue";
                        public static readonly ResourceLoader.Keys.Key ConvertedValue = "ConvertedValue";
                        public static readonly ResourceLoader.Keys.Key Multiplexer = "Multiplexer";
                        public static readonly ResourceLoader.Keys.Key ForceReset = "ForceReset";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }
                }
            }

            /// <summary>
            /// RealTime and LiveData declare InputStatus and OutputStatus with identical literals
            /// as separate fields. The RealtimeWord and RealtimeBit classes under XmlDriverPanel
            /// are different names, because C# identifiers are case-sensitive.
            /// </summary>
            public static class RealTime
            {
                public static readonly ResourceLoader.Keys.Key InputStatus = "InputStatus";
                public static readonly ResourceLoader.Keys.Key OutputStatus = "OutputStatus";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Besides its two status keys, LiveData nests TableTitle, Values and UpdateTime.
            /// </summary>
            public static class LiveData
            {
                public static readonly ResourceLoader.Keys.Key InputStatus = "InputStatus";
                public static readonly ResourceLoader.Keys.Key OutputStatus = "OutputStatus";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class TableTitle
                {
                    public static readonly ResourceLoader.Keys.Key BitOutputs = "BitOutputs";
                    public static readonly ResourceLoader.Keys.Key BitInputs = "BitInputs";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                public static class Values
                {
                    public static readonly ResourceLoader.Keys.Key Title = "Title";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                /// <summary>
                /// Every and Seconds are separate keys. Seconds also appears in
                /// SettingsPanel.ClearOptions and SettingsPanel.Mux.Common.
                /// </summary>
                public static class UpdateTime
                {
                    public static readonly ResourceLoader.Keys.Key Every = "Every";
                    public static readonly ResourceLoader.Keys.Key Seconds = "Seconds";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// Only CommonPart has a matching nested class, Common. PdfPart and XlsxPart have no
            /// nested class of their own.
            /// </summary>
            public static class ExportSettings
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key CommonPart = "CommonPart";
                public static readonly ResourceLoader.Keys.Key PdfPart = "PdfPart";
                public static readonly ResourceLoader.Keys.Key XlsxPart = "XlsxPart";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Common
                {
                    /// <summary>
                    /// ExportSettings.Common.Title and ExportSettings.Title are two fields that
                    /// both hold "Title".
                    /// </summary>
                    public static readonly ResourceLoader.Keys.Key Title = "Title";
                    public static readonly ResourceLoader.Keys.Key Subject = "Subject";
                    public static readonly ResourceLoader.Keys.Key Author = "Author";
                    public static readonly ResourceLoader.Keys.Key PrintRegisterEntries = "PrintRegisterEntries";
                    public static readonly ResourceLoader.Keys.Key PrintCoilEntries = "PrintCoilEntries";
                    public static readonly ResourceLoader.Keys.Key OpenFileWhenCompleted = "OpenFileWhenCompleted";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// This Actions class holds three keys, distinct from the other Actions classes in the
            /// file.
            /// </summary>
            public static class Actions
            {
                public static readonly ResourceLoader.Keys.Key EnableDisableLiveData = "EnableDisableLiveData";
                public static readonly ResourceLoader.Keys.Key PrintPdfReport = "PrintPdfReport";
                public static readonly ResourceLoader.Keys.Key PrintXlsxReport = "PrintXlsxReport";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }

        /// <summary>
        /// SelectDeviceMessage, SetDipSwitchMessage and SetRotaryMessage appear in SettingsPanel,
        /// WizardPanel and XmlDriverPanel with the same literals, each as its own field.
        /// </summary>
        public static class SettingsPanel
        {
            public static readonly ResourceLoader.Keys.Key WindowTitle = "WindowTitle";
            public static readonly ResourceLoader.Keys.Key SelectDeviceMessage = "SelectDeviceMessage";
            public static readonly ResourceLoader.Keys.Key SetDipSwitchMessage = "SetDipSwitchMessage";
            public static readonly ResourceLoader.Keys.Key SetRotaryMessage = "SetRotaryMessage";
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            /// <summary>
            /// Save here is separate from MainWindow.ActionsPanel.Tooltips.Configuration.Save,
            /// though both hold "Save".
            /// </summary>
            public static class Actions
            {
                public static readonly ResourceLoader.Keys.Key Save = "Save";
                public static readonly ResourceLoader.Keys.Key Cancel = "Cancel";
                public static readonly ResourceLoader.Keys.Key Revert = "Revert";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Configuration holds four keys and a Tooltips class with one key,
            /// MinRequiredNumChannels.
            /// </summary>
            public static class Configuration
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key Name = "Name";
                public static readonly ResourceLoader.Keys.Key EnterNameHere = "EnterNameHere";
                public static readonly ResourceLoader.Keys.Key NumActiveChannels = "NumActiveChannels";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key MinRequiredNumChannels = "MinRequiredNumChannels";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// Modbus holds seven keys. Its DataLength matches no name in the Connection tooltips
            /// under MainWindow.
            /// </summary>
            public static class Modbus
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key Address = "Address";
                public static readonly ResourceLoader.Keys.Key BaudRate = "BaudRate";
                public static readonly ResourceLoader.Keys.Key DataLength = "DataLength";
                public static readonly ResourceLoader.Keys.Key Parity = "Parity";
                public static readonly ResourceLoader.Keys.Key StopBits = "StopBits";
                public static readonly ResourceLoader.Keys.Key AutoDetectPort = "AutoDetectPort";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Password holds nine keys and no nested classes.
            /// </summary>
            public static class Password
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key EnterValue = "EnterValue";
                public static readonly ResourceLoader.Keys.Key EnterPasswordHere = "EnterPasswordHere";
                public static readonly ResourceLoader.Keys.Key ConfirmPasswordHere = "ConfirmPasswordHere";
                public static readonly ResourceLoader.Keys.Key AskPasswordBefore = "AskPasswordBefore";
                public static readonly ResourceLoader.Keys.Key ReadCfgFromFile = "ReadCfgFromFile";
                public static readonly ResourceLoader.Keys.Key ReadCfgFromController = "ReadCfgFromController";
                public static readonly ResourceLoader.Keys.Key OverwriteCfgInController = "OverwriteCfgInController";
                public static readonly ResourceLoader.Keys.Key EnterPasswordToUnlock = "EnterPasswordToUnlock";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// ClearOptions holds four keys, including another "Seconds".
            /// </summary>
            public static class ClearOptions
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key ClearOutputsWhenBusFaulty = "ClearOutputsWhenBusFaulty";
                public static readonly ResourceLoader.Keys.Key ResetModbusAndOutputsAfterCfgPhase = "ResetModbusAndOutputsAfterCfgPhase";
                public static readonly ResourceLoader.Keys.Key Seconds = "Seconds";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Em24Settings holds five keys. A field may be named None because None is not a C#
            /// keyword.
            /// </summary>
            public static class Em24Settings
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key UseChannel = "UseChannel";
                public static readonly ResourceLoader.Keys.Key None = "None";
                public static readonly ResourceLoader.Keys.Key AsDmdSync = "AsDmdSync";
                public static readonly ResourceLoader.Keys.Key AsCounterReset = "AsCounterReset";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Mux holds no keys of its own and nests Common, Entry and Standard. This Common class
            /// is unrelated to ExportSettings.Common by path.
            /// </summary>
            public static class Mux
            {
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Common
                {
                    public static readonly ResourceLoader.Keys.Key CycleValues = "CycleValues";
                    public static readonly ResourceLoader.Keys.Key Delay = "Delay";
                    public static readonly ResourceLoader.Keys.Key Seconds = "Seconds";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                    /// <summary>
                    /// Windows.SettingsPanel.Mux.Common.Tooltips.OneFrame holds just "OneFrame",
                    /// four classes below Windows.
                    /// </summary>
                    public static class Tooltips
                    {
                        public static readonly ResourceLoader.Keys.Key OneFrame = "OneFrame";
                        public static readonly ResourceLoader.Keys.Key ValueSeconds = "ValueSeconds";
                        public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                    }
                }

                /// <summary>
                /// Entry holds three keys and has no Tooltips class.
                /// </summary>
                public static class Entry
                {
                    public static readonly ResourceLoader.Keys.Key RangeFrom = "RangeFrom";
                    public static readonly ResourceLoader.Keys.Key RangeTo = "RangeTo";
                    public static readonly ResourceLoader.Keys.Key SpotValue = "SpotValue";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                public static class Standard
                {
                    public static readonly ResourceLoader.Keys.Key Title = "Title";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            public static class WarningNotSaved
            {
                public static readonly ResourceLoader.Keys.Key ChangeSettings = "ChangeSettings";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }

        /// <summary>
        /// WizardPanel holds eight keys at its own level, more than any other panel's top level,
        /// and nests Actions and WarningNotSaved.
        /// </summary>
        public static class WizardPanel
        {
            public static readonly ResourceLoader.Keys.Key WindowTitle = "WindowTitle";
            public static readonly ResourceLoader.Keys.Key SelectDeviceMessage = "SelectDeviceMessage";
            public static readonly ResourceLoader.Keys.Key SetDipSwitchMessage = "SetDipSwitchMessage";
            public static readonly ResourceLoader.Keys.Key SetRotaryMessage = "SetRotaryMessage";
            public static readonly ResourceLoader.Keys.Key ModbusAddress = "ModbusAddress";
            public static readonly ResourceLoader.Keys.Key NumChannels = "NumChannels";
            public static readonly ResourceLoader.Keys.Key MantainOutputs = "MantainOutputs";
            public static readonly ResourceLoader.Keys.Key ClearOutputs = "ClearOutputs";
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            /// <summary>
            /// Abort, Done and Restart are this panel's action keys and share no names with the
            /// other Actions classes.
            /// </summary>
            public static class Actions
            {
                public static readonly ResourceLoader.Keys.Key Abort = "Abort";
                public static readonly ResourceLoader.Keys.Key Done = "Done";
                public static readonly ResourceLoader.Keys.Key Restart = "Restart";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            public static class WarningNotSaved
            {
                public static readonly ResourceLoader.Keys.Key ImportWizard = "ImportWizard";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }

        /// <summary>
        /// XmlDriverPanel repeats the three message keys from SettingsPanel and WizardPanel and
        /// nests seven classes.
        /// </summary>
        public static class XmlDriverPanel
        {
            public static readonly ResourceLoader.Keys.Key WindowTitle = "WindowTitle";
            public static readonly ResourceLoader.Keys.Key SelectDeviceMessage = "SelectDeviceMessage";
            public static readonly ResourceLoader.Keys.Key SetDipSwitchMessage = "SetDipSwitchMessage";
            public static readonly ResourceLoader.Keys.Key SetRotaryMessage = "SetRotaryMessage";
            public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

            public static class Actions
            {
                public static readonly ResourceLoader.Keys.Key ExportDriver = "ExportDriver";
                /// <summary>
                /// RebuildDriver is the one field in the file built with StringKey. Its constructor
                /// takes the key name plus a second string, here an English sentence. Its declared
                /// type is StringKey, not Key, so callers see a different type here than for
                /// ExportDriver beside it.
                /// </summary>
                public static readonly ResourceLoader.Keys.StringKey RebuildDriver = new ResourceLoader.Keys.StringKey("RebuildDriver", "WARNING! Completely rebuild XML driver");
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }

            /// <summary>
            /// Properties holds Name, Guid and Version under a Title, and its Tooltips class
            /// repeats those three names.
            /// </summary>
            public static class Properties
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key Name = "Name";
                /// <summary>
                /// Inside Properties and its Tooltips class, the simple name Guid binds to this Key
                /// field. Code there that needs the framework type must write System.Guid.
                /// </summary>
                public static readonly ResourceLoader.Keys.Key Guid = "Guid";
                public static readonly ResourceLoader.Keys.Key Version = "Version";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key Name = "Name";
                    public static readonly ResourceLoader.Keys.Key Guid = "Guid";
                    public static readonly ResourceLoader.Keys.Key Version = "Version";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// Em24Variables holds Title and FilterString, a Columns class of ten keys and a
            /// Tooltips class of two.
            /// </summary>
            public static class Em24Variables
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key FilterString = "FilterString";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Columns
                {
                    /// <summary>
                    /// Published, Channels and PublishMode also appear in AnalogVariables.Columns
                    /// with the same literals, as separate fields.
                    /// </summary>
                    public static readonly ResourceLoader.Keys.Key Published = "Published";
                    public static readonly ResourceLoader.Keys.Key Em24Name = "Em24Name";
                    public static readonly ResourceLoader.Keys.Key Channels = "Channels";
                    public static readonly ResourceLoader.Keys.Key VarType = "VarType";
                    public static readonly ResourceLoader.Keys.Key Address = "Address";
                    public static readonly ResourceLoader.Keys.Key PublishMode = "PublishMode";
                    public static readonly ResourceLoader.Keys.Key MeasureType = "MeasureType";
                    public static readonly ResourceLoader.Keys.Key MeasureSubType = "MeasureSubType";
                    public static readonly ResourceLoader.Keys.Key VarLabel = "VarLabel";
                    public static readonly ResourceLoader.Keys.Key MeasureRange = "MeasureRange";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key SelectOrEditEm24Name = "SelectOrEditEm24Name";
                    /// <summary>
                    /// SelectDuplineVarChannels appears under both Em24Variables.Tooltips and
                    /// AnalogVariables.Tooltips.
                    /// </summary>
                    public static readonly ResourceLoader.Keys.Key SelectDuplineVarChannels = "SelectDuplineVarChannels";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// AnalogVariables has the same layout as Em24Variables: Title and FilterString, then
            /// Columns with seven keys and Tooltips with three.
            /// </summary>
            public static class AnalogVariables
            {
                public static readonly ResourceLoader.Keys.Key Title = "Title";
                public static readonly ResourceLoader.Keys.Key FilterString = "FilterString";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Columns
                {
                    public static readonly ResourceLoader.Keys.Key Published = "Published";
                    public static readonly ResourceLoader.Keys.Key VarName = "VarName";
                    public static readonly ResourceLoader.Keys.Key Channels = "Channels";
                    public static readonly ResourceLoader.Keys.Key ChannelsType = "ChannelsType";
                    public static readonly ResourceLoader.Keys.Key MuxValue = "MuxValue";
                    public static readonly ResourceLoader.Keys.Key PublishMode = "PublishMode";
                    public static readonly ResourceLoader.Keys.Key MeasureUnit = "MeasureUnit";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }

                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key SelectOrEditVarName = "SelectOrEditVarName";
                    public static readonly ResourceLoader.Keys.Key SelectDuplineVarChannels = "SelectDuplineVarChannels";
                    public static readonly ResourceLoader.Keys.Key SelectOrEditMeasureUnit = "SelectOrEditMeasureUnit";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// RealtimeWord and RealtimeBit both hold InputsTitle and OutputsTitle. Only
            /// RealtimeWord adds PublishAs, which has a same-named twin in its Tooltips class.
            /// </summary>
            public static class RealtimeWord
            {
                public static readonly ResourceLoader.Keys.Key InputsTitle = "InputsTitle";
                public static readonly ResourceLoader.Keys.Key OutputsTitle = "OutputsTitle";
                public static readonly ResourceLoader.Keys.Key PublishAs = "PublishAs";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);

                public static class Tooltips
                {
                    public static readonly ResourceLoader.Keys.Key PublishAs = "PublishAs";
                    public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
                }
            }

            /// <summary>
            /// RealtimeBit holds two keys and no Tooltips class.
            /// </summary>
            public static class RealtimeBit
            {
                public static readonly ResourceLoader.Keys.Key InputsTitle = "InputsTitle";
                public static readonly ResourceLoader.Keys.Key OutputsTitle = "OutputsTitle";
                public static readonly ResourceLoader.Keys.AllKey AllKeys = new ResourceLoader.Keys.AllKey(false);
            }
        }
    }
}
