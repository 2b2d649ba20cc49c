/*
 * Reserved reference ids: zero marks an action that was not executed, and the negative values tag
 * connect, disconnect and auto-scan.
 */
namespace GARTENO.Device.SD2GARTENO24.ReferenceIds
{
    public static class KnownReferenceIds
    {
        public const int NotExecuted = 0;
        public const int Connect = -1;
        public const int Disconnect = -2;
        public const int AutoScan = -3;
    }
}
