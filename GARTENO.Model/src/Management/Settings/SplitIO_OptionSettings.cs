/*
 * Boolean settings that name themselves after the SplitIO option.
 */
namespace GARTENO.Model.Management.Settings
{
    internal class SplitIO_OptionSettings : BooleanOptionSettings
    {
        public SplitIO_OptionSettings(bool value = false) : base(value)
        {
            SystemName = "GARTENO.Model.Options.SplitIO";
        }
    }
}
