/*
 * Boolean settings that name themselves after the DoubleScan option.
 */
namespace GARTENO.Model.Management.Settings
{
    internal class DoubleScanOptionSettings : BooleanOptionSettings
    {
        public DoubleScanOptionSettings(bool value = false) : base(value)
        {
            SystemName = "GARTENO.Model.Options.DoubleScan";
        }
    }
}
