/*
 * Holds settings made of one boolean Value, compared and copied by value. SystemName is not set
 * here; subclasses assign it.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Settings
{
    public class BooleanOptionSettings : OptionSettingsBase
    {
        public override string SystemName { get; protected set; }

        public BooleanOptionSettings(bool value = false)
        {
            Value = value;
        }

        public bool Value { get; set; }

        public override bool EqualsTo(IAssetSettings otherSettings)
        {
            // Any BooleanOptionSettings passes this check, so a DoubleScan and a SplitIO settings
            // object with the same Value count as equal.
            if (!(otherSettings is BooleanOptionSettings settings))
                return false;

            return Value == settings.Value;
        }

        protected override void OnCopyFrom(IAssetSettings otherSettings)
        {
            // Settings of another type are ignored and leave Value unchanged.
            if (!(otherSettings is BooleanOptionSettings settings))
                return;

            Value = settings.Value;
        }
    }
}
