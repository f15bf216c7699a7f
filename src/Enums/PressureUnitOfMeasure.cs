/*
 * Pressure unit choices; the UoM class holds matching display strings.
 */
namespace Melvavel.Enums
{
    public enum PressureUnitOfMeasure
    {
        Millibars,
        InchesMercury,
        MillimetersMercury
    }
}
