/*
 * Connects the application's message bus to one physical device object. Subscribed request
 * messages start asynchronous device operations. Each operation is described by a
 * GartenoOperationData holding optional Start, Progress, Data, Stop and Error callbacks. It is
 * stored in _currentOperations under the id that the physical device call returns.
 * OnDeviceFeedbackMsg later matches each feedback message's ReferenceId to that entry, runs the
 * callback for its state, and drops the entry on Stop or Error. Callbacks share state through
 * captured locals that DataAction fills and StopAction reads, and ConnectionStatus decides which
 * operations may start.
 */
using IXRITOR.Messages;
using GARTENO.Device;
using GARTENO.Device.Messages;
using GARTENO.Device.Messages.AutoScan;
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Params;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.GartenoDevice.FeedbackMessages;
using GARTENO.Model.Interfaces.GartenoDevice;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Serialization;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.Device;
using GARTENO.Model.Messages.Info;
using GARTENO.Model.Messages.LiveData;
using GARTENO.Model.Messages.Modbus;
using GARTENO.Model.Messages.UserFeedback;
using GARTENO.Model.Modbus;
using GARTENO.Model.Modbus.ConfigurationMap;
using GARTENO.Model.Rs485;
using ResourceLoader.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using GARTENO.Model.Serialization.Wrappers;

namespace GARTENO.Model.GartenoDevice
{
    /// <summary>
    /// Represents the physical GARTENO device
    /// </summary>
    class GartenoDevice : IGartenoDevice
    {
        #region Singleton

        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance or a call to
        /// SetTestingInstance.
        /// </summary>
        private static IGartenoDevice _device;

        /// <summary>
        /// Accepts a new GartenoDevice instance to be used instead of the real one since there can only be one.
        /// </summary>
        /// <param name="newInstance">Thew new GartenoDevice instance to be used.</param>
        /// <remarks>This is intended to facilitate testing</remarks>
        internal static void SetTestingInstance(IGartenoDevice newInstance)
        {
            // Later reads of Instance return this object. Passing null makes the next read of
            // Instance construct a real device again.
            _device = newInstance;
        }

        /// <summary>
        /// Gets the singleton GartenoDevice instance
        /// </summary>
        public static IGartenoDevice Instance
        {
            get
            {
                // The first read builds the real device, whose constructor subscribes to every
                // request message and publishes the initial Disconnected status.
                if (_device == null)
                {
                    _device = new GartenoDevice();
                }

                return _device;
            }
        }
        #endregion Singleton

        /// <summary>
        /// Operations currently in progress, indexed by their reference id
        /// </summary>
        private ConcurrentDictionary<int, GartenoOperationData> _currentOperations = new ConcurrentDictionary<int, GartenoOperationData>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GartenoDevice" /> class.
        /// </summary>
        protected GartenoDevice()
        {
            /* Initially disconnected */
            SubscribeMessages();
            // The status is set before publishing, so the published message and any reader of
            // ConnectionStatus agree on Disconnected.
            ConnectionStatus = GartenoConnectionStatus.Disconnected;
            // Listeners learn the starting state at once, without waiting for a connect attempt.
            FactoryMessageService.Instance.Publish(new DeviceConnectionChangedMessage(ConnectionStatus));
        }

        #region Events Processing

        /// <summary>
        /// Subscribes all the messages that this class will process
        /// </summary>
        private void SubscribeMessages()
        {
            // Every request subscription uses an exact name match and high priority. Handlers
            // ignore messages of the wrong type, so a name match alone triggers nothing.
            FactoryMessageService.Instance.Subscribe(OnDeviceConnectMsg, "GARTENO.UI.Messages.Device.Connect", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnDeviceDisconnectMsg, "GARTENO.UI.Messages.Device.Disconnect", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnDeviceDiscoveryMsg, "GARTENO.UI.Messages.Device.Discovery", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnUpdateFirmwareMsg, "GARTENO.UI.Messages.Device.UpdateFirmware", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnReadModbusDataMsg, "GARTENO.Model.Messages.Modbus.ReadData", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnForceRealtimeBitOutputValuesMsg, "GARTENO.Model.Messages.LiveData.RealtimeBits.ForceOutputValues", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnGetDeviceInfoMsg, "GARTENO.Model.Messages.Info.GetDeviceInfo", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnResetStatisticsMsg, "GARTENO.Model.Messages.Info.ResetStatistics", BaseMessageFilter.FilterRules.Match, MessagePriority.High);

            // Feedback from all device operations arrives under this single name.
            // OnDeviceFeedbackMsg routes each message to its operation by ReferenceId.
            FactoryMessageService.Instance.Subscribe(OnDeviceFeedbackMsg, MessageNames.FeedbackMessageName, BaseMessageFilter.FilterRules.Match, MessagePriority.High);
        }

        /// <summary>
        /// Called when a request to connect with the given settings is received
        /// </summary>
        private void OnDeviceConnectMsg(IMessageArgs msgArgs)
        {
            // The pattern match also covers a null msgArgs or Message, and any other message type,
            // by doing nothing.
            if (msgArgs?.Message is DeviceConnectMessage connectMsg)
            {
                TryConnect(connectMsg.ConnectionSettings);
            }
        }

