/*
 * Provides IAdInterstitial to shared code through the Forms dependency service, holding one
 * interstitial that starts loading when constructed.
 */
using Android.App;
using Android.Content;
using Com.Startapp.Android.Publish.AdsCommon;
using Prirerix;
using Prirerix.Droid;
using Xamarin.Forms;
[assembly: Dependency(typeof(AdInterstitial_Droid))]
namespace Prirerix.Droid
{
	public class AdInterstitial_Droid : IAdInterstitial
	{
		StartAppAd interstitialad;
		public AdInterstitial_Droid()
		{
			interstitialad = new StartAppAd(Android.App.Application.Context);
			interstitialad.LoadAd(StartAppAd.AdMode.Automatic);
		}
		public void LoadAd()
		{
			interstitialad.LoadAd(StartAppAd.AdMode.Automatic);
		}
		public void ShowAd()
		{
			interstitialad.ShowAd();
			// Loading again right after showing prepares the next ad for a later ShowAd call.
			interstitialad.LoadAd(StartAppAd.AdMode.Automatic);
		}
	}
}
