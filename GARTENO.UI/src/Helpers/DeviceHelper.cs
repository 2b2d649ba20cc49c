/*
 * Tracks the device's connection status for binding by listening for connection-changed messages.
 * The lazily created singleton subscribes to the message service when Instance is first read. Each
 * matching message then updates ConnectionStatus, which raises a property change only when the
 * value actually differs.
 */
using System;
using GARTENO.Model.GartenoDevice;
using GARTENO.Model.Messages.Device;
using GARTENO.Model.Utils;
using GARTENO.UI.Interfaces.Helpers;

using IXRITOR.Messages;


namespace GARTENO.UI.Helpers
{
    /// <inheritdoc cref="IDeviceHelper" />
    internal class DeviceHelper : BindableBase, IDeviceHelper
    {
        #region Singleton

        /// <summary>
        /// An instance of <see cref="DeviceHelper" />.
        /// </summary>
        private static IDeviceHelper _deviceHelper;

        /// <summary>
        /// Should only be used for unit tests.
        /// </summary>
        internal static void SetTestingInstance(IDeviceHelper newInstance)
        {
            // Setting an instance here bypasses the subscription in the Instance getter, so a test
            // instance receives no connection messages unless it subscribes itself.
            _deviceHelper = newInstance;
        }

        /// <summary>
        /// Get the instance of <see cref="IDeviceHelper" />.
        /// </summary>
        public static IDeviceHelper Instance
        {
            get
            {
                if (_deviceHelper == null)
                {
                    var deviceInstance = new DeviceHelper();
                    // The subscription is made before the instance is stored, so later reads of
                    // Instance find the field set and never subscribe again.
                    deviceInstance.SubscribeMessages();
                    _deviceHelper = deviceInstance;
                }
                return _deviceHelper;
            }
        }

        /// <summary>
        /// Protected Ctor
        /// </summary>
        protected DeviceHelper()
        {
        }

        #endregion

        #region Properties

        private GartenoConnectionStatus _connectionStatus;

        /// <summary>
        /// The connection status of the GARTENO device.
        /// </summary>
        public GartenoConnectionStatus ConnectionStatus
        {
            get => _connectionStatus;
            private set
            {
                // Equal values return early, so bindings are not notified when repeated messages
                // carry the same status.
                if (_connectionStatus == value)
                {
                    return;
                }

                _connectionStatus = value;
                OnPropertyChanged(nameof(ConnectionStatus));
            }
        }

        #endregion

        #region Events

        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(
                OnDeviceConnectionChangedMsg,
                "GARTENO.UI.Messages.Device.ConnectionStatusChanged",
                BaseMessageFilter.FilterRules.Match,
                MessagePriority.High);
        }

        private void OnDeviceConnectionChangedMsg(IMessageArgs msgArgs)
        {
            // Null arguments and payloads that are not a DeviceConnectionChangedMessage are
            // ignored and leave the status unchanged.
            if (msgArgs?.Message is DeviceConnectionChangedMessage payload)
            {
                ConnectionStatus = payload.ConnectionStatus;
            }
        }

        #endregion
    }
}
