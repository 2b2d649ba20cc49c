/*
 * Public entry point: callers pass an action token to Execute and get an int back.
 */
namespace GARTENO.Device
{
    public interface IDevice
    {
        int Execute(IActionToken action);
    }
}
