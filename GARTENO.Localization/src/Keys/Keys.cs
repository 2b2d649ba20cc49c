/*
 * Builds a tree of nested static classes whose readonly Key fields name localization entries by
 * group, from Application user messages to dialog texts. Each Key is set from a string literal,
 * which relies on an implicit conversion from string that the Key type supplies. Every class also
 * carries an AllKeys field built with new AllKey(false). The same literal can appear in several
 * classes, so in source it is the enclosing class path, not the string, that tells such keys
 * apart.
 */
using ResourceLoader.Keys;



///-----------------  ************** START OF AUTO GENERATED CODE  *************  -----------------///

namespace GARTENO.Localization.Keys
{
    public static class Application
    {
        /// <summary>
        /// The outer class has no Key fields of its own. Its static initializer runs separately
        /// from those of its nested classes, so reading this field does not set the nested classes'
        /// keys.
        /// </summary>
        public static readonly AllKey AllKeys = new AllKey(false);

        public static class CommonDefinitions
        {
            /// <summary>
            /// As with every key here, the literal equals the field name, so renaming only the
            /// field or only the string makes the two differ.
            /// </summary>
            public static readonly Key Group = "Group";

            /// <summary>
            /// This field is declared after the keys, and static initializers run in textual order,
            /// so Group already holds its value when the AllKey constructor runs.
            /// </summary>
            public static readonly AllKey AllKeys = new AllKey(false);
        }

        public static class UserMessages
        {
            public static readonly Key Ok = "Ok";

            public static readonly Key Cancel = "Cancel";

            public static readonly Key MissingTranslation = "MissingTranslation";

            public static readonly Key FileNotFound = "FileNotFound";

            public static readonly AllKey AllKeys = new AllKey(false);

            /// <summary>
            /// Inside UserMessages and its nested classes, a bare Type refers to this class.
            /// </summary>
            public static class Type
            {
                public static readonly Key Error = "Error";

                public static readonly Key Info = "Info";

                public static readonly Key Warning = "Warning";

                public static readonly AllKey AllKeys = new AllKey(false);
            }

            public static class Device
            {
                /// <summary>
                /// Device keys are grouped by operation: connect, disconnect, firmware update,
                /// config download, config upload and discovery. Most operations have starting,
                /// in-progress and completed entries, and FeedbackProgressPart comes last.
                /// </summary>
                public static readonly Key ConnectedToDevice = "ConnectedToDevice";

                public static readonly Key ConnectingToDevice = "ConnectingToDevice";

                public static readonly Key DisconnectedFromDevice = "DisconnectedFromDevice";

                public static readonly Key DisconnectingFromDevice = "DisconnectingFromDevice";

                public static readonly Key StartingFirmwareUpdate = "StartingFirmwareUpdate";

                public static readonly Key FirmwareUpdateInProgress = "FirmwareUpdateInProgress";

                public static readonly Key FirmwareUpdateCompleted = "FirmwareUpdateCompleted";

                public static readonly Key StartingConfigDownload = "StartingConfigDownload";

                public static readonly Key ConfigDownloadInProgress = "ConfigDownloadInProgress";

                public static readonly Key ConfigDownloadCompleted = "ConfigDownloadCompleted";

                public static readonly Key StartingConfigUpload = "StartingConfigUpload";

                public static readonly Key ConfigUploadInProgress = "ConfigUploadInProgress";

                public static readonly Key ConfigUploadCompleted = "ConfigUploadCompleted";

                public static readonly Key StartingDiscovery = "StartingDiscovery";

                public static readonly Key DiscoveryNotFoundOn = "DiscoveryNotFoundOn";

                public static readonly Key DiscoveryFoundOn = "DiscoveryFoundOn";

                public static readonly Key DiscoveryTryingPort = "DiscoveryTryingPort";

                public static readonly Key FeedbackProgressPart = "FeedbackProgressPart";

                public static readonly AllKey AllKeys = new AllKey(false);

                /// <summary>
                /// Within Device, a bare Error means this class, not UserMessages.Type.Error.
                /// </summary>
                public static class Error
                {
                    public static readonly Key NoAvailableComPorts = "NoAvailableComPorts";

                    public static readonly Key NoAvailableDevices = "NoAvailableDevices";

                    /// <summary>
                    /// The string matches the outer Device.ConnectingToDevice. Inside Error, a bare
                    /// ConnectingToDevice resolves to this field, so the outer one needs its class
                    /// name.
                    /// </summary>
                    public static readonly Key ConnectingToDevice = "ConnectingToDevice";

                    public static readonly Key DisconnectingFromDevice = "DisconnectingFromDevice";

                    public static readonly Key DuringFirmwareUpdate = "DuringFirmwareUpdate";

                    public static readonly Key DuringConfigDownload = "DuringConfigDownload";

                    public static readonly Key DuringConfigUpload = "DuringConfigUpload";

                    public static readonly Key DuringDeviceDiscovery = "DuringDeviceDiscovery";

                    public static readonly Key DuringDiscoveryOn = "DuringDiscoveryOn";

                    public static readonly AllKey AllKeys = new AllKey(false);
                }
            }

            public static class Channels
            {
                public static readonly Key PleaseSelectOneChannel = "PleaseSelectOneChannel";

                public static readonly AllKey AllKeys = new AllKey(false);
            }
        }
    }

    public static class Dialogs
    {
        public static readonly AllKey AllKeys = new AllKey(false);

        /// <summary>
        /// OpenSave has no keys of its own; FileMask below holds them.
        /// </summary>
        public static class OpenSave
        {
            public static readonly AllKey AllKeys = new AllKey(false);

            public static class FileMask
            {
                public static readonly Key AllFileTypes = "AllFileTypes";

                public static readonly Key SpecificFileType = "SpecificFileType";

                public static readonly AllKey AllKeys = new AllKey(false);
            }
        }

        public static class WarningNotSaved
        {
            /// <summary>
            /// WindowTitle, UserMessage and CancelAction recur with the same strings in
            /// DriverFileNewUpdatePopup, and WindowTitle also recurs in EnterPassword.
            /// </summary>
            public static readonly Key WindowTitle = "WindowTitle";

            public static readonly Key UserMessage = "UserMessage";

            public static readonly Key CancelAction = "CancelAction";

            public static readonly Key Save = "Save";

            public static readonly Key DontSave = "DontSave";

            public static readonly AllKey AllKeys = new AllKey(false);
        }

        public static class EnterPassword
        {
            public static readonly Key WindowTitle = "WindowTitle";

            public static readonly AllKey AllKeys = new AllKey(false);

            public static class Reasons
            {
                public static readonly Key ActionRequiresPassword = "ActionRequiresPassword";

                public static readonly Key WrongPassordEntered = "WrongPassordEntered";

                public static readonly AllKey AllKeys = new AllKey(false);
            }
        }

        public static class DriverFileNewUpdatePopup
        {
            public static readonly Key WindowTitle = "WindowTitle";

            public static readonly Key UserMessage = "UserMessage";

            public static readonly Key CancelAction = "CancelAction";

            public static readonly Key New = "New";

            public static readonly Key Update = "Update";

            /// <summary>
            /// As elsewhere, AllKeys follows the keys of its class, so New and Update are already
            /// set when AllKey(false) runs.
            /// </summary>
            public static readonly AllKey AllKeys = new AllKey(false);
        }
    }

}

///-----------------     **********  END OF AUTO GENERATED CODE  *********   -----------------///
