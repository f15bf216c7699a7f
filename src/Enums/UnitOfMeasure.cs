/*
 * Temperature unit; Fahrenheit is zero and so the default value.
 */
namespace Melvavel.Enums
{
    public enum UnitOfMeasure
    {
        Fahrenheit,
        Celsius
    }
}
