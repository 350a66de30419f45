/*
 * Defines a Xamarin.Forms view that holds a banner size picked from Sizes and starts with the
 * accent background color.
 */
using Xamarin.Forms;


namespace Prirerix
{
    public class AdBanner : View
    {
        public enum Sizes
        {
            Standardbanner,
            LargeBanner,
            MediumRectangle,
            FullBanner,
            Leaderboard,
            SmartBannerPortrait,
        }

        public Sizes Size { get; set; }

        public AdBanner()
        {
            BackgroundColor = Color.Accent;
        }
    }
}
