/*
 * Carries the hex file path and target COM port for a firmware update run on a new task.
 * CheckMemoryAfterWrite defaults to true.
 */
namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class UpdateFirmwareToken : IActionToken, IAsyncTaskActionToken
    {
        public string HexFilePath { get; set; }
        public bool CheckMemoryAfterWrite { get; set; } = true;
        public string SpecificComPort { get; set; }

        public UpdateFirmwareToken(string path, string specificComPort)
        {
            HexFilePath = path;
            SpecificComPort = specificComPort;
        }
    }
}
