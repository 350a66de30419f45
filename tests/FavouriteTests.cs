/*
 * Runs the app on the shared phone fixture and checks two things after each tap or category pick:
 * the printed screen and the "FavoriKanallar" preference. xUnit builds a new instance for every
 * test, and the constructor resets the phone to the full grid first. The restart test does not use
 * the fixture. It starts two separate device processes that share one preferences file, so
 * favourites written by the first run must be read back by the second.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xunit;

namespace Prirerix.Tests
{
    [Collection("phone")]
    public class FavouriteTests
    {
        readonly PhoneFixture phone;

        public FavouriteTests(PhoneFixture phone)
        {
            this.phone = phone;
            // The fixture is shared by every class in the "phone" collection, so the previous test
            // may have left the player or a category open.
            phone.Reset();
        }

        [Fact]
        public void Favourite_button_toggles_and_stores_the_ids()
        {
            phone.Phone.Tap("| ATV |");
            phone.Phone.Tap("| Kanal D |");
            Assert.Contains("button \"| ATV | Favori Kanal\" Yellow", phone.Phone.Screen());
            // Each stored id is followed by a comma: ATV then Kanal D gives "0,7,", and removing
            // ATV leaves "7,".
            Assert.Equal("0,7,", Preferences.Get("FavoriKanallar", null));

            phone.Phone.Tap("| ATV |");
            Assert.Contains("button \"| ATV | Favorilere Ekle\" LightGray", phone.Phone.Screen());
            Assert.Equal("7,", Preferences.Get("FavoriKanallar", null));

            phone.Phone.Tap("| Kanal D |");
            Assert.Equal("", Preferences.Get("FavoriKanallar", null));
        }

        [Fact]
        public void Favourites_view_shows_only_favourites_and_clearing_empties_it()
        {
            phone.Phone.Tap("| Kanal D |");
            phone.Phone.Tap("| TRT 1 |");
            phone.Phone.Pick("Favoriler");
            var screen = phone.Phone.Screen();
            // Each image line ends with "@col,row", so the file name is the second-to-last word:
            // "image kanald.png @0,0" reversed, skip one, gives "kanald.png".
            Assert.Equal(new[] { "kanald.png", "trt1.png" }, PhoneFixture.Lines(screen, " image ").Select(l => l.Split(' ').Reverse().Skip(1).First()));
            Assert.Contains("button \"Favorileri Temizle\"", screen);

            phone.Phone.Tap("Favorileri Temizle");
            screen = phone.Phone.Screen();
            Assert.DoesNotContain(" image ", screen);
            Assert.False(Preferences.ContainsKey("FavoriKanallar"));

            phone.Phone.Pick("TumKanallar");
            // No button on the full grid is still marked as a favourite after the clear.
            Assert.DoesNotContain("Favori Kanal", phone.Phone.Screen());
        }

        /// <summary>Runs the device program on the sample web with its own preferences file.</summary>
        static Process Run(string preferences, string commands)
        {
            // Standard input and output are redirected so commands can be fed in and printed
            // screens read back.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Device.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // Both runs in the restart test pass the same path here, which is how favourites carry
            // over between processes.
            start.Environment["PRIRERIX_PREFERENCES"] = preferences;
            var device = Process.Start(start);
            // Commands are newline-terminated lines; the flush hands them to the device before the
            // caller starts reading.
            device.StandardInput.Write(commands);
            device.StandardInput.Flush();
            return device;
        }

        [Fact]
        public void Favourites_outlive_a_restart_and_back_on_the_grid_ends_the_app()
        {
            var preferences = Path.GetTempFileName();
            var first = Run(preferences, "tap | Kanal D |\n");
            // Closing input ends the command stream, so the ReadToEnd below can finish once the
            // process closes its output.
            first.StandardInput.Close();
            Assert.Contains("button \"| Kanal D | Favori Kanal\" Yellow", first.StandardOutput.ReadToEnd());

            var second = Run(preferences, "back\n");
            // Input is left open here, so the process ending within ten seconds can only come from
            // the back command on the grid.
            Assert.True(second.WaitForExit(10000));
            var screen = second.StandardOutput.ReadToEnd();
            Assert.Contains("== Canlı TV Jet", screen);
            Assert.Contains("button \"| Kanal D | Favori Kanal\" Yellow", screen);
        }
    }
}
