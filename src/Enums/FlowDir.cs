/*
 * Flow rotation direction; Clockwise, being zero, is the default value.
 */
namespace Melvavel.Enums
{
    public enum FlowDir
    {
        Clockwise,
        CounterClockwise
    }
}
