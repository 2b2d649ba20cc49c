/*
 * Data-less request to list COM ports, run on a new task.
 */
namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class GetAutoScanPortsToken: IActionToken, IAsyncTaskActionToken
    {
    }
}
