/*
 * Picks the icon for a result type name in a binding, like the method converter but recognising
 * only the six _result names.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Melvavel.Converters
{
    public class ResultNameToImageConverter : IValueConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // These are the same six file names as in the method converter, so a renamed image has
            // to be changed in both.
            const string Photometrics = "ic_photometric.png",
                         Concentration = "ic_concentration.png",
                         Kinetics = "ic_kinetics.png",
                         Multiwavelength = "ic_multiwavelength.png",
                         Spectrum = "ic_spectrum.png",
                         Quantitation = "ic_quantitation.png";

            // For example "concentration_result" gives ic_concentration.png, while
            // "concentration_method" is not matched here.
            switch (value.ToString())
            {
                case "photometrics_result":
                    return Photometrics;
                case "concentration_result":
                    return Concentration;
                case "kinetics_result":
                    return Kinetics;
                case "multiwavelength_result":
                    return Multiwavelength;
                case "quantitation_result":
                    return Quantitation;
                case "spectrum_result":
                    return Spectrum;
                // Unrecognised names fall back to the spectrum icon, unlike the method converter,
                // which falls back to the photometric one.
                default:
                    return Spectrum;
            }
        }
    }
}
