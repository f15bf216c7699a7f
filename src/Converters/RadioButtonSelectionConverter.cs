/*
 * Maps a bool binding to the checked or unchecked image file for a radio button.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Melvavel.Converters
{
    public class RadioButtonSelectionConverter : IValueConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is cast straight to bool, so it must box a bool.
            if ((bool)value)
            {
                return "checked.png";
            }
            return "Unchecked.png";
        }
    }
}
