/*
 * Holds a FormulaType value for the generic formula option, compared and copied by value.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Settings
{
    public class FormulaOptionSettings : OptionSettingsBase
    {
        public override string SystemName { get; protected set; }

        public FormulaOptionSettings(FormulaType value = FormulaType.NoFormula)
        {
            SystemName = "GARTENO.Model.Formulas.Generic";
            Value = value;
        }

        public FormulaType Value { get; set; }

        public override bool EqualsTo(IAssetSettings otherSettings)
        {
            // Any object that is not FormulaOptionSettings, null included, is not equal.
            if (!(otherSettings is FormulaOptionSettings settings))
                return false;

            return Value == settings.Value;
        }

        protected override void OnCopyFrom(IAssetSettings otherSettings)
        {
            // Settings of another type are ignored and leave Value unchanged.
            if (!(otherSettings is FormulaOptionSettings settings))
                return;

            Value = settings.Value;
        }
    }
}
