/*
 * Pairs an operation id with the callbacks to run when a device operation starts, reports
 * progress, returns data, stops or fails.
 */
using System;
using GARTENO.Device;
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Params;

namespace GARTENO.Model.GartenoDevice
{
    class GartenoOperationData
    {
        public int Id;
        public Action<IFeedbackMessage> StartAction;
        public Action<IProgressMessage> ProgressAction;
        public Action<IDataMessage> DataAction;
        public Action<IFeedbackMessage> StopAction;
        public Action<IErrorMessage> ErrorAction;
    }
}
