using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Base
{
    // Base Class for Settings for Asset/Rule/Apply
    public abstract class OptionSettingsBase : IAssetSettings
    {
        public abstract string SystemName { get; protected set; }

        // Check to see if this settings object matches another one (used to limit to the correct settings type)
        public abstract bool EqualsTo(IAssetSettings otherSettings);

        // Copy, Equals, and GetCopy
        public void CopyFrom(IAssetSettings otherSettings)
        {
            // Only SystemName is copied here. Subclasses copy their own fields in OnCopyFrom.
            if (otherSettings == null)
                return;
            SystemName = otherSettings.SystemName;
            OnCopyFrom(otherSettings);
        }

        protected virtual void OnCopyFrom(IAssetSettings otherSettings)
        { }

        public IAssetSettings GetCopy()
        {
            // MemberwiseClone keeps the runtime type, and CopyFrom then fills in the fields that
            // depend on the subclass.
            var copy = (IAssetSettings)MemberwiseClone();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
