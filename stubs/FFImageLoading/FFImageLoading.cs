// Stand-in for FFImageLoading (Xamarin.Forms image views): a plain view that holds its source; the
// device stand-in shows the source's name.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public Aspect Aspect { get; set; }

        public ImageSource Source { get; set; }
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        /// <summary>The views here need no renderer, so there is nothing to set up.</summary>
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
