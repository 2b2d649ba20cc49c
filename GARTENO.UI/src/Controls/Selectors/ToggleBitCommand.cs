/*
 * Bound to a selector control, it turns the command parameter into a bit number and hands it to
 * the owning GroupBitSelector's ToggleBit.
 */
using System;

namespace GARTENO.UI.Controls.Selectors
{
    internal class ToggleBitCommand : BaseSelectorCommand
    {
        #region [ Constructors ]

        public ToggleBitCommand(GroupBitSelector groupBitSelector)
            : base(groupBitSelector)
        {
        }

        #endregion [ Constructors ]

        #region [ Public Methods ]

        public override void Execute(object parameter)
        {
            // A numeric string such as "3" becomes 3 and null becomes 0. A non-numeric string
            // throws FormatException before ToggleBit is called.
            var bitNr = Convert.ToInt32(parameter);
            GroupBitSelector.ToggleBit(bitNr);
        }

        #endregion [ Public Methods ]
    }
}
