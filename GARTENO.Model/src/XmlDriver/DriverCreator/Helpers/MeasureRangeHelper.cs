/*
 * Maps a MeasureRanges value to a power-of-ten scale factor and wraps it in a ValueFormula whose
 * other fields are fixed at zero or one.
 */
namespace GARTENO.Model.XmlDriver.DriverCreator.Helpers
{
    using GARTENO.Model.XmlDriver.Variables.Em24;
    using static FENTATIA.ObjectModel.ModbusDriverEditor.Models.DriverVar;

    internal static class MeasureRangeHelper
    {
        /// <summary>
        /// Each step up the range multiplies the factor by ten: One gives 1e-3, OneThousand gives 1
        /// and OneBillion gives 1e6; any value not listed falls back to 1.
        /// </summary>
        public static double ToMultiplier( this MeasureRanges range )
        {
            switch ( range )
            {
                case MeasureRanges.One:
                    return 1e-3;
                case MeasureRanges.Ten:
                    return 1e-2;
                case MeasureRanges.OneHundred:
                    return 1e-1;
                case MeasureRanges.OneThousand:
                    return 1e0;
                case MeasureRanges.TenThousand:
                    return 1e1;
                case MeasureRanges.OneHundredThousand:
                    return 1e2;
                case MeasureRanges.OneMillion:
                    return 1e3;
                case MeasureRanges.TenMillions:
                    return 1e4;
                case MeasureRanges.OneHundredMillions:
                    return 1e5;
                case MeasureRanges.OneBillion:
                    return 1e6;
                default:
                    return 1e0;
            }
        }

        public static ValueFormula ToFormula( this MeasureRanges measureRange )
        {
            // The double factor is cast to decimal, which keeps at most 15 significant digits, so
            // 1e-3 becomes exactly 0.001m; Offset, Offset2 and Exponent are zero and Multiplier2,
            // Divisor1 and Divisor2 are one.
            var formula = new ValueFormula
                          {
                              Offset = decimal.Zero,
                              Offset2 = decimal.Zero,
                              Multiplier1 = (decimal)measureRange.ToMultiplier(),
                              Multiplier2 = decimal.One,
                              Divisor1 = decimal.One,
                              Divisor2 = decimal.One,
                              Exponent = decimal.Zero
                          };

            return formula;
        }
    }
}
