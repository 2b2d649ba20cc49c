/*
 * String keys shared by the model and the UI: formula names, lock asset types, reasons and types,
 * message names, mux cycle entry kinds, options and protocols. Each group builds its keys by
 * appending a suffix to its own BaseString, so every key reads as a dotted path. All are const, so
 * the compiler copies the text into each place that uses it, and code in other assemblies keeps
 * the old text until it is rebuilt. Inside a nested class, a bare BaseString means the closest one
 * declared there or in an enclosing class.
 */
namespace GARTENO.Model
{
    public static class SystemNames
    {
        public static class Formulas {
            public const string BaseString       = "GARTENO.Model.Formulas.";
            public const string Generic          = BaseString + "Generic";
        }
        
        /// <summary>
        /// Reasons and Types both define CustomGroup and Group, but under different prefixes, so
        /// Reasons.Group is "GARTENO.Model.Lock.Reasons.Group" and Types.Group is
        /// "GARTENO.Model.Lock.Types.Group".
        /// </summary>
        public static class Lock {
            public static class AssetTypes {
                public const string BaseString       = "GARTENO.Model.Lock.AssetTypes.";
                public const string Protocol         = BaseString + "Protocol";
                public const string Option           = BaseString + "Option";
                public const string Group            = BaseString + "Group";
                public const string Formula          = BaseString + "Formula";
            }

            public static class Reasons {
                public const string BaseString       = "GARTENO.Model.Lock.Reasons.";
                /// <summary>
                /// This text is also written out literally as the default lockReason of
                /// IChannelState.ProtocolIsLocked, and Group below is written out as the default
                /// groupReason of IChannelManager.AddGroup. Those defaults are literals, so they do
                /// not follow edits made here.
                /// </summary>
                public const string AnyReason        = BaseString + "AnyReason";
                public const string CounterMux       = BaseString + "CounterMux";
                public const string CustomGroup      = BaseString + "CustomGroup";
                public const string Group            = BaseString + "Group";
                public const string Mux              = BaseString + "Mux";
                public const string Sync             = BaseString + "Sync";
            }

            public static class Types {
                public const string BaseString       = "GARTENO.Model.Lock.Types.";
                public const string CustomGroup      = BaseString + "CustomGroup";
                public const string Group            = BaseString + "Group";
                public const string Option           = BaseString + "Option";
                public const string ProtocolCounterMux     = BaseString + "ProtocolCounterMux";
                public const string ProtocolMux      = BaseString + "ProtocolMux";
                public const string ProtocolSync     = BaseString + "ProtocolSync";
            }
        }

        /// <summary>
        /// Model keys sit under "GARTENO.Model.Messages." and UserInterface keys under
        /// "GARTENO.UI.Messages.", so groups with the same name in both, such as Configuration,
        /// Reports and LiveData, never produce equal keys.
        /// </summary>
        public static class Messages
        {
            public static class Model {
                public static class Dupline {
                    public const string BaseString           = "GARTENO.Model.Messages.Dupline.";
                    public const string SetNumChannels       = BaseString + "SetNumChannels";
                    public const string NewChannelStatus     = BaseString + "NewChannelStatus";
                    public const string NewGroupStatus       = BaseString + "NewGroupStatus";
                    public const string ToggleAsset          = BaseString + "ToggleAsset";
                    public const string RemoveAsset          = BaseString + "RemoveAsset";
                    public const string ToggleOrReplaceFormula = BaseString + "ToggleOrReplaceFormula";
                }

                public static class Configuration {
                    public const string BaseString           = "GARTENO.Model.Messages.Configuration.";
                    /// <summary>
                    /// Unlike its siblings, this key is internal, so code outside this assembly
                    /// cannot name it. Its text also differs from
                    /// UserInterface.Configuration.UploadCompleted because of the prefix.
                    /// </summary>
                    internal const string UploadCompleted    = BaseString + "UploadCompleted";
                }

                public static class Modbus {
                    public const string BaseString           = "GARTENO.Model.Messages.Modbus.";
                    public const string SetModbusAddress     = BaseString + "SetModbusAddress";

                    public const string ReadData             = BaseString + "ReadData";
                    public const string WriteData            = BaseString + "WriteData";
                    public const string ReadCompleted        = BaseString + "ReadCompleted";
                    public const string WriteCompleted       = BaseString + "WriteCompleted";
                }

                public static class LiveData
                {
                    public const string BaseString = "GARTENO.Model.Messages.LiveData.";

                    public static class RealtimeBits
                    {
                        /// <summary>
                        /// This prefix is written out in full rather than built from
                        /// LiveData.BaseString, even though it equals LiveData.BaseString plus
                        /// "RealtimeBits.". The two stay aligned only if both are edited together.
                        /// </summary>
                        public const string BaseString           = "GARTENO.Model.Messages.LiveData.RealtimeBits.";
                        public const string InputsUpdated        = BaseString + "InputsUpdated";
                        public const string OutputsUpdated       = BaseString + "OutputsUpdated";
                        public const string ForceOutputValues    = BaseString + "ForceOutputValues";
                    }
                }

