/*
 * A register write that Device routes to the pass-key-bracketed configuration strategy, queued on
 * the background worker.
 */
using System.Collections.Generic;

namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class DownloadConfigurationToken : WriteModbusToken, IBackgroundActionToken
    {
        public DownloadConfigurationToken(IDictionary<ushort, ushort> cfgToDownload) : base(cfgToDownload)
        { }
    }
}
