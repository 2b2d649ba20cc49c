using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace GARTENO.UI.Converters
{
    /// <summary>
    /// A converter that takes in an int value and converts to a visibility state.
    /// If "true", it validates the value against a set value.
    /// </summary>
    public class ValueToVisibilityConverter : DependencyObject, IValueConverter
    {
        #region DependencyProperties

        /// <summary>
        /// Dependency Property - Visibility - <see cref="NotVisibleState" />
        /// </summary>
        public static readonly DependencyProperty NotVisibleStateProperty = DependencyProperty.Register(
            nameof(NotVisibleState),
            typeof(Visibility),
            typeof(ValueToVisibilityConverter),
            new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Dependency Property - Int32 - <see cref="MatchValue" />
        /// </summary>
        public static readonly DependencyProperty MatchValueProperty = DependencyProperty.Register(
            nameof(MatchValue),
            typeof(int),
            typeof(ValueToVisibilityConverter),
            new PropertyMetadata(0));

        /// <summary>
        /// Dependency Property - Boolean - <see cref="InvertMatch" />
        /// </summary>
        public static readonly DependencyProperty InvertMatchProperty = DependencyProperty.Register(
            nameof(InvertMatch),
            typeof(bool),
            typeof(ValueToVisibilityConverter),
            new PropertyMetadata(false));

        #endregion

        #region Properties

        /// <summary>
        /// The optional VisibilityState to output when the value is false.
        /// </summary>
        public Visibility NotVisibleState
        {
            // Being dependency properties, these can be set by bindings or resources in XAML where
            // the converter is declared.
            get => (Visibility)GetValue(NotVisibleStateProperty);
            set => SetValue(NotVisibleStateProperty, value);
        }

        /// <summary>
        /// The specific value that should return a state of Visible.
        /// All other values will return the NotVisibleState.
        /// </summary>
        public int MatchValue
        {
            get => (int)GetValue(MatchValueProperty);
            set => SetValue(MatchValueProperty, value);
        }

        /// <summary>
        /// If true then the match value is inverted,
        /// such that only non-MatchValues will return a "Visible" state.
        /// </summary>
        public bool InvertMatch
        {
            get => (bool)GetValue(InvertMatchProperty);
            set => SetValue(InvertMatchProperty, value);
        }

        #endregion

        #region Public Methods

        /// <inheritdoc cref="IValueConverter.Convert" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; null, enums or other numeric types throw on this
            // unbox.
            var intVal = (int)value;
            // With MatchValue 3: input 3 gives Visible and 5 gives NotVisibleState; with
            // InvertMatch, 3 gives NotVisibleState and 5 gives Visible.
            var match = InvertMatch ? !(intVal == MatchValue) : intVal == MatchValue;
            return match ? Visibility.Visible : NotVisibleState;
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack" />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
