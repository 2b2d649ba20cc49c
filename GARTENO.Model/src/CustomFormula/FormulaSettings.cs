/*
 * Holds one custom formula's settings: its name, variable type, linear and exponential value sets,
 * a base and two flags. Every setter passes its backing field by ref, together with the new value,
 * to SetProperty from ChangesTrackerBase.
 */
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Utils;

namespace GARTENO.Model.CustomFormula
{
    /// <summary>
    /// One custom formula. Its value sets start as new ones, as the device map reader fills them
    /// in place.
    /// </summary>
    public class FormulaSettings : ChangesTrackerBase, IFormulaSettings
    {
        private string _customName;
        private FormulaVarType _varType;
        /// <summary>
        /// Each object starts with its own FormulaValues(0) sets, so these are never null on a new
        /// object. A value set that is filled in place keeps its reference, so that never passes
        /// through this setter or SetProperty.
        /// </summary>
        private IFormulaValues _linearValues = new FormulaValues(0);
        private IFormulaValues _exponentialValues = new FormulaValues(0);
        /// <summary>
        /// Base starts at 1, not at the int default of 0.
        /// </summary>
        private int _base = 1;
        private bool _active;
        private bool _isNotUsed;

        public string CustomName
        {
            get { return _customName; }
            set { SetProperty(ref _customName, value); }
        }

        public FormulaVarType VarType
        {
            get { return _varType; }
            set { SetProperty(ref _varType, value); }
        }

        public IFormulaValues LinearValues
        {
            get { return _linearValues; }
            set { SetProperty(ref _linearValues, value); }
        }

        public IFormulaValues ExponentialValues
        {
            get { return _exponentialValues; }
            set { SetProperty(ref _exponentialValues, value); }
        }

        public int Base
        {
            get { return _base; }
            set { SetProperty(ref _base, value); }
        }

        public bool Active
        {
            get { return _active; }
            set { SetProperty(ref _active, value); }
        }

        public bool IsNotUsed
        {
            get { return _isNotUsed; }
            set { SetProperty(ref _isNotUsed, value); }
        }
    }
}
