/*
 * Colours a device status indicator: offline black, running green, stopped red.
 */
using System;
using System.Globalization;
using Melvavel.Enums;
using Xamarin.Forms;

namespace Melvavel.Converters
{
    public class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // The value is unboxed as Status; a Status value outside the three members, such as
            // (Status)5, reaches the default and draws nothing visible.
            switch ((Status)value)
            {
                case Status.Offline:
                    return Color.Black;
                case Status.Running:
                    return Color.Green;
                case Status.Stopped:
                    return Color.Red;
                default:
                    return Color.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
