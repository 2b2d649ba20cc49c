/*
 * Concrete Em24 variable whose behaviour is delegated to Em24VariableExtensions. The constructor
 * resets every field to its default, and publishing, cloning, hashing and equality all go through
 * the same extension methods, so this class and those helpers must change together.
 */
namespace GARTENO.Model.XmlDriver.Variables.Em24
{
    using Interfaces.XmlDriver;

    public class Em24Variable : BaseVariable, IEm24Variable
    {
        #region Constructors

        public Em24Variable()
        {
            Em24VariableExtensions.Reset(this);
        }

        #endregion


        #region IBaseVariable Implementation
        
        public override bool IsPublished
        {
            get
            {
                // Published only when the user flag is set and every Em24 field required for the
                // measure type is filled.
                return this.ShouldBePublished && Em24VariableExtensions.CanBePublished(this);
            }
        }

        #endregion


        #region IEm24Variable Implementation

        public string Em24Name { get; set; }

        public VarTypes VarType { get; set; }

        public int Address { get; set; }

        public MeasureTypes MeasureType { get; set; }

        public MeasureSubTypes MeasureSubType { get; set; }

        public MeasureRanges MeasureRange { get; set; }

        #endregion


        #region IDeepCopy Implementation

        public static Em24Variable GetCloneOf(IEm24Variable variable)
        {
            if (variable == null)
            {
                return null;
            }
            
            // The new instance is already reset by its constructor, and CopyFrom then overwrites
            // every field.
            var clone = new Em24Variable();
            Em24VariableExtensions.CopyFrom(clone, variable);

            return clone;
        }
        
        #endregion
        

        #region Overrides of Object

        public override int GetHashCode()
        {
            return Em24VariableExtensions.CalculateHashCode(this);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not an IEm24Variable, including null, becomes null here and
            // compares unequal.
            return Em24VariableExtensions.EqualTo(this, obj as IEm24Variable);
        }

        #endregion
    }
}
