using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Utils;
using GARTENO.UI.Interfaces.Formula;

namespace GARTENO.UI.Controls.Panels.FormulaEditorPanel.FormulaEditor
{
    /// <summary>
    /// Editable copy of one custom formula, shown by a FormulaEditorView. The value sets are
    /// replaced (not edited in place) when copying, so bindings on them are refreshed.
    /// </summary>
    internal class FormulaEditorViewModel : BindableChangesTrackerBase, IFormulaSettingsUI
    {
        private string _customName;
        private FormulaVarType _varType;
        private IFormulaValues _linearValues = new FormulaValues(0);
        private IFormulaValues _exponentialValues = new FormulaValues(0);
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
            private set { SetProperty(ref _linearValues, value); }
        }

        public IFormulaValues ExponentialValues
        {
            get { return _exponentialValues; }
            private set { SetProperty(ref _exponentialValues, value); }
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

        /// <summary>
        /// Copies every field; the value sets become new objects, so nothing is shared with the
        /// source. A null source changes nothing.
        /// </summary>
        public void CopyFrom(IFormulaSettings settings)
        {
            if (settings == null)
                return;

            CustomName = settings.CustomName;
            VarType = settings.VarType;
            LinearValues = CopyOf(settings.LinearValues);
            ExponentialValues = CopyOf(settings.ExponentialValues);
            Base = settings.Base;
            Active = settings.Active;
            IsNotUsed = settings.IsNotUsed;
        }

        public void ConvertFromModel(IFormulaSettings settings)
        {
            CopyFrom(settings);
        }

        /// <summary>
        /// Returns a new model object on each call, so later edits here do not alter a model
        /// already handed out.
        /// </summary>
        public IFormulaSettings ConvertToModel()
        {
            return new FormulaSettings
            {
                CustomName = CustomName,
                VarType = VarType,
                LinearValues = CopyOf(LinearValues),
                ExponentialValues = CopyOf(ExponentialValues),
                Base = Base,
                Active = Active,
                IsNotUsed = IsNotUsed
            };
        }

        private static IFormulaValues CopyOf(IFormulaValues values)
        {
            if (values == null)
                return new FormulaValues(0);

            return new FormulaValues(values.Offset1)
            {
                M1 = values.M1,
                M2 = values.M2,
                D1 = values.D1,
                D2 = values.D2,
                Offset2 = values.Offset2
            };
        }
    }
}
