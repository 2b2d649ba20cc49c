/*
 * Settings for an XML driver configuration: its name, its version and a long guid with a history
 * of earlier guids, plus the last configuration guid as a string and four variable lists. Change
 * tracking comes from IChangesTracker. Two operations take channel ranges grouped under string
 * keys, together with a configuration guid, and either force a rebuild of the variable lists or
 * update them.
 */
#region using

using System.Collections.Generic;
using GARTENO.Model.Interfaces.Channels;

#endregion

namespace GARTENO.Model.Interfaces.XmlDriver
{
    public interface IXmlDriverSettings : IChangesTracker
    {
        string DriverConfigName { get; set; }
        string DriverVersion { get; set; }
        long DriverGuid { get; set; }
        IEnumerable<IGuidHistoryItem> DriverGuidHistory { get; set; }
        void CreateNewGuid();
        void AddGuidToHistory(long guid);
        void DeleteGuidFromHistory(long guid);

        string LastCfgGuid { get; set; }

        IList<IEm24Variable> Em24Vars { get; set; }
        IList<IFormulaVariable> FormulaVars { get; set; }
        IList<IRealtimeBitVariable> RealtimeBitVars { get; set; }
        IList<IRealtimeWordVariable> RealtimeWordVars { get; set; }

        void ForceRebuild(IDictionary<string, IEnumerable<IChannelRange>> protocolRanges, string cfgGuid);
        void UpdateVarLists(IDictionary<string, IEnumerable<IChannelRange>> protocolRanges, string cfgGuid);
    }
}
