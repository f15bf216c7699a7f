/*
 * Picks the icon file for a method type name in a binding; only the six _method names are
 * recognised, and anything else shows the photometric icon.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Melvavel.Converters
{
    public class MethodNameToImageConverter : IValueConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            const string Photometrics = "ic_photometric.png",
                         Concentration = "ic_concentration.png",
                         Kinetics = "ic_kinetics.png",
                         Multiwavelength = "ic_multiwavelength.png",
                         Spectrum = "ic_spectrum.png",
                         Quantitation = "ic_quantitation.png";

            // The match is on value.ToString(), so the value can be a string or any object whose
            // text is one of these names.
            switch (value.ToString())
            {
                case "photometrics_method":
                    return Photometrics;
                case "concentration_method":
                    return Concentration;
                case "kinetics_method":
                    return Kinetics;
                case "multiwavelength_method":
                    return Multiwavelength;
                case "quantitation_method":
                    return Quantitation;
                case "spectrum_method":
                    return Spectrum;
                // Fallback: a _result name such as "kinetics_result", or any other string, still
                // gets ic_photometric.png.
                default:
                    return Photometrics;
            }
        }
    }
}
