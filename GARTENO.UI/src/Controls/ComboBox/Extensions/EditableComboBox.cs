/*
 * Attached MaxLength property for ComboBox: when set, it waits for the combo box to load and then
 * copies the value onto the TextBox named PART_EditableTextBox inside its template, which is where
 * the user types in an editable combo box.
 */
using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.ComboBox.Extensions
{
    public class EditableComboBox
    {
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.RegisterAttached("MaxLength", typeof(int), typeof(EditableComboBox), 
                new UIPropertyMetadata(OnMaxLenghtChanged));

        public static int GetMaxLength(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxLengthProperty);
        }

        public static void SetMaxLength(DependencyObject obj, int value)
        {
            obj.SetValue(MaxLengthProperty, value);
        }

        private static void OnMaxLenghtChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Other element types ignore the property.
            if (obj is not System.Windows.Controls.ComboBox cb)
                return;
                
            // The lookup waits for Loaded because template parts exist only after the template is
            // applied.
            cb.Loaded += (s, e) => {
                if (cb.FindChildElement<TextBox>("PART_EditableTextBox") is not TextBox textbox)
                    return;

                textbox.SetValue(TextBox.MaxLengthProperty, args.NewValue); 
            };

        }
    }
}
