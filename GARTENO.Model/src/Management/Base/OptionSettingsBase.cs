/*
 * Settings base whose copy is a shallow MemberwiseClone followed by CopyFrom. CopyFrom sets
 * SystemName and then calls OnCopyFrom, so a subclass can copy its own fields.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Contains settings used for selecting and applying rules
    /// </summary>
    public abstract class OptionSettingsBase : IAssetSettings
    {
        #region ABSTRACT PROPERTIES

        public abstract string SystemName { get; protected set; }

        #endregion

        #region ABSTRACT METHODS

        public abstract bool EqualsTo(IAssetSettings otherSettings);

        #endregion

        #region PROTECTED METHODS

        public void CopyFrom(IAssetSettings otherSettings)
        {
            // A null source leaves these settings unchanged.
            if (otherSettings == null) return;

            SystemName = otherSettings.SystemName;
            OnCopyFrom(otherSettings);
        }

        protected virtual void OnCopyFrom(IAssetSettings otherSettings)
        {
            // Do nothing
        }

        #endregion

        #region PUBLIC METHODS

        public IAssetSettings GetCopy()
        {
            // MemberwiseClone copies fields shallowly. Calling CopyFrom on the copy then runs any
            // subclass OnCopyFrom override.
            var copy = (IAssetSettings)this.MemberwiseClone();
            copy.CopyFrom(this);
            return copy;
        }

        #endregion

    }
}
