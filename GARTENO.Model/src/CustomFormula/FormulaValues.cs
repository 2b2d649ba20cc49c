using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Utils;

namespace GARTENO.Model.CustomFormula
{
    /// <summary>
    /// The integer terms of a custom formula. The offsets start at the given value, the
    /// multipliers and divisors at 1, as the device map reader defaults them.
    /// </summary>
    public class FormulaValues : ChangesTrackerBase, IFormulaValues
    {
        private int _offset1;
        private int _m1 = 1;
        private int _m2 = 1;
        private int _d1 = 1;
        private int _d2 = 1;
        private int _offset2;

        public FormulaValues(int offset)
        {
            _offset1 = offset;
            _offset2 = offset;
        }

        public int Offset1
        {
            get { return _offset1; }
            set { SetProperty(ref _offset1, value); }
        }

        public int M1
        {
            get { return _m1; }
            set { SetProperty(ref _m1, value); }
        }

        public int M2
        {
            get { return _m2; }
            set { SetProperty(ref _m2, value); }
        }

        public int D1
        {
            get { return _d1; }
            set { SetProperty(ref _d1, value); }
        }

        public int D2
        {
            get { return _d2; }
            set { SetProperty(ref _d2, value); }
        }

        public int Offset2
        {
            get { return _offset2; }
            set { SetProperty(ref _offset2, value); }
        }
    }
}
