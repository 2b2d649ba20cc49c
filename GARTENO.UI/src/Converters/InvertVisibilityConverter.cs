/*
 * One-way binding converter that flips a Visibility: Visible becomes Collapsed, and Hidden or
 * Collapsed becomes Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace GARTENO.UI.Converters
{
    /// <summary>
    /// Converter for checking if <see cref="Visibility" /> is hidden/collapsed (opposite).
    /// </summary>
    public class InvertVisibilityConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(Visibility))
            {
                // The cast throws if the bound value is not a Visibility. Hidden maps to Visible,
                // the same as Collapsed.
                return (Visibility)value == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }

            // Only the binding's target type is checked here, so binding to a non-Visibility
            // property fails instead of returning a value.
            throw new InvalidOperationException("Converter can only convert to value of type Visibility.");
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("Invalid call - one way only");
        }
    }
}
