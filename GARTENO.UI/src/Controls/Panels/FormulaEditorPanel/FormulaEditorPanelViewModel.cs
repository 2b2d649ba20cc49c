using IXRITOR.Messages;
using GARTENO.Model;
using GARTENO.Model.Messages.CustomFormula;
using GARTENO.UI.Controls.Panels.FormulaEditorPanel.FormulaEditor;
using GARTENO.UI.Controls.Panels.SavePanel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GARTENO.UI.Controls.Panels.FormulaEditorPanel
{
    /// <summary>
    /// View model behind the formula editor panel: one editor per custom formula, filled from the
    /// model's current formulas and sent back to it on save.
    /// </summary>
    internal class FormulaEditorPanelViewModel : SavePanelViewModel
    {
        public FormulaEditorPanelViewModel()
        {
            // The editors exist before any message arrives, so the views always have a
            // DataContext; later copies go into these same instances.
            Formulas.Init();
            SubscribeMessages();
        }

        /// <summary>
        /// One editor per custom formula, keyed CustomFormula1 to CustomFormula7; FormulaEditorPanel.xaml
        /// binds formula1 to formula7 to these entries.
        /// </summary>
        public Dictionary<FormulaType, FormulaEditorViewModel> Formulas { get; } = new Dictionary<FormulaType, FormulaEditorViewModel>();

        protected override IMessageModel RequestDataUpdateMessage => new GetCurrentFormulasMessage();

        /// <summary>
        /// Sends new model copies of every editor, so later edits do not reach the model until the
        /// next save.
        /// </summary>
        public override void ApplyChanges()
        {
            var formulas = Formulas.ToDictionary(x => x.Key, x => x.Value.ConvertToModel());
            Formulas.ResetChangesFlag();

            FactoryMessageService.Instance.Publish(new UpdateCurrentFormulasMessage(formulas));
        }

        /// <summary>
        /// Asks the model again; its answer overwrites the editors.
        /// </summary>
        public override void RevertChanges()
        {
            RequestDataUpdate(true);
        }

        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(OnCurrentFormulasMsg, SystemNames.Messages.Model.Formula.Current);
        }

        private void OnCurrentFormulasMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is CurrentFormulasMessage formulasMsg)) return;

            // The editors are bound to the views, so they are changed on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Formulas.CopyFrom(formulasMsg.CustomFormulas);
                Formulas.ResetChangesFlag();
            });
        }
    }
}
