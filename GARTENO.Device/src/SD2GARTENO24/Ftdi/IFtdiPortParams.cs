/*
 * Port settings as raw numbers: baud rate, word length, stop bits and parity.
 */
namespace GARTENO.Device.SD2GARTENO24.Ftdi
{
    internal interface IFtdiPortParams
    {
        uint BaudRate { get; }
        byte WordLength { get; }
        byte StopBits { get; }
        byte Parity { get; }
    }
}
