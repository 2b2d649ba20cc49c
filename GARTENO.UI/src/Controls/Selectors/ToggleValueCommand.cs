/*
 * Calls ToggleValue on the owning GroupBitSelector each time it runs, so a binding can reach that
 * method without code-behind.
 */
namespace GARTENO.UI.Controls.Selectors
{
    internal class ToggleValueCommand : BaseSelectorCommand
    {
        #region [ Constructors ]

        public ToggleValueCommand(GroupBitSelector groupBitSelector)
            : base(groupBitSelector)
        {
        }

        #endregion [ Constructors ]

        #region [ Public Methods ]

        public override void Execute(object parameter)
        {
            // The command parameter is ignored, so any value bound to it has no effect.
            GroupBitSelector.ToggleValue();
        }

        #endregion [ Public Methods ]
    }
}
