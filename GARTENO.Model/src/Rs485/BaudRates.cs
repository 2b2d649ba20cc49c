/*
 * RS-485 line speeds. Each member's value equals the rate in its name, from 2400 to 115200.
 */
namespace GARTENO.Model.Rs485
{
    public enum BaudRates
    {
        _2400 = 2400,
        _4800 = 4800,
        _9600 = 9600,
        _19200 = 19200,
        _38400 = 38400,
        _57600 = 57600,
        _115200 = 115200
    }
}
