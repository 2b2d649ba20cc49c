namespace GARTENO.Device.Messages
{
    /// <summary>
    /// ReferenceId riservate per operazioni visibili solo al frontend.
    /// </summary>
    public static class KnownReferenceIds
    {
        /// <summary>
        /// Negative values are reserved so that they cannot clash with the ids the front end sends
        /// for its transactions.
        /// </summary>
        public const int Connect = -1;
        public const int Disconnect = -2;
        public const int AutoScan = -3;
    }
}
