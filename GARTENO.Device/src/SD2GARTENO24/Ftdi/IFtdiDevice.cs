/*
 * Device contract: connect, look up its COM port, set port parameters, and force an Stm32 mode or
 * reset it.
 */
namespace GARTENO.Device.SD2GARTENO24.Ftdi
{
    internal interface IFtdiDevice
    {
        string SerialNumber { get; }

        string Description { get; }

        bool Connect();

        void Disconnect();

        string GetComPort(bool autoConnect = false);

        bool SetComPortParams(IFtdiPortParams portParams);

        void ForceStm32Mode(Stm32Mode mode);

        void ResetStm32();
    }
}
