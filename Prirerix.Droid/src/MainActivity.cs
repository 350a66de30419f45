/*
 * Starts the Android app and routes the back button. The launcher activity initialises Forms, the
 * ad SDK and the video and image renderers, loads the shared App, and then hands the asset manager
 * to MainPage. Back presses go to MainPage, and while the channel menu is on screen they end the
 * app.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Com.Startapp.Android.Publish.AdsCommon;
using FFImageLoading.Forms.Platform;
using Xam.Plugins.VideoPlayer;
using Xamarin.Forms;

namespace Prirerix.Droid
{
    [Activity(Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Icon = "@mipmap/canlitv724", ScreenOrientation = ScreenOrientation.FullSensor, Label = "Canlı TV Jet")]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Runs before LoadApplication, which builds the pages that may create the banner and
            // the interstitial. Splash and automatic interstitial ads are turned off.
            StartAppSDK.Init(this, "YOUR_STARTAPP_APP_ID", false);
            StartAppAd.DisableSplash();
            StartAppAd.DisableAutoInterstitial();
            VideoPlayerRenderer.Init();
            CachedImageRenderer.Init(true);

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            LoadApplication(new App());
            // Assigned after LoadApplication, so code running while App is constructed sees no
            // assets yet.
            global::Prirerix.MainPage.assets = Assets;
        }
        public override void OnBackPressed()
        {
            // While kanalmenu is inside menulayout, back closes every activity and kills the
            // process.
            if (Prirerix.MainPage.menulayout.Children.Contains(Prirerix.MainPage.kanalmenu))
            {
                Finish();
                FinishAffinity();
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }

            Prirerix.MainPage.geriTusBasinca();
        }
    }
}
