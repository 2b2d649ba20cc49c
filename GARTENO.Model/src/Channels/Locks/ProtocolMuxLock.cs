/*
 * A protocol lock whose reason is multiplexing, under the shared protocol asset type.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Locks
{
    internal class ProtocolMuxLock : AssetLockBase
    {
        public override string SystemName => "GARTENO.Model.Lock.Types.ProtocolMux";

        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Protocol";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.Mux";
        public ProtocolMuxLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            // Overrides the base's starting count of one, so a lock can start with several holds.
            LockCounter = lockCounter;
        }
    }
}
