/*
 * Calls the static helpers directly, without driving the phone.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Prirerix.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// HtmlToPlainText and the number tools join lines with Environment.NewLine, while
        /// RemoveEmptyLines keeps the "\n" it was given.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        [Fact]
        public void KelimeOkuyucu_line_tools()
        {
            Assert.Equal("a\nb", KelimeOkuyucu.RemoveEmptyLines("a\n  \nb"));
            // A trailing line break does not add a line: "a\r\nb\r\n" gives 2.
            Assert.Equal(2, KelimeOkuyucu.Count_lines("a\r\nb\r\n"));
            // The <br/> becomes a newline, and the <b> and </b> tags each become a space, which
            // produces " b ".
            Assert.Equal("a" + NL + " b ", KelimeOkuyucu.HtmlToPlainText("a<br/><b>b</b>"));
            Assert.True(KelimeOkuyucu.SatirBosmu("  "));
            Assert.False(KelimeOkuyucu.SatirBosmu("a b"));
            Assert.True(KelimeOkuyucu.SatirBosmu(""));
            Assert.False(KelimeOkuyucu.SatirBosmu("ab"));
        }

        [Fact]
        public void KelimeOkuyucu_word_tools()
        {
            // Only the letter at the given index is upper-cased; an index past the end (9 for four
            // letters) returns the word unchanged.
            Assert.Equal("Elma", KelimeOkuyucu.Kelime_HarfCevir("elma", 0));
            Assert.Equal("elma", KelimeOkuyucu.Kelime_HarfCevir("elma", 9));
            // Splitting on single spaces keeps an empty entry for the double space.
            Assert.Equal(new[] { "a", "", "b", "c" }, KelimeOkuyucu.kelimeleriOku("a  b c"));
            Assert.Equal(new[] { "a", "b", "c" }, KelimeOkuyucu.kelimeleriOku_isaretli("a,b,c", ","));
            Assert.Equal("ab", KelimeOkuyucu.Remove_AllWhiteSpace(" a \tb\n"));
            // The match ignores case and surrounding spaces.
            Assert.True(KelimeOkuyucu.kelime_varmi("elma", "bir Elma "));
            Assert.False(KelimeOkuyucu.kelime_varmi("armut", "bir elma "));
        }

        [Fact]
        public async Task KelimeOkuyucu_number_tools()
        {
            // Only the first run of digits is taken: the minus sign and the later "3" are dropped.
            // A string with no digits throws.
            Assert.Equal(12, KelimeOkuyucu.Get_intFromString("ab-12c3"));
            Assert.Throws<FormatException>(() => KelimeOkuyucu.Get_intFromString("abc"));
            Assert.Equal(3, KelimeOkuyucu.Get_smallestIntFromStringArray(new[] { "x7", "3y", "10" }));

            var lines = new[] { "12) a (12)", "b)" };
            Assert.Equal(" a (12)" + NL + "b" + NL, await KelimeOkuyucu.isaretliSayiSil(lines, ")"));
            // The passed array is rewritten in place as well as returned joined.
            Assert.Equal(" a (12)", lines[0]);

            // Numbering restarts at 10 and spaces inside the text are removed ("a b" becomes
            // "ab"). Output stops at "x", so "5. d" is never included.
            Assert.Equal("10. ab" + NL + "11. c4" + NL, await KelimeOkuyucu.degistir_ArasiSayi(new[] { "3. a b", "4.c4", "x", "5. d" }, 10));
        }

        [Fact]
        public async Task DosyadanResimAl_gives_the_embedded_image_bytes()
        {
            var source = (Xamarin.Forms.StreamImageSource)imageTools.dosyadanResimAl("Prirerix/Images/canlitv724.png");
            var stream = new MemoryStream();
            (await source.Stream(default)).CopyTo(stream);

            // The expected bytes come from the image file in the source tree, four folders above
            // the test output directory.
            var file = Path.Combine(AppContext.BaseDirectory, "../../../../Prirerix/Images/canlitv724.png");
            Assert.Equal(File.ReadAllBytes(file), stream.ToArray());
        }

        [Fact]
        public void BaglantiVarmi_is_false_when_nothing_answers()
        {
            Assert.False(BaglantiKontrolu.BaglantiVarmi());
        }
    }
}
