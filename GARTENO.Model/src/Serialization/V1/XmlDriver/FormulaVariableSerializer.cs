/*
 * Saved form of one formula variable: publish and manual-add flags, name, current and original
 * channel ranges, protocol, formula, mux value, publish mode, unit and two measure ranges.
 */
using GARTENO.Model.XmlDriver.Variables;
using GARTENO.Model.XmlDriver.Variables.Formula;

namespace GARTENO.Model.Serialization.V1.XmlDriver
{
    internal class FormulaVariableSerializer
    {
        public bool ShouldBePublished { get; set; }
        public bool IsManuallyAdded { get; set; }
        public string VarName { get; set; }
        public ChannelRangeSerializer ChannelsRange { get; set; }
        public ChannelRangeSerializer OriginalChannelsRange { get; set; }
        public string Protocol { get; set; }
        public FormulaType Formula { get; set; }
        public int MuxValue { get; set; }
        public VarModes PublishMode { get; set; }
        public string MeasureUnit { get; set; }
        /// <summary>
        /// Both measure ranges are stored directly as FormulaVariableRange values, unlike the
        /// channel ranges, which go through ChannelRangeSerializer.
        /// </summary>
        public FormulaVariableRange RawMeasureRange { get; set; }
        public FormulaVariableRange ConvertedMeasureRange { get; set; }
    }
}
