/*
 * Updates a board's STM32 firmware from a HEX file. OnExecute closes any open Modbus connection
 * and picks the first listed FTDI device, optionally the one on a requested COM port. It switches
 * that device into bootloader mode and runs UpdateFirmware. Whether or not the update succeeds,
 * the device then leaves bootloader mode and the earlier connection is reopened with its saved
 * parameters. UpdateFirmware runs a fixed chain: load file, boot, remove read and write
 * protection, erase, write and optionally verify. Each step throws on failure and reports
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Device.Params;
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Ftdi;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.ReferenceIds;
using GARTENO.Device.SD2GARTENO24.Stm32;
using GARTENO.Device.SD2GARTENO24.Tokens;
using GARTENO.Device.Messages.Helpers;
using FTD2XX_NET;
using static FTD2XX_NET.FTDI;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    internal class UpdateFirmwareStrategy : BaseDeviceStrategy<ActionContainer<UpdateFirmwareToken>, UpdateFirmwareToken> 
    {
        public UpdateFirmwareStrategy(IDeviceInternal device) : base(device) { }

        protected override void OnExecute(ActionContainer<UpdateFirmwareToken> container)
        {
            // Read before disconnecting and reused in the finally block to reconnect; when null,
            // no reconnection is attempted.
            var resetParams = Device.Modbus.Params;

            // deve disconnettere la porta corrente
            if(Device.Modbus.IsConnected)
            {
                var disconnectToken = new ActionContainer<DisconnectToken>(DeviceTokenFactory.GetDisconnectionToken() as DisconnectToken, KnownReferenceIds.Disconnect, ActionFeedback.All);

                var disc = new DisconnectStrategy(Device);
                disc.Execute(disconnectToken);
            }

            // deve trovare una porta su cui programmare
            var devices = FtdiDevice.GetAvailableSd2Garteno24Devices();
            if (!String.IsNullOrEmpty(container.Action.SpecificComPort))
            {
                // GetComPort(true) must equal the requested port string exactly; with no port
                // given, the first listed device is used.
                devices = devices.Where(x => x.GetComPort(true) == container.Action.SpecificComPort);
            }
            var listedDevice =devices.FirstOrDefault(); 
            if (listedDevice == null)
            {
                FeedbackHelper.Send.NoAvailablePortsMsg();
                return;
            }

            // From here on, the finally block always takes the device back out of update mode.
            var updateDeviceParams = listedDevice.PrepareForStm32FwUpdate();
            try
            {
                UpdateFirmware(updateDeviceParams, container.Action.HexFilePath, container.Action.CheckMemoryAfterWrite);
            }
            finally
            {
                // Also when the update fails (its error still reaches the caller): the board leaves
                // its bootloader and the connection of before is reopened.
                listedDevice.ExitStm32FwUpdateMode();

                if (resetParams != null)
                {
                    var connectToken = new ActionContainer<ConnectToken>(DeviceTokenFactory.GetConnectionToken(resetParams) as ConnectToken, KnownReferenceIds.Connect, ActionFeedback.All);

                    var con = new ConnectStrategy(Device);
                    con.Execute(connectToken);
                }
            }
        }

        private void UpdateFirmware(IConnectionParams updateParams, string hexFilePath, bool checkMemory)
        {
            var target = new Stm32f10xxx();
            // Part names line up with the GotoNextPart calls below, one per finished step; Check
            // Memory is a part only when verification is requested.
            var stepList = new List<string>() { "Load File", "Prepare", "Erase Memory", "Write Memory" };
            if(checkMemory) stepList.Add("Check Memory");
            var progressHelper = ProgressHelper.CreateFrom(FeedbackHelper);
            progressHelper.SetParts(stepList);

            var firmware = new IntelHexFile();
            // The file is parsed before the bootloader port is opened, so a bad file fails without
            // any traffic to the target.
            if (!firmware.LoadHexFile(hexFilePath))
            {
                throw new Exception("Error loading firmware file");

            }
            progressHelper.GotoNextPart();

            target.OpenConnection(updateParams.ComPort, updateParams.BaudRate, updateParams.Parity, (int)updateParams.DataBits, updateParams.StopBits, 5);
            try
            {
                if (!target.Boot())
                {
                    throw new Exception("Error init");
                }

                // Percentages here are within the Prepare part, after boot and after read
                // unprotect.
                progressHelper.NotifyPercentage(33);

                if (!target.ReadoutUnprotect_Command())
                {

                    throw new Exception("Error disabling read protection");
                }

                progressHelper.NotifyPercentage(66);

                if (!target.WriteUnprotect_Command())
                {

                    throw new Exception("Error disabling write protection");
                }
                progressHelper.GotoNextPart();

                if (!target.EraseMemory_Command(255))
                {

                    throw new Exception("Error erasing memory");
                }
                progressHelper.GotoNextPart();

                if (!target.WriteFirmwareInMemory(firmware, progressHelper))
                {
                    throw new Exception("Error writing firmware");

                }

                progressHelper.GotoNextPart();

                if (checkMemory)
                {
                    if (!target.ReadAndCheckMemoryAgainst(firmware, progressHelper))
                        throw new Exception("Error reading firmware");

                    progressHelper.GotoNextPart();
                }
            }
            finally
            {
                // Closed whichever step failed, before the caller's finally exits update mode.
                target.CloseConnection();
            }
        }
    }
}
