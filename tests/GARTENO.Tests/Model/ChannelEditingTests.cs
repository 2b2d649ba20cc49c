/*
 * Drives channel editing over the bus the way the channels panel does, then checks the channel
 * manager's state. xUnit builds a new instance per test, so each test starts from the
 * constructor's FreshConfiguration and reads channels through the State helper. A BusProbe
 * subscribed to the answer names collects the replies. A selection message is answered with an
 * AssetCanBeApplied message, and a toggle message with a NewChannelStatus message. The tests cover
 * a single Analink input, an eight-bit protocol that claims eight outputs and reserves their
 * inputs, and a rule that refuses a protocol on a taken channel.
 */
using System.Linq;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model;
using GARTENO.Model.Channels;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Messages;
using GARTENO.Model.Messages.Dupline;
using Xunit;
using static GARTENO.Tests.ModelJobs.JobSteps;
using Protocols = GARTENO.Model.SystemNames.Protocols;

namespace GARTENO.Tests.Model
{
    /// <summary>
    /// Channel editing as the channels panel drives it: selection and toggle messages on the bus,
    /// answered by the configuration's channel manager.
    /// </summary>
    [Collection("Bus")]
    public class ChannelEditingTests
    {
        private readonly IChannelManager _manager;

        public ChannelEditingTests()
        {
            FreshConfiguration();
            // The manager is read after FreshConfiguration has run, so it belongs to the
            // configuration this test uses.
            _manager = Cfg.ChannelManager;
        }

        private IChannelState State(char group, int index, IoType type) =>
            _manager.GetChannelState(new ChannelIdentifier(group, index, type));

        [Fact]
        public void SelectingInputA1AndTogglingAnalinkAppliesItToThatChannel()
        {
            using var probe = new BusProbe(SystemNames.Messages.Model.AssetCanBeApplied, SystemNames.Messages.Model.Dupline.NewChannelStatus);

            BusProbe.Publish(new SelectionChangedMessage(new[] { "A1" }, IoType.Input));
            // The selection must first be answered with Analink standard marked as applicable to
            // A1.
            Assert.True(probe.WaitFor<AssetCanBeAppliedMessage>().AssetCanBeAppliedMap[Protocols.Analink.Standard]);

            BusProbe.Publish(new ToggleAssetMessage(Protocols.Analink.Standard, new[] { "A1" }, IoType.Input));
            var status = probe.WaitFor<NewChannelStatusMessage>();

            // Only A1 changed, so the status carries exactly one channel state, and it must name
            // A1, input and Analink standard.
            var a1 = Assert.Single(status.NewChannelStates);
            Assert.Equal(("A1", IoType.Input, Protocols.Analink.Standard), (a1.ChannelName, a1.ChannelType, a1.ActiveProtocol));
            Assert.Equal(Protocols.Analink.Standard, State('A', 1, IoType.Input).ActiveProtocol);
            // Neither the output side of A1 nor the neighbouring input A2 may be touched.
            Assert.False(State('A', 1, IoType.Output).HasProtocolSet());
            Assert.False(State('A', 2, IoType.Input).HasProtocolSet());
        }

        [Fact]
        public void EightBitProtocolOnOutputC1TakesC1ToC8AndLocksTheInputsItReserves()
        {
            using var probe = new BusProbe(SystemNames.Messages.Model.Dupline.NewChannelStatus);

            // Toggle publishes the toggle and returns the status message it led to, which is
            // checked at the end.
            var status = Toggle(probe, Protocols.EightBit.Standard, "C1", IoType.Output);

            for (int i = 1; i <= 8; i++)
            {
                var output = State('C', i, IoType.Output);
                Assert.Equal(Protocols.EightBit.Standard, output.ActiveProtocol);
                Assert.Contains(output.LockedAssets, l => l.AssetName == SystemNames.Lock.AssetTypes.Group);
                var input = State('C', i, IoType.Input);
                // Each input C1 to C8 is locked by the SplitIO option, has that option switched on
                // and carries no protocol.
                Assert.Contains(input.LockedAssets, l => l.AssetName == SystemNames.Options.SplitIO);
                Assert.True(input.ExtractOptionStatus(SystemNames.Options.SplitIO));
                Assert.False(input.HasProtocolSet());
            }
            // D1 lies just past the eight-channel block and stays free on both its output and its
            // input.
            Assert.False(State('D', 1, IoType.Output).HasProtocolSet());
            Assert.Empty(State('D', 1, IoType.Input).LockedAssets);
            Assert.Equal("C1-C8", Assert.Single(_manager.Groups).GroupRange.ToString());

            // The panel hears of every channel it changed: the eight outputs and the eight inputs.
            Assert.Equal(16, status.NewChannelStates.Count());
            // The eight reserved inputs must report SplitIO as on in the status.
            Assert.All(status.NewChannelStates.Where(s => s.ChannelType == IoType.Input), s => Assert.True(s.OptionStatus[SystemNames.Options.SplitIO]));
        }

        [Fact]
        public void ProtocolRefusedByARuleGivesTheRuleErrorAndChangesNothing()
        {
            using var probe = new BusProbe(SystemNames.Messages.Model.AssetCanBeApplied, SystemNames.Messages.Model.Dupline.NewChannelStatus);
            Toggle(probe, Protocols.EightBit.Standard, "C1", IoType.Output);
            // This pending answer is consumed so that the next WaitFor returns the answer to the
            // C3 selection.
            probe.WaitFor<AssetCanBeAppliedMessage>(); // the answer for C1 after the toggle
            // A snapshot of all channel states, compared afterwards to show that asking about C3
            // changed nothing.
            var before = _manager.GetChannelGuidString();

            BusProbe.Publish(new SelectionChangedMessage(new[] { "C3" }, IoType.Output));
            var answer = probe.WaitFor<AssetCanBeAppliedMessage>();

            Assert.False(answer.AssetCanBeAppliedMap[Protocols.Analink.Standard]);

            // The expected error is the localized "channel is not free" text with C3 filled in.
            var expected = Keys.Windows.ChannelsPanel.CantApplySettingBecause.ChannelIsNotFree.LocalizeWithParam("C3");
            Assert.Equal(new[] { expected }, answer.AssetErrorsMap[Protocols.Analink.Standard].ToArray());
            Assert.Equal(before, _manager.GetChannelGuidString());
            Assert.Equal(Protocols.EightBit.Standard, State('C', 3, IoType.Output).ActiveProtocol);
            Assert.DoesNotContain(Protocols.Analink.Standard, State('C', 3, IoType.Output).Assets);
        }
    }
}
