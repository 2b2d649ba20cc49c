/*
 * Combinable bit display flags; Disabled sits apart and can join either state.
 */
using System;

namespace GARTENO.UI.Controls.Selectors
{
    [Flags]
    enum BitStates
    {
        Inactive = 0x0001,
        Active   = 0x0002,
        Disabled = 0x0100
    }
}
