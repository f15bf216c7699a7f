// Stand-in for Xamarin.FFImageLoading.Forms: CachedImage is a Xamarin.Forms Image (no caching or
// drawing: there is no renderer here), with the two static flags that App sets.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static bool FixedOnMeasureBehavior { get; set; }
        public static bool FixedAndroidMotionEventHandler { get; set; }
    }
}
