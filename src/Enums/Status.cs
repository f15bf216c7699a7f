/*
 * Device run state; Stopped is zero and so the default, and StatusToColorConverter colours each
 * member.
 */
namespace Melvavel.Enums
{
    public enum Status
    {
        Stopped,
        Running,
        Offline
    }
}
