/*
 * Declares a Xamarin.Forms Frame subtype with no members of its own; its constructor does nothing.
 */
namespace Melvavel.Renderers
{
    public class FrameWithShadow : Xamarin.Forms.Frame
    {
        public FrameWithShadow()
        {
        }
    }
}
