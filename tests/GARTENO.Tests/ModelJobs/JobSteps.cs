using GARTENO.Model;
using GARTENO.Model.Configuration;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Messages;
using GARTENO.Model.Messages.Dupline;
using GARTENO.Model.Passwords;
using GARTENO.Tests.Model;

namespace GARTENO.Tests.ModelJobs
{
    /// <summary>
    /// The steps the panels take before a job: a fresh configuration, and channel edits through the bus.
    /// </summary>
    internal static class JobSteps
    {
        public static IConfiguration Cfg => Configuration.Instance;

        public static void FreshConfiguration()
        {
            ConfigurationCreator.CreateConfiguration();
            Cfg.Reset();
            PasswordKeeper.Instance.Reset();
        }

        /// <summary>
        /// Selects the channel and toggles the asset on it, as the channels panel does, and returns the
        /// channel manager's answer; the probe must listen to NewChannelStatus.
        /// </summary>
        public static NewChannelStatusMessage Toggle(BusProbe probe, string asset, string channel, IoType type, FormulaType? formula = null)
        {
            BusProbe.Publish(new SelectionChangedMessage(new[] { channel }, type));
            BusProbe.Publish(formula == null
                ? new ToggleAssetMessage(asset, new[] { channel }, type)
                : new ToggleOrReplaceFormulaMessage(new[] { channel }, type) { FormulaType = formula.Value });
            return probe.WaitFor<NewChannelStatusMessage>();
        }
    }
}
