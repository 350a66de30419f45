/*
 * Provides string helpers that split lines into words, strip HTML and whitespace, pull numbers out
 * of text, and renumber or unnumber lists of lines. Every method is static and keeps no state.
 * kelime_varmi builds on kelimeleriOku, and the renumbering helpers rely on Get_intFromString and
 * Remove_AllWhiteSpace. The two async methods run their loop in Task.Run, write changed lines back
 * into the caller's array, and return them joined with newlines.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Prirerix
{
    class KelimeOkuyucu
    {
        public static string RemoveEmptyLines(string lines)
        {
            // Multiline makes ^ and $ match at each line, so a whitespace-only line is removed
            // together with the line breaks after it.
            return Regex.Replace(lines, @"^\s+$[\r\n]*", string.Empty, RegexOptions.Multiline);
        }

        public static string HtmlToPlainText(string html)
        {

            Regex ReBlockHeader = new Regex(@"<(br|BR)\s{0,1}\/{0,1}>", RegexOptions.Multiline);
            Regex ReStripTags = new Regex(@"<[^>]*(>|$)", RegexOptions.Multiline);
            // Between a > or a line end and the next <, a run of non-word characters becomes "><",
            // so "</p>\n  <p>" turns into "</p><p>".
            Regex ReTagWhiteSpaceFormat = new Regex(@"(>|$)(\W|\n|\r)+<", RegexOptions.Multiline);
            var text = html;
            // Decoding runs first, so encoded tags such as &lt;b&gt; are stripped like real ones.
            text = WebUtility.HtmlDecode(text);
            text = ReTagWhiteSpaceFormat.Replace(text, "><");
            text = ReBlockHeader.Replace(text, Environment.NewLine);
            // Each remaining tag, or an unclosed < running to the end, becomes one space.
            text = ReStripTags.Replace(text, " ");
            return text;
        }

        public static string KelimeDuzenle(string kelime, string basina, string sonuna)
        {

            if (basina == "") { basina = string.Empty; }
            if (sonuna == "") { sonuna = string.Empty; }

            return basina + kelime + sonuna;
        }

        public static string Kelime_HarfCevir(string kelime, int harf_no)
        { // burdaki no harfin yeridir. kaçıncı harf olduğunu soruyo

            string yeniKelime = "";
            for (int i = 0; i < kelime.Length; i++)
            {
                if (i == harf_no)
                {
                    // A character with no case, such as a digit, equals its upper form and goes
                    // through ToLower unchanged; "Ev" at 0 gives "ev".
                    if (kelime[harf_no].ToString() == kelime[harf_no].ToString().ToUpper())
                    {
                        yeniKelime += kelime[harf_no].ToString().ToLower();
                    }
                    else if (kelime[harf_no].ToString() == kelime[harf_no].ToString().ToLower())
                    {
                        yeniKelime += kelime[harf_no].ToString().ToUpper();
                    }
                }
                else
                {
                    yeniKelime += kelime[i].ToString();
                }
            }
            return yeniKelime;
        }

        /// <summary>
        /// Each space ends a word, so two spaces in a row add an empty entry. The last word needs
        /// no space after it.
        /// </summary>
        public static string[] kelimeleriOku(string satir_cumlesi)
        {

            int sayac = 0;
            List<string> array = new List<string>();
            string word = "";
            for (int i = 0; i < satir_cumlesi.Length; i++)
            {
                if (satir_cumlesi[i].ToString() != " ")
                {
                    word += satir_cumlesi[i];
                }
                else
                {
                    array.Add(word);
                    word = "";
                    sayac++;
                }
            }
            // A trailing space adds no empty last entry, so "a b " gives ["a","b"], while a
            // leading space yields a leading empty entry.
            if (word != "")
            {
                array.Add(word);
            }
            return array.ToArray();

        }
        /// <summary>
        /// Splits like kelimeleriOku but on isaret. Each character is compared as a one-character
        /// string, so a longer isaret never matches and the whole line comes back as one entry.
        /// </summary>
        public static string[] kelimeleriOku_isaretli(string satir_cumlesi, string isaret)
        {

            int sayac = 0;
            List<string> array = new List<string>();
            string word = "";
            for (int i = 0; i < satir_cumlesi.Length; i++)
            {
                if (satir_cumlesi[i].ToString() != isaret)
                {
                    word += satir_cumlesi[i];
                }
                else
                {
                    array.Add(word);
                    word = "";
                    sayac++;
                }
            }
            if (word != "")
            {
                array.Add(word);
            }
            return array.ToArray();

        }

        public static int Count_lines(string s)
        {
            int count = 0;
            // Starting at -2 makes the first search begin at 0, and each hit skips past its two
            // characters; only "\r\n" pairs count, so "a\r\nb" gives 1.
            for (int index = -2; (index = s.IndexOf("\r\n", index + 2)) != -1; ++count) ;
            return count;
        }

        static string Remove_extraWhiteSpace(string word)
        {
            // Splits only on spaces, so tabs stay; "  a   b " becomes "a b".
            return string.Join(" ", word.Split(new char[] { ' ' },
                            StringSplitOptions.RemoveEmptyEntries));
        }

        public static string Remove_AllWhiteSpace(string word)
        {
            return System.Text.RegularExpressions.Regex.Replace(word, @"\s", "");
        }

        public static int Get_intFromString(string word)
        {
            // Uses the first digit run and ignores any sign, so "x-12y34" gives 12; with no
            // digits, Value is empty and int.Parse throws.
            return int.Parse(System.Text.RegularExpressions.Regex.Match(word, @"\d+").Value);

        }

        public static int Get_smallestIntFromStringArray(string[] word_array)
        {
            // An empty array returns this starting value, and an element with no digits makes the
            // call throw.
            int enKucuk = 9999999;
            for (int i = 0; i < word_array.Length; i++)
            {
                if (Get_intFromString(word_array[i]) < enKucuk)
                {
                    enKucuk = KelimeOkuyucu.Get_intFromString(word_array[i]);
                }

            }
            return enKucuk;

        }

        public static async Task<string> isaretliSayiSil(string[] rlines, string isaret)
        {

            string yeni_number_text = "";

            // The lambda fills the captured string and overwrites rlines entries in place.
            return await Task.Run(() =>
            {

                for (int i = 0; i < rlines.Length; i++)
                {
                    // Removes the first number followed by isaret: "12) a" with ")" gives " a". A
                    // line without digits loses its first isaret.
                    rlines[i] = new Regex(Regex.Escape(Regex.Match(rlines[i], @"\d+").Value + isaret)).Replace(rlines[i], string.Empty, 1);
                    yeni_number_text += rlines[i] + Environment.NewLine;
                }

                return yeni_number_text;
            });

        }

        public static async Task<string> degistir_ArasiSayi(string[] rlines, int Yeni_sayi_baslangic)
        {

            string yeni_number_text = "";

            return await Task.Run(() =>
            {
                for (int i = 0; i < rlines.Length; i++)
                {
                    try
                    {
                        // "3 .  foo" becomes "3.foo" here, then "3. foo" after the next line.
                        rlines[i] = KelimeOkuyucu.Remove_AllWhiteSpace(rlines[i]);
                        rlines[i] = rlines[i].Replace(".", ". ");
                        // The first number's text is replaced by start plus index, so "3. foo" at
                        // index 2 with start 10 becomes "12. foo".
                        rlines[i] = new Regex(KelimeOkuyucu.Get_intFromString(rlines[i]).ToString()).Replace(rlines[i], (Yeni_sayi_baslangic + i).ToString(), 1) + Environment.NewLine;
                    }
                    catch (Exception)
                    {
                        // The first line without digits ends the loop; it and all later lines are
                        // left out of the returned text.
                        break;
                    }

                    yeni_number_text = yeni_number_text + rlines[i];
                }
                return yeni_number_text;

            });
        }

        public static bool kelime_varmi(string varmi_kelime, string cumle)
        {
            var kelimeler = KelimeOkuyucu.kelimeleriOku(cumle);
            foreach (var item in kelimeler)
            {

                if (item.Contains(varmi_kelime))
                {
                    return true;
                }

                // Beyond the Contains test above, this adds a match on the first letter with its
                // case flipped, so "ev" finds "Ev".
                if (varmi_kelime == item || KelimeOkuyucu.Kelime_HarfCevir(varmi_kelime, 0) == item ||
                KelimeOkuyucu.KelimeDuzenle(varmi_kelime, "", "\"") == item || KelimeOkuyucu.KelimeDuzenle(varmi_kelime, "", "\">") == item)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool SatirBosmu(string satir)
        {
            // A line of only spaces, which kelimeleriOku splits into empty words, counts as empty.
            if (string.IsNullOrEmpty(satir) || satir.Trim(' ') == string.Empty)
            {
                return true;
            }

            // Reaching here means the line holds something other than spaces, such as a tab, so it
            // counts as not empty.
            if (!string.IsNullOrEmpty(satir) || KelimeOkuyucu.kelime_varmi("", satir))
            {
                return false;
            }

            return false;
        }

    }
}
