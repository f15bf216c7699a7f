// Stand-in for Xamarin.FFImageLoading.Svg.Forms: SvgCachedImage is a CachedImage whose Source names
// an SVG (no drawing: there is no renderer here).
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
