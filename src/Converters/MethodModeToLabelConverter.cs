/*
 * Turns a method or result type name into its display label for a binding; the _method and _result
 * spellings of each of the six kinds map to the same label.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Melvavel.Converters
{
    public class MethodModeToLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is matched on its ToString text, so any object that prints a matching name
            // works; for example "kinetics_result" yields "Kinetics".
            switch (value.ToString())
            {
                case "photometrics_method":
                case "photometrics_result":
                    return "Photometrics";
                case "concentration_method":
                case "concentration_result":
                    return "Concentration";
                case "kinetics_method":
                case "kinetics_result":
                    return "Kinetics";
                case "multiwavelength_method":
                case "multiwavelength_result":
                    return "Multi-wavelength";
                case "quantitation_method":
                case "quantitation_result":
                    return "Quantitation";
                case "spectrum_method":
                case "spectrum_result":
                    return "Spectrum";
                // Unknown names give an empty label rather than an error.
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