        /// <summary>
        /// Called when a request to disconnect is received
        /// </summary>
        private void OnDeviceDisconnectMsg(IMessageArgs msgArgs)
        {
            // Disconnect itself ignores the request unless the device is Connected or Connecting.
            if (msgArgs?.Message is DeviceDisconnectMessage)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Called when a request for device discovery is received
        /// </summary>
        private void OnDeviceDiscoveryMsg(IMessageArgs msgArgs)
        {
            var discoveryMsg = (msgArgs?.Message as DeviceDiscoveryMessage);
            if (discoveryMsg == null)
            {
                return;
            }

            // A null list asks for a full scan: the available ports are fetched first. A list
            // continues a scan on those ports. ExecuteDiscoveryOnPorts republishes this same
            // message type with the ports still left to check.
            if (discoveryMsg.PortsToCheck == null)
            {
                GetAutoDiscoveryPorts(discoveryMsg.ConnectIfDiscoveryOk);
            }
            else
            {
                ExecuteDiscoveryOnPorts(discoveryMsg.PortsToCheck, discoveryMsg.ConnectIfDiscoveryOk);
            }
        }

        /// <summary>
        /// Called when a request to update device firmware is received
        /// </summary>
        private void OnUpdateFirmwareMsg(IMessageArgs msgArgs)
        {
            var udpdateFirmwareMsg = (msgArgs?.Message as DeviceUpdateFirmwareMessage);
            if (udpdateFirmwareMsg == null)
            {
                return;
            }

            // Only the wrapper's FileName is passed on to the physical device by UpdateFirmware.
            var fileWrapper = new FileWrapper(udpdateFirmwareMsg.FilePath);
            UpdateFirmware(fileWrapper, udpdateFirmwareMsg.SpecificComPort);
        }

        /// <summary>
        /// Called when a request to read modbus data is received
        /// </summary>
        private void OnReadModbusDataMsg(IMessageArgs msgArgs)
        {
            var readModbusDataMsg = (msgArgs?.Message as ReadModbusDataMessage);
            if (readModbusDataMsg == null)
            {
                return;
            }

            // ReadModbusData drops the request silently when the device is not Connected.
            ReadModbusData((ushort)readModbusDataMsg.StartAddress, (ushort)readModbusDataMsg.DataSize);
        }

        /// <summary>
        /// Called when a realtim bit outputs value is forced by the user 
        /// </summary>
        private void OnForceRealtimeBitOutputValuesMsg(IMessageArgs msgArgs)
        {
            var forceOutputValuesMsg = (msgArgs?.Message as ForceRealtimeOutputsValueMessage);
            if (forceOutputValuesMsg == null)
            {
                return;
            }

            // The group letter and value go to UpdateDuplineGroupsOutput. It merges them with the
            // cached value of the paired group before writing one register.
            UpdateDuplineGroupsOutput(forceOutputValuesMsg.Group, forceOutputValuesMsg.OutputValue);
        }

        /// <summary>
        /// Called when info is requested on the device
        /// </summary>
        private void OnGetDeviceInfoMsg(IMessageArgs msgArgs)
        {
            var getInfoMsg = (msgArgs?.Message as GetDeviceInfoMessage);
            if (getInfoMsg == null)
            {
                return;
            }

            // The flags decide which register ranges are read. Results arrive later as
            // DeviceInfoMessage publications from UpdateDeviceInfo.
            GetDeviceInfo(getInfoMsg.RequestedInfo);
        }

        /// <summary>
        /// Called when a statistics reset is requested
        /// </summary>
        private void OnResetStatisticsMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is ResetStatisticsMessage))
            {
                return;
            }

            // A one-register write of value 1. WriteModbusData ignores it when not Connected, and
            // its callbacks do nothing, so no completion message follows.
            var resetMap = new Dictionary<ushort, ushort>()
            {
                { 1525, 1 },
            };

