/*
 * Plain data shape for the XML driver settings: configuration name, version and a numeric GUID,
 * plus its GUID history and four lists of variables grouped by kind (Em24, formula, realtime word
 * and realtime bit).
 */
using GARTENO.Model.Serialization.V1.XmlDriver;
using System.Collections.Generic;

namespace GARTENO.Model.Serialization.V1
{
    internal class XmlDriverSerializer
    {
        public string DriverConfigName { get; set; } // driver configuration name
        public string DriverVersion { get; set; } // driver configuration version
        public long DriverGuid { get; set; }

        public IEnumerable<GuidHistoryItemSerializer> GuidHistory { get; set; }
        public IEnumerable<Em24VariableSerializer> Em24Vars { get; set; }
        public IEnumerable<FormulaVariableSerializer> FormulaVars { get; set; }
        public IEnumerable<RealtimeWordVariableSerializer> RealtimeWordVars { get; set; }
        public IEnumerable<RealtimeBitVariableSerializer> RealtimeBitVars { get; set; }
    }
}
