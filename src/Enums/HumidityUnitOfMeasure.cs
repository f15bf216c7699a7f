/*
 * Humidity unit; Percent is the only member and the default.
 */
namespace Melvavel.Enums
{
    public enum HumidityUnitOfMeasure
    {
        Percent
    }
}