            // No feedback reaches the user for this write, whether it succeeds or fails.
            WriteModbusData(resetMap);
        }

        /// <summary>
        /// Called when validates the feedback from all the device operations 
        /// </summary>
        private void OnDeviceFeedbackMsg(IMessageArgs msgArgs)
        {
            var feedbackMsg = (msgArgs?.Message as IFeedbackMessage);
            if (feedbackMsg is null)
            {
                return;
            }

            // The operation is looked up by the id the device returned when the operation started.
            GartenoOperationData operation = null;
            if (_currentOperations != null
                && _currentOperations.ContainsKey(feedbackMsg.ReferenceId))
            {
                operation = _currentOperations[feedbackMsg.ReferenceId];
            }

            // Ids other than -1 and -2 that have no stored entry are dropped here, including
            // feedback that arrives after the entry was removed on Stop or Error.
            if (operation == null)
            {
                /* Special situations where the connect/disconnect functions don't have any reference 
                 * since there isn't any physical device instantiated yet or it has been destroyed. */
                switch (feedbackMsg.ReferenceId)
                {
                    // A freshly built object is used, so these feedbacks still drive connection
                    // status changes even though nothing was registered under these ids.
                    case -2:
                        operation = GetDisconnectOperationData();
                        break;
                    case -1:
                        operation = GetConnectOperationData();
                        break;
                    default:
                        return;
                }
            }

            // Each state runs at most one callback, and a missing callback is skipped.
            switch (feedbackMsg.State)
            {
                case FeedbackStates.Start:
                    operation.StartAction?.Invoke(feedbackMsg);
                    break;
                case FeedbackStates.Progress:
                    // The 'as' casts hand the callback null when the message does not implement
                    // the expected interface.
                    operation.ProgressAction?.Invoke(feedbackMsg as IProgressMessage);
                    break;
                case FeedbackStates.Data:
                    operation.DataAction?.Invoke(feedbackMsg as IDataMessage);
                    break;
                case FeedbackStates.Stop:
                    // Stop and Error end an operation. The entry is removed only after its
                    // callback has run, and later messages with the same id are then ignored.
                    operation.StopAction?.Invoke(feedbackMsg);
                    _currentOperations.TryRemove(feedbackMsg.ReferenceId, out _);
                    break;
                case FeedbackStates.Error:
                    // An error also ends the operation, so no Stop callback is expected to do
                    // cleanup after it.
                    operation.ErrorAction?.Invoke(feedbackMsg as IErrorMessage);
                    _currentOperations.TryRemove(feedbackMsg.ReferenceId, out _);
                    break;
                default:
                    break;
            }
        }

        #endregion Events Processing

        #region Device

        /// <summary>
        /// Gets the wrapped physical device for communicating directly with the hardware
        /// </summary>
        private IDevice PhysicalDevice => _physicalDevice.Value;
        /// <summary>
        /// Lazy wrapper for the physical device
        /// </summary>
        private Lazy<IDevice> _physicalDevice = new Lazy<IDevice>(() => { return DeviceFactory.GetDevice("SD2GARTENO24"); });

        /// <summary>
        /// Tries to connect to the device with the provided settings
        /// </summary>
        /// <param name="settings">The connections settings</param>
        public void TryConnect(IRs485Settings settings)
        {
            // A connect attempt starts only from Disconnected. The status becomes Connecting only
            // when the Start feedback arrives, not here.
            if (ConnectionStatus != GartenoConnectionStatus.Disconnected)
            {
                return;
            }

            // A null settings object is ignored without any user feedback.
            if (settings == null)
            {
                return;
            }

            var operationData = GetConnectOperationData();
            var connParams = settings.ToConnectionParams();
            // The id returned by Connect is the key that later feedback carries as its
            // ReferenceId.
            operationData.Id = PhysicalDevice.Connect(connParams);
            _currentOperations[operationData.Id] = operationData;
        }

        /// <summary>
        /// Gets the operation data for the Connect request
        /// </summary>
        private GartenoOperationData GetConnectOperationData()
        {
            return new GartenoOperationData()
            {
                StartAction = (feedbackMsg) =>
                {
                    // Start moves the status to Connecting. The Stop callback relies on this to
                    // tell a completed connect from one that failed first.
                    NotifyConnectionChange(GartenoConnectionStatus.Connecting, Keys.Application.UserMessages.Device.ConnectingToDevice);
                },
                StopAction = (feedbackMsg) =>
                {
                    // The device sends Stop after an Error too: only a connect still under way ends connected.
                    if (ConnectionStatus == GartenoConnectionStatus.Connecting)
                        NotifyConnectionChange(GartenoConnectionStatus.Connected, Keys.Application.UserMessages.Device.ConnectedToDevice, NewUserFeedbackMessage.FeedbackTypes.Info);
                },
                ErrorAction = (feedbackMsg) =>
                {
                    // A failed connect returns to Disconnected, which lets TryConnect run again.
                    NotifyConnectionChange(GartenoConnectionStatus.Disconnected, Keys.Application.UserMessages.Device.Error.ConnectingToDevice, NewUserFeedbackMessage.FeedbackTypes.Error);
                },
            };
        }

        /// <summary>
        /// Calls Disconnect on the device
        /// </summary>
        public void Disconnect()
        {
            // Disconnecting and Disconnected requests are ignored, so only one disconnect can be
            // started from a live or pending connection.
            if (ConnectionStatus != GartenoConnectionStatus.Connected
                    && ConnectionStatus != GartenoConnectionStatus.Connecting)
            {
                return;
            }

            var operationData = GetDisconnectOperationData();
            // As with connecting, the returned id links the later feedback to this operation data.
            operationData.Id = PhysicalDevice.Disconnect();
            _currentOperations[operationData.Id] = operationData;
        }

        /// <summary>
        /// Gets the operation data for the Disconnect request
        /// </summary>
        private GartenoOperationData GetDisconnectOperationData()
        {
            return new GartenoOperationData()
            {
                StartAction = (feedbackMsg) =>
                {
                    NotifyConnectionChange(GartenoConnectionStatus.Disconnecting, Keys.Application.UserMessages.Device.DisconnectingFromDevice);
                },
                StopAction = (feedbackMsg) =>
                {
                    // Both a clean stop and an error leave the status at Disconnected. They differ
                    // only in the message shown to the user.
                    NotifyConnectionChange(GartenoConnectionStatus.Disconnected, Keys.Application.UserMessages.Device.DisconnectedFromDevice, NewUserFeedbackMessage.FeedbackTypes.Info);
                },
                ErrorAction = (feedbackMsg) =>
                {
                    NotifyConnectionChange(GartenoConnectionStatus.Disconnected, Keys.Application.UserMessages.Device.Error.DisconnectingFromDevice, NewUserFeedbackMessage.FeedbackTypes.Error);
                },
            };
        }

        /// <summary>
        /// Gets the current device connection status
        /// </summary>
        public GartenoConnectionStatus ConnectionStatus { get; protected set; }

        #region Connection Notifications

        /// <summary>
        /// Notifies a connection status change in app messages and subscribers 
        /// </summary>
        /// <param name="newStatus">The new connection status</param>
        /// <param name="messageKey">The key for retrieving the message to show on screen, if any</param>
        /// <param name="feedbackType">Specifies the notification type for screen listeners</param>
        /// <param name="timeout">The timeout for the app to wait before the feedback can be dismissed</param>
        public void NotifyConnectionChange(GartenoConnectionStatus newStatus, IResourceKey messageKey,
            NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info,
            int timeout = Timeouts.ShortFeedbackTimeout)
        {
            // The status is stored before publishing, so subscribers that read ConnectionStatus in
            // their handler see the new value.
            ConnectionStatus = newStatus;
            FactoryMessageService.Instance.Publish(new DeviceConnectionChangedMessage(ConnectionStatus));
            // Every status change also raises a user-facing feedback built from the key and type.
            // The timeout parameter is not passed on here.
            new ConnectionStatusFeedback(messageKey, feedbackType).Notify();
        }
        #endregion Connection Notifications
        #endregion Device

        #region Auto Discovery

        /// <summary>
        /// Gets all the avaliable COM/Serial ports and tries to connect to all of them
        /// </summary>
        /// <param name="connectIfDiscoveryOk">Should it connect to the device if auto-discovery finds a valid port</param>
        private void GetAutoDiscoveryPorts(bool connectIfDiscoveryOk = false)
        {
            // Captured by both callbacks below. DataAction fills it, and StopAction reads it. If
            // no port-list data message arrives, it stays null and Stop reports that no COM ports
            // are available.
            IList<String> portsToScan = null;

            var operationData = new GartenoOperationData()
            {
                DataAction = (feedbackMsg) =>
                {
                    if (feedbackMsg is IAutoScanAvailablePortsMessage)
                    {
                        var communicationDevicesMsg = feedbackMsg as IAutoScanAvailablePortsMessage;
                        // ToList makes a separate list. ExecuteDiscoveryOnPorts removes entries
                        // from it as it scans, so it must be a list that supports removal.
                        portsToScan = communicationDevicesMsg.Ports.ToList();
                    }
                },
                StopAction = (feedbackMsg) =>
                {
                    // A null or empty list ends discovery at once. The completion message is still
                    // published, so waiters do not hang.
                    if (portsToScan == null || portsToScan.Count == 0)
                    {
                        new DeviceDiscoveryFeedback(Keys.Application.UserMessages.Device.Error.NoAvailableComPorts,
                            feedbackType: NewUserFeedbackMessage.FeedbackTypes.Error).Notify();
                        FactoryMessageService.Instance.Publish(new DeviceDiscoveryCompletedMessage());
                        return;
                    }
                    // Per-port discovery takes over from here and consumes the list one port at a
                    // time.
                    ExecuteDiscoveryOnPorts(portsToScan, connectIfDiscoveryOk);
                },
                ErrorAction = (feedbackMsg) =>
                {
                    // Errors go through NoPortsErrorToFeedbackKey, so an "available ports" error
                    // becomes a more specific message.
                    new DeviceDiscoveryFeedback(
                        NoPortsErrorToFeedbackKey(feedbackMsg, Keys.Application.UserMessages.Device.Error.DuringDeviceDiscovery),
                        feedbackType: NewUserFeedbackMessage.FeedbackTypes.Error).Notify();
                    // Completion is published on error as well, so listeners always see discovery
                    // end on this path.
                    FactoryMessageService.Instance.Publish(new DeviceDiscoveryCompletedMessage());
                }
            };

            // The port listing is itself an asynchronous device operation tracked like the others.
            operationData.Id = PhysicalDevice.GetAutoDiscoveryPorts();
            _currentOperations[operationData.Id] = operationData;
        }

        /// <summary>
        /// Converts a NoAvailablePortsMessage to its corresponding error key value msg
        /// </summary>
        /// <parameters>
        /// feedbackMsg: Feedback message to evaluate whether the situation is due to available com ports or available devices on all ports 
        /// defaultMsg: Default value to add in other situations
        /// </parameters>
        private IResourceKey NoPortsErrorToFeedbackKey(IErrorMessage feedbackMsg, IResourceKey defaultMsg)
        {
            // Only "no available ports" errors are refined. Any other error returns the caller's
            // default key.
            if (feedbackMsg is INoAvailablePortsMessage)
            {
                // The operating system's port list is read when the error is handled. An empty
                // array gives NoAvailableComPorts. Any port names give NoAvailableDevices, meaning
                // ports exist but no device answered.
                if (System.IO.Ports.SerialPort.GetPortNames().Length == 0)
                    return Keys.Application.UserMessages.Device.Error.NoAvailableComPorts;
                else
                    return Keys.Application.UserMessages.Device.Error.NoAvailableDevices;
            }

            return defaultMsg;
        }

        /// <summary>
        /// Executes the device discovery for the specified comports (if exist and is valid)
        /// </summary>
        /// <param name="remainingPortsToCheck">COM ports where the device discovery will be executed</param>
        /// <param name="connectIfDiscoveryOk">Should it connect to the device if auto-discovery finds a valid port</param>
        private void ExecuteDiscoveryOnPorts(IList<string> remainingPortsToCheck, bool connectIfDiscoveryOk = false)
        {
            // Returns without publishing a completion message, so callers that pass an empty list
            // get no DeviceDiscoveryCompletedMessage from this method.
            if (remainingPortsToCheck == null
                || remainingPortsToCheck.Count == 0)
            {
                return;
            }

            // The first port is taken and removed from the caller's list, which is then reused for
            // the next round. For example, ["COM1","COM3"] scans COM1 and leaves ["COM3"]. The
            // list must allow RemoveAt; an array passed as IList<string> throws
            // NotSupportedException.
            string comPort = remainingPortsToCheck.ElementAt(0);
            remainingPortsToCheck.RemoveAt(0);

            // Set by DataAction only when a device is reported on this port. StopAction uses it to
            // choose between found and not found.
            IRs485Settings foundSettings = null;

            var operationData = new GartenoOperationData()
            {
                StartAction = (feedbackMsg) =>
                {
                    new DeviceDiscoveryFeedback(Keys.Application.UserMessages.Device.StartingDiscovery, comPort).Notify();
                },
                DataAction = (feedbackMsg) =>
                {
                    if (feedbackMsg is IAutoScanTryingPortMessage)
                    {
                        var tryingPortMessage = feedbackMsg as IAutoScanTryingPortMessage;
                        // Reports each port attempt as the device tries it, using the port named
                        // in the message rather than comPort.
                        new DeviceDiscoveryFeedback(Keys.Application.UserMessages.Device.DiscoveryTryingPort, tryingPortMessage.TryingPort).Notify();
                    }
                    else if (feedbackMsg is IAutoScanDeviceFoundMessage)
                    {
                        var deviceFoundMessage = feedbackMsg as IAutoScanDeviceFoundMessage;
                        // Only a device found on the port being scanned counts. Found reports for
                        // any other port are ignored.
                        if (deviceFoundMessage?.ConnectionInfo?.ComPort == comPort)
                        {
                            foundSettings = deviceFoundMessage.ConnectionInfo.ToRs485Settings();
                        }
                    }
                },
                StopAction = (feedbackMsg) =>
                {
                    // Discovery stops at the first port with a device. The completion message
                    // carries its settings, and ports still in the list are not scanned.
                    if (foundSettings != null)
                    {
                        new DeviceDiscoveryFeedback(Keys.Application.UserMessages.Device.DiscoveryFoundOn, comPort).Notify();
                        FactoryMessageService.Instance.Publish(new DeviceDiscoveryCompletedMessage(foundSettings));

                        // When connectIfDiscoveryOk is set, a connect starts with the found
                        // settings. TryConnect skips it unless the status is Disconnected.
                        if (connectIfDiscoveryOk)
                        {
                            TryConnect(foundSettings);
                        }
                    }
                    else
                    {
                        new DeviceDiscoveryFeedback(Keys.Application.UserMessages.Device.DiscoveryNotFoundOn, comPort).Notify();

                        // The next port is scanned through a new discovery message rather than a
                        // direct call. That message reaches OnDeviceDiscoveryMsg and comes back
                        // here with a non-null port list.
                        if (remainingPortsToCheck.Any())
                        {
                            //there are more ports to scan so start a new scan call to keep discovering
                            FactoryMessageService.Instance.Publish(new DeviceDiscoveryMessage(remainingPortsToCheck, connectIfDiscoveryOk));
                        }
                        else
                        {
                            FactoryMessageService.Instance.Publish(new DeviceDiscoveryCompletedMessage());
                        }
                    }
                },
                ErrorAction = (feedbackMsg) =>
                {
                    // A not-found error names the port it came from. Other errors get a generic
                    // discovery message.
                    if (feedbackMsg is IAutoScanDeviceNotFoundMessage)
                    {
                        var deviceNotFoundMessage = feedbackMsg as IAutoScanDeviceNotFoundMessage;
                        new DeviceDiscoveryFeedback(Keys.Application.UserMessages.Device.Error.DuringDiscoveryOn, deviceNotFoundMessage.ComPort, NewUserFeedbackMessage.FeedbackTypes.Error).Notify();
                    }
                    else
                    {
                        new DeviceDiscoveryFeedback(Keys.Application.UserMessages.Device.Error.DuringDeviceDiscovery, feedbackType: NewUserFeedbackMessage.FeedbackTypes.Error).Notify();
                    }

                    // An error on one port does not stop the scan, and the remaining ports are
                    // still tried in order.
                    if (remainingPortsToCheck.Any())
                    {
                        //there are more ports to scan so start a new scan call to keep discovering
                        FactoryMessageService.Instance.Publish(new DeviceDiscoveryMessage(remainingPortsToCheck, connectIfDiscoveryOk));
                    }
                    else
                    {
                        FactoryMessageService.Instance.Publish(new DeviceDiscoveryCompletedMessage());
                    }
                }
            };

            // Each port's discovery is its own tracked operation, so the callbacks above apply to
            // this port only.
            operationData.Id = PhysicalDevice.AutoDiscovery(comPort);
            _currentOperations[operationData.Id] = operationData;
        }
        #endregion Auto Discovery

        #region Configuration Map

        /// <summary>
        /// Downloads the given configuration map to the device
        /// </summary>
        public void WriteConfiguration(IDictionary<ushort, ushort> configMap)
        {
            // A download while not Connected publishes the completion message at once with no user
            // feedback, so anything waiting on it is released.
            if (ConnectionStatus != GartenoConnectionStatus.Connected)
            {
                FactoryMessageService.Instance.Publish(new DownloadCompletedMessage());
                return;
            }

            var operationData = new GartenoOperationData()
            {
                StartAction = (feedbackMsg) =>
                {
                    new DownloadCfgFeedback(Keys.Application.UserMessages.Device.StartingConfigDownload).Notify();
                },
                ProgressAction = (feedbackMsg) =>
                {
                    // The progress callback turns the device's percentage straight into feedback.
                    new DownloadCfgFeedback(feedbackMsg.Percentage).Notify();
                },
                StopAction = (feedbackMsg) =>
                {
                    new DownloadCfgFeedback(Keys.Application.UserMessages.Device.ConfigDownloadCompleted).Notify();
                    FactoryMessageService.Instance.Publish(new DownloadCompletedMessage());
                    // After a successful download, the written map is treated as device data, so
                    // information such as the configuration name is published without reading it
                    // back.
                    UpdateDeviceInfo(configMap);
                },
                ErrorAction = (feedbackMsg) =>
                {
                    new DownloadCfgFeedback(Keys.Application.UserMessages.Device.Error.DuringConfigDownload, feedbackType: NewUserFeedbackMessage.FeedbackTypes.Error).Notify();
                    // Completion is published on error too, so the download always ends with a
                    // DownloadCompletedMessage.
                    FactoryMessageService.Instance.Publish(new DownloadCompletedMessage());
                },
            };

            operationData.Id = PhysicalDevice.DownloadConfiguration(configMap);
            _currentOperations[operationData.Id] = operationData;
        }

        /// <summary>
        /// Uploads the configuration map from the device
        /// </summary>
        public void ReadConfiguration()
        {
            // Not Connected publishes completion with null data instead of starting a read.
            if (ConnectionStatus != GartenoConnectionStatus.Connected)
            {
                FactoryMessageService.Instance.Publish(new ModelUploadCompletedMessage(null));
                return;
            }

            // Filled by DataAction and read by StopAction. Each data message replaces the earlier
            // map, so only the last one is kept.
            IDictionary<ushort, ushort> cfgData = null;

            var operationData = new GartenoOperationData()
            {
                StartAction = (feedbackMsg) =>
                {
                    new UploadCfgFeedback(Keys.Application.UserMessages.Device.StartingConfigUpload).Notify();
                },
                ProgressAction = (feedbackMsg) =>
                {
                    new UploadCfgFeedback(feedbackMsg.Percentage).Notify();
                },
                DataAction = (feedbackMsg) =>
                {
                    var feedback = feedbackMsg as IModbusDataMessage;
                    cfgData = feedback.ReadData;
                },
                StopAction = (feedbackMsg) =>
                {
                    new UploadCfgFeedback(Keys.Application.UserMessages.Device.ConfigUploadCompleted).Notify();
                    // If no data message arrived, null is published, and UpdateDeviceInfo returns
                    // without publishing.
                    FactoryMessageService.Instance.Publish(new ModelUploadCompletedMessage(cfgData));
                    UpdateDeviceInfo(cfgData);
                },
                ErrorAction = (feedbackMsg) =>
                {
                    new UploadCfgFeedback(Keys.Application.UserMessages.Device.Error.DuringConfigUpload, feedbackType: NewUserFeedbackMessage.FeedbackTypes.Error).Notify();
                    FactoryMessageService.Instance.Publish(new ModelUploadCompletedMessage(null));
                },
            };

            // Reads 286 registers from 2561, covering 2561 through 2846. That range includes the
            // 2827–2838 info addresses, so UpdateDeviceInfo can fill them, but not 2864–2873.
            operationData.Id = PhysicalDevice.Read(2561, 286);
            _currentOperations[operationData.Id] = operationData;
        }

        #endregion Configuration Map

        #region Modbus/Realtime Data

        /// <summary>
        /// Reads the corresponding modbus data
        /// </summary>
        /// <parameters>
        /// startAddress: Start address to read from the device
        /// dataSize: Amount of bytes to read from the device (x2 if its real time bit data)
        /// </parameters>
        public void ReadModbusData(ushort startAddress, ushort dataSize)
        {
            // When not Connected the request is dropped, and no ReadModbusDataCompleted is
            // published.
            if (ConnectionStatus != GartenoConnectionStatus.Connected)
            {
                return;
            }

            // Captured shared state. DataAction stores the last map received, and StopAction hands
            // it to the caches and info parser.
            IDictionary<ushort, ushort> readData = null;

            var operationData = new GartenoOperationData()
            {
                DataAction = (feedbackMsg) =>
                {
                    var feedback = feedbackMsg as IModbusDataMessage;
                    readData = feedback.ReadData;
                },
                StopAction = (feedbackMsg) =>
                {
                    // Every read feeds the input cache, output cache and info parser. Each keeps
                    // only the addresses it knows, so one read path serves realtime bits, info
                    // requests and any other range.
                    UpdateBitInputsCache(readData);
                    UpdateBitOutputsCache(readData);
                    UpdateDeviceInfo(readData);
                    // Completion is published even when no data arrived, in which case readData is
                    // null. There is no ErrorAction, so a failed read publishes nothing.
                    FactoryMessageService.Instance.Publish(new ReadModbusDataCompleted(readData));
                }
            };

            operationData.Id = PhysicalDevice.Read(startAddress, dataSize);
            _currentOperations[operationData.Id] = operationData;
        }

        /// <summary>
        /// Writes the specified Modbus values
        /// </summary>
        /// <param name="modbusData">The data to write as sent by the user</param>
        public void WriteModbusData(IDictionary<ushort, ushort> modbusData)
        {
            // Null or empty maps are ignored, as is any write while not Connected. Neither case
            // gives any feedback.
            if (modbusData == null || modbusData.Count == 0)
            {
                return;
            }

            if (ConnectionStatus != GartenoConnectionStatus.Connected)
            {
                return;
            }

            // The callbacks do nothing. The entry exists so that the write's feedback is matched
            // and then removed on Stop or Error.
            var operationData = new GartenoOperationData()
            {
                StopAction = (feedbackMsg) =>
                {
                },
                ErrorAction = (feedbackMsg) =>
                {
                }
            };

            operationData.Id = PhysicalDevice.Write(modbusData);
            _currentOperations[operationData.Id] = operationData;
        }

        #region Optimization

        /* Bit Outputs */
        private ConcurrentDictionary<char, int> _forcedBitOutputsCache = new ConcurrentDictionary<char, int>();

        /// <summary>
        /// Output registers 256–263 each hold two 8-bit group values. The eight registers map to
        /// groups A through P, with register 263 holding O and P.
        /// </summary>
        private void UpdateBitOutputsCache(IDictionary<ushort, ushort> readData)
        {
            int startModbusAddress = 256;
            int stopModbusAddress = 263;
            var hasChanges = UpdateCacheAndCheckForValueChanges(readData, _forcedBitOutputsCache, startModbusAddress, stopModbusAddress);

            if (hasChanges)
            {
                // Publishes the live cache dictionary, and only when some group value differs from
                // the cached one.
                FactoryMessageService.Instance.Publish(new RealtimeOutputsUpdatedMessage(_forcedBitOutputsCache));
            }
        }

        /// <summary>
        /// Requests the operation of a specific output value
        /// </summary>
        private void UpdateDuplineGroupsOutput(char group, int outputValue)
        {
            //Saves modifications on opposite group
            int val1Shift = (group - 'A');
            // Groups pair up by letter offset. Even offsets (A, C, …) use the register's low byte
            // and odd offsets (B, D, …) the high byte. The opposite group is the other half of the
            // same register.
            bool isValue1 = (((group - 'A') % 2) == 0);
            int modifier = (isValue1) ? 1 : -1;
            char opposite = (char)(group + modifier);
            int val1ToBeShifted = (isValue1) ? 0 : 8;
            int oppositeToBeShifted = (isValue1) ? 8 : 0;

            int val1 = outputValue;
            // The paired group keeps its value from the last read. If it was never read, 0 is
            // written for that half. The cache itself is only updated by a later read.
            int opposite_val = _forcedBitOutputsCache.ContainsKey(opposite) ? _forcedBitOutputsCache[opposite] : 0;

            int val1ShifteVal = val1 << val1ToBeShifted;
            int oppositeShiftedVal = opposite_val << oppositeToBeShifted;
            // outputValue should fit in 8 bits. Larger values overlap the other byte or are cut
            // off by the ushort cast. For example, group 'D' with value 5 and cached 'C' = 0x12
            // gives 0x0500 | 0x0012 = 0x0512.
            ushort totalVal = (ushort)(val1ShifteVal | oppositeShiftedVal);

            int pairNumber = (val1Shift) / 2;
            // Each pair of groups shares one register, so pair 1 (C/D) writes address 257.
            ushort realtimeBitAddr = (ushort)(256 + pairNumber);
            var forceValues = new Dictionary<ushort, ushort>()
                {
                    {  realtimeBitAddr, totalVal },
                };
            // The write goes through WriteModbusData, so it is dropped while not Connected.
            WriteModbusData(forceValues);
        }

        /* Bit Inputs */
        private ConcurrentDictionary<char, int> _bitInputsCache = new ConcurrentDictionary<char, int>();

        /// <summary>
        /// Updates the bit inputs cache
        /// </summary>
        private void UpdateBitInputsCache(IDictionary<ushort, ushort> readData)
        {
            // Input registers 0–7 use the same layout as the outputs: two groups per register, A
            // through P.
            int startModbusAddress = 0;
            int stopModbusAddress = 7;
            var hasChanges = UpdateCacheAndCheckForValueChanges(readData, _bitInputsCache, startModbusAddress, stopModbusAddress);

            if (hasChanges)
            {
                FactoryMessageService.Instance.Publish(new RealtimeBitInputsUpdatedMessage(_bitInputsCache));
            }
        }

        /// <summary>
        /// Updates the specified bit/pair group cache and detects whether theres an actual input/output change
        /// </summary>
        private bool UpdateCacheAndCheckForValueChanges(IDictionary<ushort, ushort> readData, ConcurrentDictionary<char, int> valuesCache, int startModbusAddress, int stopModbusAddress)
        {
            // A null map, such as one from a read with no data message, counts as no change.
            if (readData == null)
            {
                return false;
            }

            // The range is inclusive at both ends. Addresses outside it, such as info registers in
            // the same read, are skipped.
            var relevantReadData = readData.Where(x => x.Key >= startModbusAddress && x.Key <= stopModbusAddress);
            if (!relevantReadData.Any())
            {
                return false;
            }

            var hasChanges = false;
            foreach (var modbusValue in relevantReadData)
            {
                // The offset from the start address picks the pair. For example, key 258 with
                // start 256 is pair 2, giving groups 'E' and 'F'. Value 0x0A03 then stores E = 3
                // and F = 10.
                int pairNumber = (modbusValue.Key - startModbusAddress);
                char val1 = (char)('A' + (pairNumber * 2));
                char val2 = (char)(val1 + 1);

                int realVal1 = modbusValue.Value & 0xFF;
                int realVal2 = ((modbusValue.Value >> 8) & 0xFF);

                /* Input/Output 1 */
                if (!valuesCache.ContainsKey(val1) || valuesCache[val1] != realVal1)
                {
                    // A group missing from the cache counts as a change, so the first read that
                    // covers a register always reports changes.
                    valuesCache[val1] = realVal1;
                    hasChanges = true;
                }

                /* Input/Output 2 */
                if (!valuesCache.ContainsKey(val2) || valuesCache[val2] != realVal2)
                {
                    valuesCache[val2] = realVal2;
                    hasChanges = true;
                }
            }

            return hasChanges;
        }
        #endregion Optimization
        #endregion Modbus/Realtime Data

        #region Info

        /// <summary>
        /// Obtains all the commonly displayed information in the app that doesnt change on its own
        /// </summary>
        private void GetDeviceInfo(InfoFlags requestedInfo)
        {
            // Each requested item adds a start-address to end-address entry. Items sharing a start
            // address overwrite each other's entry. ModbusRangeOptimizer.RangesToDataBlocks turns
            // the map into read blocks.
            var modbusMaps = new Dictionary<int, int>();
            if (requestedInfo.HasFlag(InfoFlags.FirmwareVersion))
            {
                modbusMaps[2864] = 2873;
            }

            if (requestedInfo.HasFlag(InfoFlags.ConfigurationName))
            {
                modbusMaps[2827] = 2834;
            }

            if (requestedInfo.HasFlag(InfoFlags.PasswordFlags))
            {
                modbusMaps[2838] = 0;
            }

            if (requestedInfo.HasFlag(InfoFlags.NumActiveChannels))
            {
                modbusMaps[2562] = 0;
            }

            if (requestedInfo.HasFlag(InfoFlags.LastDownloadDate))
            {
                modbusMaps[2837] = 2838;
            }

            if (requestedInfo.HasFlag(InfoFlags.SoftwareVersion))
            {
                modbusMaps[2835] = 2836;
            }

            if (requestedInfo.HasFlag(InfoFlags.ConnectionInfo))
            {
                modbusMaps[2561] = 0;
            }

            if (requestedInfo.HasFlag(InfoFlags.Rs485Diagnostics))
            {
                modbusMaps[1522] = 1523;
            }

            if (requestedInfo.HasFlag(InfoFlags.GartenoDiagnostics))
            {
                modbusMaps[1524] = 0;
            }

            var infoModbusDataRanges = ModbusRangeOptimizer.RangesToDataBlocks(modbusMaps);
            foreach (var dataRange in infoModbusDataRanges)
            {
                int startAddr = dataRange.Key;
                int stopAddr = dataRange.Value;
                // Block ends are inclusive, so a block from 2864 to 2873 reads 10 registers.
                int size = (stopAddr - startAddr + 1);
                // Each block is a separate read. Its results arrive as separate completion and
                // DeviceInfoMessage publications, each flagging only what that block covered.
                ReadModbusData((ushort)startAddr, (ushort)size);
            }
        }

        /// <summary>
        /// Updates the device info with the data obtained
        /// </summary>
        private void UpdateDeviceInfo(IDictionary<ushort, ushort> readData)
        {
            if (readData == null)
            {
                return;
            }

            // One message collects everything found in this map, and ValidInfo marks which parts
            // were filled.
            var deviceInfo = new DeviceInfoMessage();
            if (readData.ContainsKey(2864) && readData.ContainsKey(2873))
            {
                deviceInfo.ValidInfo |= InfoFlags.FirmwareVersion;
                deviceInfo.FirmwareInfo = new FirmwareVersionInfo();
                ConfigurationMapRead.FromFirmwareVersionEntry(deviceInfo.FirmwareInfo, readData);
            }

            // The name needs all eight registers 2827–2834. Keys are unique, so a count of 8 means
            // every address in the range is present.
            if (readData.Where(x => x.Key >= 2827
                && x.Key <= 2834).Count() == 8)
            {
                deviceInfo.ValidInfo |= InfoFlags.ConfigurationName;
                // Several items share ConfigInfo, so it is created only once, by whichever block
                // sets it first.
                deviceInfo.ConfigInfo = deviceInfo.ConfigInfo ?? new DeviceConfigInfo();
                deviceInfo.ConfigInfo.ConfigurationName = ConfigurationMapRead.GetStringEntry(readData, 2827, 16);
            }

            if (readData.ContainsKey(2838))
            {
                deviceInfo.ValidInfo |= InfoFlags.PasswordFlags;
                deviceInfo.ConfigInfo = deviceInfo.ConfigInfo ?? new DeviceConfigInfo();
                ConfigurationMapRead.FromPasswordFlagsEntries(deviceInfo.ConfigInfo.PasswordFlags, readData);
            }

            if (readData.ContainsKey(2562))
            {
                deviceInfo.ValidInfo |= InfoFlags.NumActiveChannels;
                deviceInfo.ConfigInfo = deviceInfo.ConfigInfo ?? new DeviceConfigInfo();
                deviceInfo.ConfigInfo.NumActiveChannels = ConfigurationMapRead.FromNumActiveChannelsEntry(readData);
            }

            // Register 2838 feeds both the password flags and the download date, so one map can
            // set both flags.
            if (readData.ContainsKey(2838) && readData.ContainsKey(2837))
            {
                deviceInfo.ValidInfo |= InfoFlags.LastDownloadDate;
                deviceInfo.ConfigInfo = deviceInfo.ConfigInfo ?? new DeviceConfigInfo();
                deviceInfo.ConfigInfo.LastDownloadDate = ConfigurationMapRead.FromDownloadDateEntries(readData);
            }

            if (readData.ContainsKey(2835) && readData.ContainsKey(2836))
            {
                deviceInfo.ValidInfo |= InfoFlags.SoftwareVersion;
                deviceInfo.ConfigInfo = deviceInfo.ConfigInfo ?? new DeviceConfigInfo();
                deviceInfo.ConfigInfo.SoftwareVersion = new Version.AppVersion();
                ConfigurationMapRead.FromFileVersionInfoEntries(deviceInfo.ConfigInfo.SoftwareVersion, readData);
            }

            // Register 2561 alone is enough to rebuild the connection settings.
            if (readData.ContainsKey(2561))
            {
                deviceInfo.ValidInfo |= InfoFlags.ConnectionInfo;
                deviceInfo.ConnectionInfo = new Rs485Settings();
                ConfigurationMapRead.FromModbusMapEntries(deviceInfo.ConnectionInfo, readData);
            }

            if (readData.ContainsKey(1522) && readData.ContainsKey(1523))
            {
                deviceInfo.ValidInfo |= InfoFlags.Rs485Diagnostics;
                deviceInfo.Rs485DiagInfo = new Rs485DiagnosticsInfo();
                ConfigurationMapRead.FromRs485DiagnosticsEntries(deviceInfo.Rs485DiagInfo, readData);
            }

            if (readData.ContainsKey(1524))
            {
                deviceInfo.ValidInfo |= InfoFlags.GartenoDiagnostics;
                deviceInfo.GartenoDiagnosticFlags = ConfigurationMapRead.FromGartenoDiagnosticsEntry(readData);
            }

            // Publishes only when some part was found. A read of realtime bit registers alone
            // publishes no DeviceInfoMessage.
            if (deviceInfo.ValidInfo != InfoFlags.None)
            {
                FactoryMessageService.Instance.Publish(deviceInfo);
            }
        }
        #endregion Info

        #region Firmware Upgrade

        /// <summary>
        /// Updates the device firmware from the specified file and notifies the whole process
        /// </summary>
        public void UpdateFirmware(IFileWrapper fileWrapper, string specificComPort)
        {
            // No ConnectionStatus check is made here. The update starts whatever the connection
            // state, and the port to use is passed straight to the device.
            var operationData = new GartenoOperationData()
            {
                StartAction = (feedbackMsg) =>
                {
                    new UpdateFirmwareFeedback(Keys.Application.UserMessages.Device.StartingFirmwareUpdate).Notify();
                },
                ProgressAction = (feedbackMsg) =>
                {
                    // Progress reports which part is being sent, out of how many parts, and the
                    // overall percentage.
                    new UpdateFirmwareFeedback(feedbackMsg.CurrentPart, feedbackMsg.NumParts, feedbackMsg.Percentage).Notify();
                },
                StopAction = (feedbackMsg) =>
                {
                    new UpdateFirmwareFeedback(Keys.Application.UserMessages.Device.FirmwareUpdateCompleted).Notify();
                    // Stop and Error both publish the completion message, so waiters are released
                    // either way.
                    FactoryMessageService.Instance.Publish(new DeviceUpdateFirmwareCompletedMessage());
                },
                ErrorAction = (feedbackMsg) =>
                {
                    // A "no available ports" error is refined into a no-ports or no-devices
                    // message, as in auto-discovery.
                    new UpdateFirmwareFeedback(NoPortsErrorToFeedbackKey(feedbackMsg, Keys.Application.UserMessages.Device.Error.DuringFirmwareUpdate),
                        feedbackType: NewUserFeedbackMessage.FeedbackTypes.Error).Notify();
                    FactoryMessageService.Instance.Publish(new DeviceUpdateFirmwareCompletedMessage());
                }
            };

            operationData.Id = PhysicalDevice.UpgradeFirmware(fileWrapper.FileName, specificComPort);
            _currentOperations[operationData.Id] = operationData;
        }

        #endregion Firmware Upgrade

        /// <summary>
        /// Offers quick access to the most common timeouts
        /// </summary>
        private static class Timeouts
        {
            /// <summary>
            /// Used as the default timeout in NotifyConnectionChange.
            /// </summary>
            public const int ShortFeedbackTimeout = 2;
            public const int LongFeedbackTimeout = 5;
        }
    }
}