                public static class Info {
                    public const string BaseString           = "GARTENO.Model.Messages.Info.";
                    public const string GetDeviceInfo        = BaseString + "GetDeviceInfo";
                    public const string DeviceInfo           = BaseString + "DeviceInfo";
                    public const string ResetStatistics      = BaseString + "ResetStatistics";
                    public const string ConfigInfo           = BaseString + "ConfigInfo";
                }

                public static class Version {
                    public const string BaseString                 = "GARTENO.Model.Messages.Version.";
                    public const string UpdateProgramVersion       = BaseString + "UpdateProgramVersion";
                    public const string ProgramVersionUpdated      = BaseString + "ProgramVersionUpdated";
                }

                public static class Reports {
                    public const string BaseString                 = "GARTENO.Model.Messages.Reports.";
                    public const string CreateReport               = BaseString + "CreateReport";
                    public const string ReportCreated              = BaseString + "ReportCreated";
                }

                public static class Password {
                    public const string BaseString           = "GARTENO.Model.Messages.Password.";
                    public const string New                  = BaseString + "New";
                    public const string RequestUserPassword  = BaseString + "RequestUserPassword";
                }

                public static class Settings {
                    /// <summary>
                    /// The prefix says UserSettings while the class is named Settings, so
                    /// GetCurrent resolves to "GARTENO.Model.Messages.UserSettings.GetCurrent".
                    /// </summary>
                    public const string BaseString           = "GARTENO.Model.Messages.UserSettings.";
                    public const string GetCurrent           = BaseString + "GetCurrent";
                    public const string UpdateCurrent        = BaseString + "UpdateCurrent";
                    public const string Current              = BaseString + "Current";
                    public const string SetMantainClear      = BaseString + "SetMantainClear";
                }

                /// <summary>
                /// XmlDriver, Formula and Settings share the suffixes GetCurrent, UpdateCurrent and
                /// Current, and only their prefixes keep those keys apart.
                /// </summary>
                public static class XmlDriver {
                    public const string BaseString           = "GARTENO.Model.Messages.XmlDriver.";
                    public const string GetCurrent           = BaseString + "GetCurrent";
                    public const string UpdateCurrent        = BaseString + "UpdateCurrent";
                    public const string Current              = BaseString + "Current";
                    public const string Revert               = BaseString + "Revert";
                    public const string Rebuild              = BaseString + "Rebuild";
                    public const string Export               = BaseString + "Export";
                }

                public static class Formula {
                    public const string BaseString           = "GARTENO.Model.Messages.Formula.";
                    public const string GetCurrent           = BaseString + "GetCurrent";
                    public const string UpdateCurrent        = BaseString + "UpdateCurrent";
                    public const string Current              = BaseString + "Current";

                    public const string CustomUtilization = BaseString + "CustomUtilization";
                }

                public static class UserFeedback
                {
                    public const string BaseString = "GARTENO.Model.Messages.UserFeedback.";
                    public const string New = BaseString + "New";
                    public const string Destroy = BaseString + "Destroy";
                }

                /// <summary>
                /// This BaseString is declared after the nested groups, and each group declares its
                /// own, so only the four keys below use it; AssetModified, for example, resolves to
                /// "GARTENO.Model.Messages.AssetModified".
                /// </summary>
                public const string BaseString               = "GARTENO.Model.Messages.";
                public const string AssetCanBeApplied        = BaseString + "AssetCanBeApplied";
                public const string AssetModified            = BaseString + "AssetModified";
                public const string ModifyAsset              = BaseString + "ModifyAsset";
                public const string SelectionChanged         = BaseString + "SelectionChanged";
            }
            public static class UserInterface {
                public static class Configuration {
                    /// <summary>
                    /// UI keys use the GARTENO.UI prefix, so they never clash with model keys.
                    /// </summary>
                    public const string BaseString = "GARTENO.UI.Messages.Configuration.";
                    public const string Changed          = BaseString + "Changed";
                    public const string Download         = BaseString + "Download";
                    public const string DownloadCompleted = BaseString + "DownloadCompleted";
                    public const string New              = BaseString + "New";
                    public const string Open             = BaseString + "Open";
                    public const string Opened           = BaseString + "Opened";
                    public const string Save             = BaseString + "Save";
                    public const string Saved            = BaseString + "Saved";
                    public const string Upload           = BaseString + "Upload";
                    public const string UploadCompleted  = BaseString + "UploadCompleted";
                    public const string WarningIfNotSaved = BaseString + "WarningIfNotSaved";
                }

