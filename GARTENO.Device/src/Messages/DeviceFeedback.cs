/*
 * Builds and publishes device feedback messages for one reference id through a fluent chain. A
 * caller starts with From(refId), then uses Send for general messages or Send.AutoScan for
 * discovery messages. Each method builds the matching message with the stored reference id and
 * hands it straight to the shared message service, so nothing is buffered.
 */
using IXRITOR.Messages;
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Messages.AutoScan;
using GARTENO.Device.Messages.FluentSyntax;
using GARTENO.Device.Params;
using System;
using System.Collections.Generic;

namespace GARTENO.Device.Messages
{
    /// <summary>
    /// One object implements all the fluent stages, so Send and AutoScan just return this under a
    /// narrower interface.
    /// </summary>
    internal class DeviceFeedback : IDeviceFeedback, IDeviceSend, IDeviceDiscoverySend
    {
        public int ReferenceId { get; private set; }

        private DeviceFeedback(int refId)
        {
            ReferenceId = refId;
        }

        /// <summary>
        /// This is the only way to create an instance, since the constructor is private; it returns
        /// the first fluent stage.
        /// </summary>
        public static IDeviceFeedback From(int refId)
        {
            return new DeviceFeedback(refId);
        }

        public IDeviceSend Send { get { return this; } }

        public void StartMsg()
        {
            FeedbackMessage msg = new FeedbackMessage(ReferenceId, FeedbackStates.Start);
            Publish(msg);
        }

        public void StopMsg()
        {
            FeedbackMessage msg = new FeedbackMessage(ReferenceId, FeedbackStates.Stop);
            Publish(msg);
        }

        public void ErrorMsg()
        {
            ErrorMessage msg = new ErrorMessage(ReferenceId, "Generic Error");
            Publish(msg);
        }

        /// <summary>
        /// Only the exception's Message text is kept; the exception type and stack trace are not
        /// published.
        /// </summary>
        public void ExceptionMsg(Exception e)
        {
            ErrorMessage msg = new ErrorMessage(ReferenceId, e.Message);
            Publish(msg);
        }

        public void NoAvailablePortsMsg()
        {
            NoAvailablePortsMessage msg = new NoAvailablePortsMessage(ReferenceId);
            Publish(msg);
        }

        public void ProgressMsg(int percentage, int currentPart = 1, int numParts = 1, string partName = "")
        {
            ProgressMessage msg = new ProgressMessage(ReferenceId, percentage, currentPart, numParts, partName);
            Publish(msg);
        }

        public void ModbusDataMsg(IDictionary<ushort, ushort> data)
        {
            ModbusDataMessage msg = new ModbusDataMessage(ReferenceId, data);
            Publish(msg);
        }

        public IDeviceDiscoverySend AutoScan { get { return this; } }

        public void AvailablePortsMsg(IEnumerable<string> portsToScan)
        {
            AutoScanAvailablePortsMessage msg = new AutoScanAvailablePortsMessage(ReferenceId, portsToScan);
            Publish(msg);
        }

        public void TryingComPortMsg(IConnectionParams paramsToTest)
        {
            AutoScanTryingPortMessage msg = new AutoScanTryingPortMessage(ReferenceId, paramsToTest);
            Publish(msg);
        }

        public void DeviceFoundMsg(IConnectionParams foundParams)
        {
            AutoScanDeviceFoundMessage msg = new AutoScanDeviceFoundMessage(ReferenceId, foundParams);
            Publish(msg);
        }

        public void DeviceNotFoundMsg(string comPort)
        {
            AutoScanDeviceNotFoundMessage msg = new AutoScanDeviceNotFoundMessage(ReferenceId, comPort);
            Publish(msg);
        }

        /// <summary>
        /// Every send method goes through here, so this is the single point where feedback leaves
        /// for the shared message service.
        /// </summary>
        internal void Publish(IMessageModel msg)
        {
            FactoryMessageService.Instance.Publish(msg);
        }
    }
}
