/*
 * The modes ForceStm32Mode can set: Boot or Run.
 */
namespace GARTENO.Device.SD2GARTENO24.Ftdi
{
    internal enum Stm32Mode
    {
        Boot,
        Run
    }
}
