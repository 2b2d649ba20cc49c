using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Settings
{
    /// <summary>
    /// Defines the settings values for channel options: a boolean holder with fixed-name DoubleScan
    /// and SplitIO subclasses, and a holder for a FormulaType. Equality and copying look only at
    /// Value and accept only the same holder type, so a DoubleScan and a SplitIO setting with the
    /// same Value compare equal.
    /// </summary>
    public class BooleanOptionSettings : OptionSettingsBase
    {
        /// <summary>
        /// Left null on a plain BooleanOptionSettings; only the subclasses set it.
        /// </summary>
        public override string SystemName { get; protected set; }

        public BooleanOptionSettings(bool value = false)
        {
            Value = value;
        }

        public bool Value { get; set; }

        public override bool EqualsTo(IAssetSettings otherSettings)
        {
            var other = otherSettings as BooleanOptionSettings;
            if (other == null) return false;
            return this.Value == other.Value;
        }

        /// <summary>
        /// Settings of another type are ignored, leaving Value unchanged.
        /// </summary>
        protected override void OnCopyFrom(IAssetSettings otherSettings)
        {
            var other = otherSettings as BooleanOptionSettings;
            if (other == null) return;
            Value = other.Value;
        }
    }

    internal class DoubleScanOptionSettings : BooleanOptionSettings
    {
        public DoubleScanOptionSettings(bool value = false) : base(value)
        {
            SystemName = "GARTENO.Model.Options.DoubleScan";
        }
    }

    public class FormulaOptionSettings : OptionSettingsBase
    {
        public override string SystemName { get; protected set; }

        public FormulaOptionSettings(FormulaType value = FormulaType.NoFormula)
        {
            // This name is the key that ExtractFormulaType looks up in the channel's asset
            // settings.
            SystemName = "GARTENO.Model.Formulas.Generic";
            Value = value;
        }

        public FormulaType Value { get; set; }

        public override bool EqualsTo(IAssetSettings otherSettings)
        {
            var other = otherSettings as FormulaOptionSettings;
            if (other == null) return false;
            return this.Value == other.Value;
        }

        protected override void OnCopyFrom(IAssetSettings otherSettings)
        {
            var other = otherSettings as FormulaOptionSettings;
            if (other == null) return;
            Value = other.Value;
        }
    }

    internal class SplitIO_OptionSettings : BooleanOptionSettings
    {
        public SplitIO_OptionSettings(bool value = false) : base(value)
        {
            SystemName = "GARTENO.Model.Options.SplitIO";
        }
    }
}
