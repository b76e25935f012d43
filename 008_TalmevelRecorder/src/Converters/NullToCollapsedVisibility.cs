namespace Talmevel.Recorder.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Given an input, determines whether or not it is null.
    /// </summary>
    public class NullToCollapsedVisibility : IValueConverter
    {
        /// <summary>
        /// Given an input value, determines whether or not it is null.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="targetType">The target type the value will be converted to.</param>
        /// <param name="parameter">A passed in parameter to the converter.</param>
        /// <param name="culture">The culture relating to the conversion.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only null collapses. An empty string, zero or false still gives Visible.
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">The target type the value is converted to.</param>
        /// <param name="parameter">A passed in parameter to the converter.</param>
        /// <param name="culture">The culture relating to the conversion.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Writing back always throws, so this converter suits one-way bindings only.
            throw new NotSupportedException();
        }
    }
}
