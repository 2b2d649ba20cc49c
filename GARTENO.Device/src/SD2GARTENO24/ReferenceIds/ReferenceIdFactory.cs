/*
 * Assigns reference ids to action tokens: null gets NotExecuted, and connect, disconnect and
 * auto-scan tokens get fixed known ids. Every other token takes the next number from a static
 * counter starting at 1.
 */
namespace GARTENO.Device.SD2GARTENO24.ReferenceIds
{
    internal static class ReferenceIdFactory
    {
        private static int _nextId = 1;

        public static int GetReferenceIdFor(IActionToken token)
        {
            if (token == null)
                return KnownReferenceIds.NotExecuted;

            if (token is GARTENO.Device.SD2GARTENO24.Tokens.ConnectToken)
                return KnownReferenceIds.Connect;

            if (token is GARTENO.Device.SD2GARTENO24.Tokens.DisconnectToken)
                return KnownReferenceIds.Disconnect;

            if (token is GARTENO.Device.SD2GARTENO24.Tokens.AutoScanToken)
                return KnownReferenceIds.AutoScan;

            return _nextId++;
        }

    }
}
