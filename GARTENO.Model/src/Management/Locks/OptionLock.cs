/*
 * Lock for a named option. Its asset name is the option system name passed in, not the fixed type
 * constant that the base constructor receives.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Locks
{
    /// <summary>
    /// Used to mark asset as locked
    /// </summary>
    internal class OptionLock : AssetLockBase
    {
        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Option";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.AnyReason";

        public OptionLock(string optionSysName, IAssetSettings optionSettings = null, int lockCounter = 1) : base(AssetLockType, AssetLockReason, optionSettings)
        {
            // This overwrites the AssetLockType value that the base constructor stored.
            AssetName = optionSysName;
            LockCounter = lockCounter;
        }

        #region Properties

        public override string SystemName => "GARTENO.Model.Lock.Types.Option";

        #endregion
    }
}
