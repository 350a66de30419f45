/*
 * Checks the start screen and category filtering on the shared phone. The screen is printed as
 * text, with each cell's position given as "@row,column".
 */
using Xunit;
using static Prirerix.Tests.PhoneFixture;

namespace Prirerix.Tests
{
    [Collection("phone")]
    public class GridTests
    {
        readonly PhoneFixture phone;

        public GridTests(PhoneFixture phone)
        {
            this.phone = phone;
            phone.Reset();
        }

        [Fact]
        public void Start_shows_the_picker_75_channels_and_the_banner()
        {
            var screen = phone.Phone.Screen();

            Assert.StartsWith("== Canlı TV Jet (screen kept on) ==", screen);
            Assert.Contains("picker \"Kategori Seç\": TumKanallar [TumKanallar, Favoriler, Ulusal, Haber, Sinema, Belgesel, Spor, ÇizgiFilm, Yerel, Müzik, Ekonomi, Yemek]", screen);
            // Counts only lines that are a whole image entry ending with a position, so the banner
            // and picker are not counted.
            Assert.Equal(75, Lines(screen, @"^ *\d+ image \S+ @\d+,\d+$").Length);
            Assert.Equal(75, Lines(screen, @"button ""\| .+ \| (Favorilere Ekle|Favori Kanal)""").Length);
            Assert.Contains("image atv.png @0,0", screen);
            Assert.Contains("button \"| ATV | Favorilere Ekle\" LightGray @0,0", screen);
            // With three cells per row, 75 channels end at row 24, column 2.
            Assert.Contains("image kralpop.png @24,2", screen);
        }

        [Fact]
        public void Picking_a_category_shows_only_its_channels_from_the_top_left()
        {
            phone.Phone.Pick("Haber");
            var screen = phone.Phone.Screen();

            Assert.Equal(12, Lines(screen, " image ").Length);
            // Haber's first channel sits at @0,0, so the grid is refilled from the top-left rather
            // than keeping full-grid positions.
            Assert.Contains("image tgrthaber.png @0,0", screen);
            Assert.Contains("image ntv.png @3,2", screen);
            Assert.DoesNotContain("atv.png", screen);

            phone.Phone.Pick("TumKanallar");
            Assert.Equal(75, Lines(phone.Phone.Screen(), " image ").Length);
        }
    }
}
