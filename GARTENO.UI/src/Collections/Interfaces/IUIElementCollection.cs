/*
 * Describes a collection that carries a settable WPF UIElement as its control.
 */
using System.Windows;

namespace GARTENO.UI.Collections.Interfaces
{
    interface IUIElementCollection
    {
        UIElement Control { get; set; }
    }
}
