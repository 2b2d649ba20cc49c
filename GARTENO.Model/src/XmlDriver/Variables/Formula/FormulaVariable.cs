/*
 * Concrete formula variable holding a name, a protocol, a mux value, a unit and raw and converted
 * ranges. Reset, the publish check, cloning, hashing and equality are all delegated to
 * FormulaVariableExtensions.
 */
namespace GARTENO.Model.XmlDriver.Variables.Formula
{
    using Interfaces.XmlDriver;
    
    public class FormulaVariable : BaseVariable, IFormulaVariable
    {
        #region Constructors
        
        public FormulaVariable()
        {
            // Leaves the ranges at Unsigned8 raw and Signed16 converted, not Autodetect.
            FormulaVariableExtensions.Reset(this);
        }

        #endregion

        #region IBaseVariable Implementation
        
        public override bool IsPublished
        {
            get
            {
                // True only when ShouldBePublished is set and the variable has a channel range, a
                // publish mode and a non-empty VarName.
                return this.ShouldBePublished && FormulaVariableExtensions.CanBePublished(this);
            }
        }

        #endregion


        #region IFormulaVariable Implementation

        public string VarName { get; set; }

        public string Protocol { get; set; }

        public int MuxValue { get; set; }

        public string MeasureUnit { get; set; }

        public FormulaVariableRange RawMeasureRange { get; set; }

        public FormulaVariableRange ConvertedMeasureRange { get; set; }

        #endregion


        #region IDeepCopy Implementation

        public static FormulaVariable GetCloneOf(IFormulaVariable variable)
        {
            if (variable == null)
            {
                return null;
            }

            // CopyFrom overwrites everything the constructor reset, taking the channel ranges
            // through GetCopy.
            var clone = new FormulaVariable();
            FormulaVariableExtensions.CopyFrom(clone, variable);

            return clone;
        }

        #endregion


        #region Overrides of Object

        public override int GetHashCode()
        {
            return FormulaVariableExtensions.CalculateHashCode(this);
        }

        public override bool Equals(object obj)
        {
            // Null arguments, and arguments that are not IFormulaVariable, compare unequal.
            return FormulaVariableExtensions.EqualTo(this, obj as IFormulaVariable);
        }

        #endregion
    }
}
