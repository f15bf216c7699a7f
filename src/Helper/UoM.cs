/*
 * Display strings for temperature and pressure units; the mercury units contain spaces, unlike the
 * matching enum member names.
 */
namespace Melvavel.Helper
{
    public static class UoM
    {
        public const string Celsius = "Celsius";
        public const string Fahrenheit = "Fahrenheit";
        public const string Millibars = "Millibars";
        public const string InchesMercury = "Inches Mercury";
        public const string MillimetersMercury = "Millimeters Mercury";

    }
}
