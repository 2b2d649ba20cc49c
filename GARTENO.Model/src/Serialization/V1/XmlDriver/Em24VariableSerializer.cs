/*
 * Saved form of one Em24 variable: publish and manual-add flags, name, current and original
 * channel ranges, variable type, address, measure type, subtype and range, formula and publish
 * mode.
 */
using GARTENO.Model.XmlDriver.Variables;
using GARTENO.Model.XmlDriver.Variables.Em24;

namespace GARTENO.Model.Serialization.V1.XmlDriver
{
    internal class Em24VariableSerializer
    {
        public bool ShouldBePublished { get; set; }
        public bool IsManuallyAdded { get; set; }
        public string Em24Name { get; set; }
        public ChannelRangeSerializer ChannelsRange { get; set; }
        /// <summary>
        /// Held as a separate object from ChannelsRange, so the two ranges are saved independently
        /// of each other.
        /// </summary>
        public ChannelRangeSerializer OriginalChannelsRange { get; set; }
        public VarTypes VarType { get; set; }
        public int Address { get; set; }
        public MeasureTypes MeasureType { get; set; }
        public MeasureSubTypes MeasureSubType { get; set; }
        public MeasureRanges MeasureRange { get; set; }
        public FormulaType Formula { get; set; }
        public VarModes PublishMode { get; set; }
    }
}
