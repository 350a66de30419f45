/*
 * Plays channels on the shared phone and reads the MainPage statics and the printed output.
 * Output(from) returns only text printed after a mark, so lines from earlier tests never count.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Prirerix.Tests
{
    [Collection("phone")]
    public class PlayerTests
    {
        readonly PhoneFixture phone;

        public PlayerTests(PhoneFixture phone)
        {
            this.phone = phone;
            phone.Reset();
        }

        string Output(int from)
        {
            return phone.Output.Substring(from);
        }

        [Fact]
        public void Tapping_a_channel_plays_the_link_from_its_page()
        {
            // Each channel reads its page when it is built; a tap before that plays no link.
            PhoneFixture.WaitFor(() => MainPage.kanallar[0].kanalUrl, url => !string.IsNullOrEmpty(url));
            int mark = phone.Output.Length;
            // The tap and the progress bar check run together on the main thread, so the bar is
            // seen before loading can hide it.
            bool loadingShown = phone.Phone.OnMain(() =>
            {
                phone.Phone.Tap("atv.png");
                return MainPage.progressBar.IsVisible;
            });
            // Playback starts asynchronously, so the screen is polled until it shows "Playing" or
            // five seconds pass.
            var screen = PhoneFixture.WaitFor(phone.Phone.Screen, s => s.Contains("Playing"));

            Assert.True(loadingShown);
            Assert.Contains("video http://yayin.test/atv/playlist.m3u8 Playing", screen);
            Assert.DoesNotContain("videoyukleniyor.gif", screen);
            Assert.DoesNotContain("banner", screen);
            Assert.DoesNotContain("picker", screen);
            Assert.Contains("[StartApp] interstitial shown", Output(mark));
        }

        [Fact]
        public void A_failing_channel_steps_through_its_backup_links()
        {
            int mark = phone.Output.Length;
            phone.Phone.Tap("teve2.png");
            var failures = PhoneFixture.WaitFor(
                () => PhoneFixture.Lines(Output(mark), @"^\[player\] Failed"), f => f.Length >= 3);
            // The player is left before asserting, so the next test starts from the grid.
            phone.Phone.Back();

            Assert.Equal(new[]
            {
                "[player] Failed http://soledge7.dogannet.tv/S1/HLS_LIVE/tv2/1000/prog_index.m3u8",
                "[player] Failed https://streams.livetv.az/turk/tv2_stream/playlist.m3u8 ",
                "[player] Failed http://soledge7.dogannet.tv/S1/HLS_LIVE/tv2/1000/prog_index.m3u8",
            }, failures.Take(3));
        }

        [Fact]
        public void Back_from_the_player_shows_the_picker_grid_and_banner()
        {
            phone.Phone.Tap("kanald.png");
            Assert.Contains("video http://media.netd.com.tr/S2/HLS_LIVE/kanald/index.m3u8 Playing",
                PhoneFixture.WaitFor(phone.Phone.Screen, s => s.Contains("Playing")));

            phone.Phone.Back();
            var screen = phone.Phone.Screen();

            Assert.Contains("native StartApp banner (loaded)", screen);
            Assert.Contains("picker \"Kategori Seç\"", screen);
            Assert.Equal(75, PhoneFixture.Lines(screen, " image ").Length);
            Assert.DoesNotContain("video", screen);
            // Going back pauses the player rather than removing it.
            Assert.Equal(Xam.Plugins.VideoPlayer.MediaState.Paused, MainPage.videoPlayer.MediaState);
        }
    }
}
