using System;
using System.Windows;
using System.Windows.Data;

namespace Talmevel.Recorder.Converters
{
    /// <summary>
    /// Inputs that cannot be read as a boolean leave the result Visible. A null value also ends up
    /// Visible, because ToString throws and the empty catch swallows the exception.
    /// </summary>
    public class BooleanToCollapsedVisibility : IValueConverter
    {
        /// <summary>
        /// Given a boolean input, converts to a valid XAML value or corresponding visibility.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="targetType">The target type the value will be converted to (used for validation).</param>
        /// <param name="parameter">Any non-null value inverts the result.</param>
        /// <param name="culture">The culture relating to the conversion.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;

            try
            {
                bool bb;

                // Any value whose text parses as a boolean counts, so the string "false" collapses
                // the same as the boolean false.
                if (bool.TryParse(value.ToString(), out bb))
                {
                    if (bb == true)
                    {
                        // Any non-null parameter inverts the result, even the string "False".
                        visibility = parameter == null ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else
                    {
                        visibility = parameter == null ? Visibility.Collapsed : Visibility.Visible;
                    }
                }
            }
            catch (Exception)
            { }

            return visibility;
        }

        /// <summary>
        /// Given a value, returns it unchanged.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">The target type the value is converted to.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">The culture relating to the conversion.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
