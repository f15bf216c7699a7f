/*
 * Method mode and calibration status choices; each numbers from zero in declaration order.
 */
namespace Melvavel.Models
{
    public enum MethodMode
    {
        Concentration,
        Quantation,
        Kinetics,
        Photometric,
        Spectrum,
        MultiWavelength
    }

    public enum CalibrationStatus
    {
        Red,
        Yellow,
        Green
    }
}
