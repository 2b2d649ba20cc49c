using System.Collections.Generic;
using System.Linq;
using GARTENO.Model;
using GARTENO.Model.Interfaces.MuxCycleEntry;
using GARTENO.Model.Interfaces.Report;
using GARTENO.Model.Messages.Reports;
using GARTENO.Model.Modbus;
using GARTENO.Model.MuxCycleEntry;
using GARTENO.Model.Report;
using Xunit;
using static GARTENO.Tests.ModelJobs.JobSteps;
using Names = GARTENO.Model.SystemNames.Messages.Model;
using Protocols = GARTENO.Model.SystemNames.Protocols;

namespace GARTENO.Tests.Model
{
    /// <summary>
    /// The report as the report panel gets it: CreateReport answered with ReportCreated for the
    /// configuration whose channels were edited through the bus.
    /// </summary>
    [Collection("Bus")]
    public class ReportTests : System.IDisposable
    {
        private readonly BusProbe _probe = new BusProbe(Names.Dupline.NewChannelStatus, Names.Reports.ReportCreated);

        public ReportTests() => FreshConfiguration();

        public void Dispose() => _probe.Dispose();

        private ReportCreatedMessage CreateReport()
        {
            BusProbe.Publish(new CreateReportMessage());
            return _probe.WaitFor<ReportCreatedMessage>();
        }

        private static IReportRegisterEntry Entry(ReportCreatedMessage report, int address) =>
            Assert.Single(report.ReportRegisterEntries, e => e.Address == address);

        [Fact]
        public void TheReportListsTheRegisterAndCoilEntriesOfTheConfigurationsProtocols()
        {
            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            Toggle(_probe, null, "A1", IoType.Input, FormulaType.LuxA);
            Toggle(_probe, Protocols.EightBit.Standard, "C1", IoType.Output);

            var report = CreateReport();

            // Analink on input A1: its raw byte, the inverted-bits copy and, having a formula, the converted word.
            var raw = Entry(report, 0x0008);
            Assert.Equal((IoType.Input, ReadWriteTypes.ReadOnly, (ushort)0x00FF), (raw.TableType, raw.ReadWriteType, Assert.Single(raw.Data).DataMask));
            Assert.Equal((ushort)0x00FF, Assert.Single(Entry(report, 0x0090).Data).DataMask);
            Assert.Equal(IoType.Input, Entry(report, 0x01E0).TableType);
            // 8-bit on output C: its raw byte, writeable; no formula, so no converted word.
            var eightBit = Entry(report, 0x0182);
            Assert.Equal((IoType.Output, ReadWriteTypes.ReadWrite), (eightBit.TableType, eightBit.ReadWriteType));
            Assert.DoesNotContain(report.ReportRegisterEntries, e => e.Address == 0x01B2);
            // The C-D output status word is only partly writeable now.
            Assert.Equal(ReadWriteTypes.ReadWrite | ReadWriteTypes.WritePartiallyAllowed, Entry(report, 0x0101).ReadWriteType);
            Assert.Equal(ReadWriteTypes.ReadWrite, Entry(report, 0x0100).ReadWriteType);

            // 128 coils A1..P8; the eight that the 8-bit protocol drives may not be written.
            Assert.Equal(128, report.ReportCoilEntries.Count());
            var locked = report.ReportCoilEntries.Where(c => c.ReadWriteType.HasFlag(ReadWriteTypes.WriteNotAllowed)).ToList();
            Assert.Equal(Enumerable.Range(1, 8).Select(i => "C" + i), locked.Select(c => c.Description));
            Assert.Equal(Enumerable.Range(16, 8).Select(i => (ushort)i), locked.Select(c => c.Address));
            Assert.Equal(new[] { 0xFF, 0xFF, 0x00, 0xFF }, report.ReportCoilWriteMask.Take(4));
        }

        [Fact]
        public void AProtocolAddedAfterAReportShowsInTheNextAndSharesItsWord()
        {
            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            CreateReport();

            Toggle(_probe, Protocols.Analink.Standard, "A2", IoType.Input);
            var report = CreateReport();

            // A1 and A2 share the word at 0x08: one row with the low and the high byte.
            Assert.Equal(new ushort[] { 0x00FF, 0xFF00 }, Entry(report, 0x0008).Data.Select(d => d.DataMask));
            Assert.Single(Entry(report, 0x0091).Data);
        }

        [Fact]
        public void TheEm24CounterListsATwoWordEntryPerEm24MuxValueAndFollowsTheirChange()
        {
            Toggle(_probe, Protocols.Em24.Counter, "C1", IoType.Input);
            IList<IMuxCycleEntry> Spots(params int[] values) =>
                values.Select(v => (IMuxCycleEntry)new Em24MuxCycleEntry { Type = MuxCycleType.SpotValue, SpotValue = v }).ToList();
            Cfg.UserSettings.Em24MuxCycleValues = Spots(2, 5);
            var report = CreateReport();

            IEnumerable<int> Counters() => report.ReportRegisterEntries.Where(e => e.Address >= 0x4F0 && e.Address < 0x5F0 && e.NumWords == 2).Select(e => (int)e.Address);
            Assert.Equal(new[] { 0x4F4, 0x4FA }, Counters());
            // The shared EM24 word gets the reset-counters byte.
            Assert.Contains(Entry(report, 0x05F0).Data, d => d.DataMask == 0x00FF);

            Cfg.UserSettings.Em24MuxCycleValues = Spots(7);
            report = CreateReport();
            Assert.Equal(new[] { 0x4FE }, Counters());
        }

        [Fact]
        public void LiveDataBlocksKeepTheEndOfALongRangeThatHoldsAShorterOne()
        {
            var blocks = ModbusRangeOptimizer.RangesToDataBlocks(new Dictionary<int, int> { [0] = 100, [10] = 20 });
            Assert.Equal(new Dictionary<int, int> { [0] = 100 }, blocks);
        }
    }
}
