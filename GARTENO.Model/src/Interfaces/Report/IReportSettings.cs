/*
 * Report content: register entries, coil entries and a coil write mask as a list of ints, which
 * UpdateFrom refreshes from an IConfiguration.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Configuration;

namespace GARTENO.Model.Interfaces.Report {
    internal interface IReportSettings {
        IEnumerable<IReportRegisterEntry> ReportRegisterEntries { get; }
        IEnumerable<IReportCoilEntry> ReportCoilEntries { get; }
        IList<int> ReportCoilWriteMask { get; }
        void UpdateFrom(IConfiguration configuration);
    }
}
