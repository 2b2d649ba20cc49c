/*
 * Requests a probe of one COM port; as a task token it runs on a new task.
 */
namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class AutoScanToken : IActionToken, IAsyncTaskActionToken
    {
        public string ComPort { get; private set; }

        public AutoScanToken(string comport)
        {
            this.ComPort = comport;
        }
    }
}
