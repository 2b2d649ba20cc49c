/*
 * A protocol lock whose reason is counter multiplexing. It shares the protocol asset type with the
 * other protocol locks.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Locks
{
    internal class ProtocolCounterMuxLock : AssetLockBase
    {
        public override string SystemName => "GARTENO.Model.Lock.Types.ProtocolCounterMux";

        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Protocol";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.CounterMux";
        public ProtocolCounterMuxLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            // Overrides the base's starting count of one with the caller's count.
            LockCounter = lockCounter;
        }
    }
}
