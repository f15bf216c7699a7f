/*
 * Subclasses the Xamarin.Forms Entry without adding members, giving it a separate type.
 */
using Xamarin.Forms;

namespace Melvavel.Renderers
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
