/*
 * Shows "--" in place of missing values in bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Melvavel.Converters
{
    public class NullToNAConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or anything whose text is empty, gets the placeholder; whitespace is not
            // empty, so " " passes through.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return "--";
            }
            // The original object is returned, not its string.
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
