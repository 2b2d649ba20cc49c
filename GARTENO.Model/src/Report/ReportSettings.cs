/*
 * Caches report register entries, coil entries and a coil write mask built from a configuration.
 * UpdateFrom builds three key strings: the channel manager's ChannelsGuid, and ToGuid of each of
 * the two mux cycle settings. It rebuilds all three results only when an entry list is missing, or
 * when a key is empty or differs from the last one stored.
 */
using System.Collections.Generic;
using System.Linq;
using GARTENO.Localization.Keys;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.Report;
using GARTENO.Model.Report.Entries;

namespace GARTENO.Model.Report
{
    internal class ReportSettings : IReportSettings
    {
        /// <summary>
        /// Each of these fields holds the key seen at the last rebuild. They start null, so the
        /// first UpdateFrom always rebuilds.
        /// </summary>
        private string m_lastChannelsGuid;
        private string m_lastMuxGuid;
        private string m_lastEm24Guid;
        
        #region IReportSettings implementation
        public IEnumerable<IReportRegisterEntry> ReportRegisterEntries { get; private set; }
        public IEnumerable<IReportCoilEntry> ReportCoilEntries { get; private set; }
        public IList<int> ReportCoilWriteMask { get; private set; }

        public void UpdateFrom(IConfiguration configuration)
        {
            string channelsGuid = configuration.ChannelManager.ChannelsGuid;
            string muxGuid = ConfigurationReport.ToGuid(configuration.UserSettings.MuxCycleValues);
            string em24Guid = ConfigurationReport.ToGuid(configuration.UserSettings.Em24MuxCycleValues);

            // Example: if only Em24MuxCycleValues changes, em24Guid differs and everything is
            // rebuilt. With identical non-empty keys and existing entry lists, the call returns
            // without doing any work.
            bool needsUpdate = ReportRegisterEntries == null || ReportCoilEntries == null
                || string.IsNullOrEmpty(m_lastChannelsGuid) || m_lastChannelsGuid != channelsGuid
                || string.IsNullOrEmpty(m_lastMuxGuid) || m_lastMuxGuid != muxGuid
                || string.IsNullOrEmpty(m_lastEm24Guid) || m_lastEm24Guid != em24Guid;

            if (!needsUpdate)
            {
                return;
            }

            // The keys are stored before the rebuild, so the next call compares against the inputs
            // just used.
            m_lastChannelsGuid = channelsGuid;
            m_lastMuxGuid = muxGuid;
            m_lastEm24Guid = em24Guid;

            // ToList builds each entry sequence once, so the mask built from ReportCoilEntries
            // below and all later readers see the same items.
            ReportRegisterEntries = ConfigurationReport.ToReportRegisterEntries(configuration).ToList();
            ReportCoilEntries = ConfigurationReport.ToReportCoilEntries(configuration).ToList();
            ReportCoilWriteMask = ConfigurationReport.ToReportCoilEnabledBitMask(ReportCoilEntries);
        }
        #endregion IReportSettings implementation
    }
}
