/*
 * Pair of report messages: a request with no payload, and an internally built reply whose register
 * entries, coil entries and coil write mask come from IReportSettings.
 */
using System.Collections.Generic;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Report;

namespace GARTENO.Model.Messages.Reports
{
    public class CreateReportMessage: IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Reports.CreateReport";
    }

    public class ReportCreatedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Reports.ReportCreated";
       
        public IEnumerable<IReportRegisterEntry> ReportRegisterEntries { get; protected set; }
        public IEnumerable<IReportCoilEntry> ReportCoilEntries { get; protected set; }
        public IList<int> ReportCoilWriteMask { get; protected set; }

        /// <summary>
        /// The reply shares the settings' collections and does not copy them.
        /// ReportSettings.UpdateFrom assigns freshly built entry lists rather than changing
        /// existing ones, so a reply already sent keeps the entries it was given. A null argument
        /// throws here.
        /// </summary>
        internal ReportCreatedMessage(IReportSettings reportSettings)
        {
            ReportRegisterEntries = reportSettings.ReportRegisterEntries;
            ReportCoilEntries = reportSettings.ReportCoilEntries;
            ReportCoilWriteMask = reportSettings.ReportCoilWriteMask;
        }
    }
}
