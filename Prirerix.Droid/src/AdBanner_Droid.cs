/*
 * Shows the shared AdBanner view on Android as a native banner ad. The constructor creates the
 * banner and starts loading it. OnElementChanged then sets that banner as the native control the
 * first time an element is attached.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Prirerix;
using Prirerix.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AdBanner), typeof(AdBanner_Droid))]
namespace Prirerix.Droid
{
    public class AdBanner_Droid : ViewRenderer
    {
		Context context;
		Com.Startapp.Android.Publish.Ads.Banner.Banner banner;
		public AdBanner_Droid(Context _context) : base(_context)
		{
			context = _context;
			banner = new Com.Startapp.Android.Publish.Ads.Banner.Banner(Android.App.Application.Context);
			banner.LoadAd();
		}
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
		{
			base.OnElementChanged(e);
			// A null OldElement means first attachment. The null check reuses the banner from the
			// constructor rather than building another.
			if (e.OldElement == null)
			{
				if (banner == null)
				{
					banner = new Com.Startapp.Android.Publish.Ads.Banner.Banner(Android.App.Application.Context);
				}
				banner.LoadAd();
				SetNativeControl(banner);
			}
		}
	}
}