                public static class Device {
                    public const string BaseString = "GARTENO.UI.Messages.Device.";
                    public const string Connect                = BaseString + "Connect";
                    public const string Disconnect             = BaseString + "Disconnect";
                    public const string Discovery              = BaseString + "Discovery";
                    public const string DiscoveryCompleted     = BaseString + "DiscoveryCompleted";
                    public const string UpdateFirmware         = BaseString + "UpdateFirmware";
                    public const string UpdateFirmwareCompleted = BaseString + "UpdateFirmwareCompleted";
                    public const string ConnectionStatusChanged= BaseString + "ConnectionStatusChanged";
                }

                /// <summary>
                /// These UI keys resolve under the UI prefix, so Toggle is
                /// "GARTENO.UI.Messages.LiveData.Toggle", apart from every Model LiveData key.
                /// </summary>
                public static class LiveData {
                    public const string BaseString = "GARTENO.UI.Messages.LiveData.";
                    public const string Toggle             = BaseString + "Toggle";
                    public const string Disabled           = BaseString + "Disabled";
                    public const string Enabled            = BaseString + "Enabled";
                }

                public static class MainWindow {
                    public const string BaseString = "GARTENO.UI.Messages.MainWindow.";
                    public const string ActivatePanel      = BaseString + "ActivatePanel";
                    public const string ExitApplication    = BaseString + "ExitApplication";
                }

                public static class Reports {
                    public const string BaseString = "GARTENO.UI.Messages.Reports.";
                    public const string Print          = BaseString + "Print";
                    public const string PrintCompleted = BaseString + "PrintCompleted";
                }

                public static class Wizard {
                    public const string BaseString = "GARTENO.UI.Messages.Wizard.";
                    public const string ResetWizard        = BaseString + "ResetWizard";
                }

                /// <summary>
                /// As in Model, this BaseString is used only by the key on the next line, which
                /// resolves to "GARTENO.UI.Messages.ActiveTableChanged".
                /// </summary>
                public const string BaseString               = "GARTENO.UI.Messages.";
                public const string ActiveTableChanged       = BaseString + "ActiveTableChanged";
            }
        }

        public static class MuxCycleEntry
        {
            /// <summary>
            /// Keys for the two mux cycle entry kinds, so Em24 resolves to
            /// "GARTENO.Model.MuxCycleEntry.Em24".
            /// </summary>
            public const string BaseString = "GARTENO.Model.MuxCycleEntry.";
            public const string Default = BaseString + "Default";
            public const string Em24 = BaseString + "Em24";
        }

        public static class Options
        {
            /// <summary>
            /// Option keys resolve like "GARTENO.Model.Options.SplitIO".
            /// </summary>
            public const string BaseString = "GARTENO.Model.Options.";
            public const string SplitIO = BaseString + "SplitIO";
            public const string DoubleScan = BaseString + "DoubleScan";
            public const string SetOutput = BaseString + "SetOutput";
        }

        /// <summary>
        /// Analink, Bcd, EightBit and Em24 declare no BaseString of their own, so their keys use
        /// Protocols.BaseString; Analink.Standard resolves to
        /// "GARTENO.Model.Protocols.Analink.Standard".
        /// </summary>
        public static class Protocols {
            public const string BaseString = "GARTENO.Model.Protocols.";
            public const string None = BaseString + "None";

            public static class Analink {
                public const string Standard = BaseString + "Analink.Standard";
                public const string NoPresence = BaseString + "Analink.NoPresence";
            }

            public static class Bcd {
                public const string Standard = BaseString + "Bcd.Standard";
                public const string WithMux = BaseString + "Bcd.WithMux";
            }

            public static class EightBit {
                /// <summary>
                /// The text says EightBits, plural, while the class is EightBit, so this key is
                /// "GARTENO.Model.Protocols.EightBits.Standard".
                /// </summary>
                public const string Standard = BaseString + "EightBits.Standard";
                public const string WithMux = BaseString + "EightBits.WithMux";
            }
            
            public static class Em24 {
                public const string Alarm   = BaseString + "Em24.Alarm";
                public const string Analog  = BaseString + "Em24.Analog";
                public const string Counter = BaseString + "Em24.Counter";
            }
        }

        public static class SystemProtocols
        {
            /// <summary>
            /// System protocols have their own prefix, so Mux here is
            /// "GARTENO.Model.SystemProtocols.Mux" and never equals a Protocols key or
            /// Lock.Reasons.Mux.
            /// </summary>
            public const string BaseString = "GARTENO.Model.SystemProtocols.";
            public const string Alarm = BaseString + "Alarm";
            public const string CounterMux = BaseString + "CounterMux";
            public const string Mux = BaseString + "Mux";
            public const string Sync = BaseString + "Sync";
        }
    }
}
