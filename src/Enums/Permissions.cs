/*
 * Access levels; default(Permissions) is Admin, not None, since Admin is zero.
 */
namespace Melvavel.Enums
{
    public enum Permissions
    {
        Admin,
        User,
        Demo,
        None
    }
}
