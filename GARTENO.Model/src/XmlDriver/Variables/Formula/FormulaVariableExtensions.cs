/*
 * Formula-specific layer over BaseVariableExtensions: the lifecycle methods run the base version
 * first and then cover the formula fields. A second group of helpers works from a protocol
 * identifier string, giving a display base name and the default raw and converted ranges.
 * UpdateMeasureRangeIfNeeded uses those defaults to resolve Autodetect. ExtractFormulaType reads
 * the formula type from channel state held by the shared Configuration instance.
 */
namespace GARTENO.Model.XmlDriver.Variables.Formula
{
    using Channels;
    using Configuration;
    using Interfaces.Channels;
    using Interfaces.XmlDriver;

    public static class FormulaVariableExtensions
    {
        //
        // Variables Settings
        //

        // Initializers

        public static void Reset(this IFormulaVariable variable)
        {
            if (variable == null)
            {
                return;
            }

            BaseVariableExtensions.Reset(variable);
            // Null, not empty, is the default for the string fields, so CanBePublished fails until
            // VarName is set.
            variable.VarName = null;

            variable.Protocol = null;

            variable.MuxValue = 0;

            variable.MeasureUnit = null;
            // Reset never sets Autodetect, so UpdateMeasureRangeIfNeeded changes only ranges that were
            // set to Autodetect later.
            variable.RawMeasureRange = FormulaVariableRange.Unsigned8;
            variable.ConvertedMeasureRange = FormulaVariableRange.Signed16;
        }

        // Updaters
        public static void UpdateMeasureRangeIfNeeded(this IFormulaVariable formula)
        {
            // Only ranges still marked Autodetect are replaced; explicit ranges are left alone.
            // For the raw range, Analink and eight-bit protocols give Unsigned8, while BCD,
            // unknown or null protocols give Signed16.
            if (formula.RawMeasureRange == FormulaVariableRange.Autodetect)
            {
                formula.RawMeasureRange = formula.Protocol.ToRawFormulaRange();
            }

            if (formula.ConvertedMeasureRange == FormulaVariableRange.Autodetect)
            {
                // The converted range resolves to Signed16 whatever the protocol.
                formula.ConvertedMeasureRange = formula.Protocol.ToConvertedFormulaRange();
            }
        }

        public static void CopyFrom(this IFormulaVariable variable, IFormulaVariable otherVariable)
        {
            if (variable == null || otherVariable == null)
            {
                return;
            }

            if (variable == otherVariable)
            {
                return;
            }

            BaseVariableExtensions.CopyFrom(variable, otherVariable);
            variable.VarName = otherVariable.VarName;

            variable.Protocol = otherVariable.Protocol;

            variable.MuxValue = otherVariable.MuxValue;
            
            variable.MeasureUnit = otherVariable.MeasureUnit;
            variable.RawMeasureRange = otherVariable.RawMeasureRange;
            variable.ConvertedMeasureRange = otherVariable.ConvertedMeasureRange;
        }


        //
        // Variables Checkers
        //

        public static bool CanBePublished(this IFormulaVariable variable)
        {
            if (variable == null)
            {
                return false;
            }

            // Adds one requirement to the base check: VarName must be non-null and non-empty.
            return BaseVariableExtensions.CanBePublished(variable) && !string.IsNullOrEmpty(variable.VarName);
        }


        //
        // Variables Hashers
        //

        public static int CalculateHashCode(this IFormulaVariable variable)
        {
            if (variable == null)
            {
                return 0;
            }

            var hash = BaseVariableExtensions.CalculateHashCode(variable);

            // Null strings contribute 0, matching EqualTo, which treats two null names as equal.
            hash = (130 * hash) + (variable.VarName?.GetHashCode() ?? 0);
            hash = (130 * hash) + (variable.Protocol?.GetHashCode() ?? 0);
            hash = (130 * hash) + (variable.MuxValue.GetHashCode());
            hash = (130 * hash) + (variable.MeasureUnit?.GetHashCode() ?? 0);
            hash = (130 * hash) + variable.RawMeasureRange.GetHashCode();
            hash = (130 * hash) + variable.ConvertedMeasureRange.GetHashCode();

            return hash;
        }

        public static bool EqualTo(this IFormulaVariable variable, IFormulaVariable otherVariable)
        {
            if (ReferenceEquals(variable, otherVariable))
            {
                return true;
            }

            if ((variable == null) ^ (otherVariable == null))
            {
                return false;
            }

            return BaseVariableExtensions.EqualTo(variable, otherVariable)
                   && variable.VarName == otherVariable.VarName
                   && variable.Protocol == otherVariable.Protocol
                   && variable.MuxValue == otherVariable.MuxValue
                   && variable.MeasureUnit == otherVariable.MeasureUnit
                   && variable.RawMeasureRange == otherVariable.RawMeasureRange
                   && variable.ConvertedMeasureRange == otherVariable.ConvertedMeasureRange;
        }


        //
        // Formula Converters
        //

        public static string ToStringNotNull(this IChannelRange range)
        {
            if (range == null)
            {
                return string.Empty;
            }

            // A range without a channel type is labelled Mixed. The result reads as the io type, a
            // space, then the range's own ToString.
            var ioType = range.ChannelType?.ToString() ?? "Mixed";
            var rangeType = range.ToString();
            
            return string.Format(ioType + " " + rangeType);
        }

        public static string EnsureNotNull(this string protocol)
        {
            return protocol ?? string.Empty;
        }

        public static FormulaType ExtractFormulaType(this IChannelRange range)
        {
            if (range == null)
            {
                return FormulaType.NoFormula;
            }

            // The representative channel is the stop channel when the range is open at its low
            // end, and the start channel otherwise. The formula type is read from that one
            // channel's state in the shared ChannelManager.
            var firstChannel = range.IsOpenRangeLow ? range.StopChannel : range.StartChannel;

            var firstState = Configuration.Instance.ChannelManager.GetChannelState(firstChannel);
            if (firstState == null)
            {
                // A channel with no known state means no formula, the same answer as for a null
                // range.
                return FormulaType.NoFormula;
            }

            return firstState.ExtractFormulaType();
        }

        public static string FormulaVarBaseName(this string protocol)
        {
            // Protocols come in pairs per family, and both members of a pair share one base name.
            // Anything unrecognised, including null, gives an empty string.
            switch (protocol)
            {
                case "GARTENO.Model.Protocols.Analink.Standard":
                case "GARTENO.Model.Protocols.Analink.NoPresence":
                    return "Analink";

                case "GARTENO.Model.Protocols.Bcd.Standard":
                case "GARTENO.Model.Protocols.Bcd.WithMux":
                    return "BCD";

                case "GARTENO.Model.Protocols.EightBits.Standard":
                case "GARTENO.Model.Protocols.EightBits.WithMux":
                    return "8 bit";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Example: EightBits.WithMux gives Unsigned8, while Bcd.Standard falls through to
        /// Signed16.
        /// </summary>
        public static FormulaVariableRange ToRawFormulaRange(this string protocol)
        {
            switch (protocol)
            {
                case "GARTENO.Model.Protocols.Analink.Standard":
                case "GARTENO.Model.Protocols.Analink.NoPresence":
                case "GARTENO.Model.Protocols.EightBits.Standard":
                case "GARTENO.Model.Protocols.EightBits.WithMux":
                    return FormulaVariableRange.Unsigned8;

                default:
                    return FormulaVariableRange.Signed16;
            }
        }

        public static FormulaVariableRange ToConvertedFormulaRange(this string protocol)
        {
            // The protocol argument is ignored.
            return FormulaVariableRange.Signed16;
        }
    }
}
