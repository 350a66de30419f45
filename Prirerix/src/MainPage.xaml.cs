/*
 * Builds a live TV channel browser: a grid of channel tiles filtered by a category picker, one
 * shared video player, favourites saved in Preferences, and banner and interstitial ads. The
 * constructor creates the controls and then calls kanalEkle for each channel. Each call builds a
 * Kanal that resolves its stream URL, puts its image and favourite button in the next grid cell,
 * and is stored in kanallar at the index equal to its id. Tapping a tile swaps the picker and grid
 * for the player and starts playback, and geriTusBasinca swaps them back. Player state changes
 * show or hide the loading image, and failures step the open channel through its backup links. All
 * of this state lives in static fields that the constructor fills.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xam.Plugins.VideoPlayer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Prirerix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Vertical offset of the channel grid's scroll view, saved when a channel is opened and
        /// restored by geriTusBasinca so the user returns to the same place.
        /// </summary>
        public static double scroll_y = 0;
        /// <summary>
        /// In-memory list of favourite channel ids that mirrors the "FavoriKanallar" preference. It
        /// is refilled at startup by each Kanal constructor whose id is found in that preference.
        /// </summary>
        public static List<int> FavoriKanallar = new List<int>();
        /// <summary>
        /// Grid size: 3 columns and 25 rows are created in the constructor. The horizontal count is
        /// also the wrap point for the placement cursor.
        /// </summary>
        private static short yatay_kanal_sayisi = 3, dikey_kanal_sayisi = 25;
        /// <summary>
        /// Placement cursor (column, row) shared by kanalEkle and kategoriyeGoreKanalGoster, and
        /// read by Kanal.kanalGoster to choose the cell a tile goes into.
        /// </summary>
        static short left = 0, top = 0;

        /// <summary>
        /// All channels in creation order. Because kanalEkle assigns ids 0, 1, 2… in the same order
        /// it appends, kanallar[id] is the channel with that id, which the favourites view relies
        /// on.
        /// </summary>
        public static List<Kanal> kanallar = new List<Kanal>();
        /// <summary>
        /// Next id to hand out. It is incremented after each kanalEkle, so ids match list
        /// positions.
        /// </summary>
        static short kanalId = 0;
        static short sayac_enf = 0;
        static Random rastgeleSayi = new Random();
        /// <summary>
        /// Counts ad-eligible taps for sayacliReklamGoster and is reset to 0 each time an
        /// interstitial is shown.
        /// </summary>
        static short reklamsayac = 0;

        public static VideoPlayer videoPlayer;
        public static SvgCachedImage progressBar;
        public static StackLayout reklayout;
        public static Grid menulayout;
        public static ScrollView sc;
        public static Picker xKategoriSecici;
        public static Grid kanalmenu;
        static AdBanner banner;
        static IAdInterstitial interstitial;
        /// <summary>
        /// The channel open in the player, or null while the grid is showing. The async link lookup
        /// and the failure handling check it before touching the player.
        /// </summary>
        static Kanal suanki_kanal;
        /// <summary>
        /// Last category chosen in the picker, used by favoriKanalYenidenSirala to redraw only when
        /// the favourites view is on screen.
        /// </summary>
        private static string suanki_kategori;
        private static Label loglabel;
        private static Button button_favKanalTemizle;
        public static Android.Content.Res.AssetManager assets;

        /// <summary>
        /// One channel: its source URLs, its tile controls in the grid, and its favourite state.
        /// Opening, favouriting and fallback to backup links all go through the shared static
        /// player and lists of MainPage.
        /// </summary>
        public class Kanal
        {
            /// <summary>
            /// URL exactly as passed in. For VideoPlayer channels it is a web page that is scraped
            /// for the stream link; for other kinds it is played directly.
            /// </summary>
            public string siteKanalUrl { get; private set; }

            private string kanalAdi;
            /// <summary>
            /// URL actually given to the player. It is either the scraped link, siteKanalUrl
            /// itself, or the current backup link.
            /// </summary>
            public string kanalUrl { get; private set; }

            Xamarin.Forms.ImageButton _kanal_img;
            public ImageButton kanal_img { get { return _kanal_img; } }

            Xamarin.Forms.Button _kanal_favekle;
            public Button kanal_favekle { get { return _kanal_favekle; } }

            string _kanalResmi;
            public string kanalResmi { get { return _kanalResmi; } }

            public short KanalId;

            public KanalKategori kanalKategorisi;
            private KanalGosterici kanalGostericisi;
            /// <summary>
            /// Source kind given at construction. yedekLinkeGecir switches kanalGostericisi to
            /// Direkt while backups play, and yedekKanalSiraSifirla restores it from here.
            /// </summary>
            KanalGosterici ilk_kanalGostericisi;
            public bool favKanalmi;
            /// <summary>
            /// Index of the next backup link to try; 0 means no backup has been used yet.
            /// </summary>
            short yedekKanalSira;
            public string[] kanalYedekLinkler;

            public Kanal(short p_kanalId, string kanalAdi,
            string kanalResmi, KanalKategori kanalKategorisi, string kanalUrlsi, string[] kanalYedekLinkler,
            KanalGosterici kanalGostericisi, Grid p_menu, short p_left, short p_top)
            {
                siteKanalUrl = kanalUrlsi;
                this.kanalAdi = kanalAdi;
                _kanalResmi = kanalResmi;
                this.kanalKategorisi = kanalKategorisi;
                this.kanalGostericisi = kanalGostericisi;
                this.ilk_kanalGostericisi = kanalGostericisi;
                this.kanalYedekLinkler = kanalYedekLinkler;
                this.KanalId = p_kanalId;
                // Resolves the URL before the controls exist. kanalAyarla touches only kanalUrl
                // and, if the player already exists, its source, so it does not need the buttons
                // yet.
                kanalAyarla(true);

                _kanal_img = new ImageButton { WidthRequest = 96, HeightRequest = 120, Source = kanalResmi };
                _kanal_favekle = new Button
                {
                    WidthRequest = 120,
                    HeightRequest = 58,
                    BackgroundColor = Color.LightGray,
                    Text = "Favorilere Ekle",
                    Margin = new Thickness(0, 225, 0, 0)
                };
                // Reads the saved favourites to set favKanalmi and the button look. This must run
                // after _kanal_favekle is created, because it writes that button's text and
                // colour.
                KanalDuzeni();
                if (favKanalmi)
                    MainPage.FavoriKanallar.Add(KanalId);

                _kanal_favekle.Clicked += (sender, e) =>
                {
                    // Counts toward the every-fourth-tap interstitial before toggling the
                    // favourite.
                    MainPage.sayacliReklamGoster();
                    if (!favKanalmi)
                    {
                        favoriEkle();
                    }
                    else
                    {
                        favoriSil();
                    }
                };
                _kanal_img.BorderWidth = 30;
                // Opening a channel: remember and reset the scroll, replace picker and grid with
                // the player and loading image, show a full interstitial, hide the banner, then
                // reload the link and play. geriTusBasinca undoes these steps in reverse.
                _kanal_img.Clicked += (sender, e) =>
                {
                    // Set before kanal_YenidenGuncelle so that call and kanalAyarlaAsync see this
                    // channel as the open one.
                    suanki_kanal = this;
                    scroll_y = sc.ScrollY;
                    sc.IsEnabled = false;
                    sc.ScrollToAsync(0, 0, false);
                    menulayout.Children.Remove(kanalmenu);
                    menulayout.Children.Remove(xKategoriSecici);
                    reklamGoster();
                    Goster(banner, false);
                    menulayout.Children.Add(videoPlayer);
                    menulayout.Children.Add(progressBar);
                    videoPlayer.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                    videoPlayer.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                    progressBar.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                    progressBar.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                    // Re-resolves the link on every open, so a VideoPlayer channel scrapes its
                    // page again. The async result reaches the player only if this channel is
                    // still open.
                    kanal_YenidenGuncelle();
                    videoPlayer.AutoPlay = true;
                    videoPlayer.Play();
                };
                // Image and button share one grid cell. The button's 225 top margin offsets it
                // inside that cell.
                p_menu.Children.Add(_kanal_img, p_left, p_top);
                p_menu.Children.Add(_kanal_favekle, p_left, p_top);
            }

            /// <summary>
            /// Puts the channel back on its original source kind and its first backup, so the next
            /// failure sequence starts from the beginning. geriTusBasinca calls this when leaving
            /// the player.
            /// </summary>
            public void yedekKanalSiraSifirla()
            {
                kanalGostericisi = ilk_kanalGostericisi;
                yedekKanalSira = 0;
            }

            /// <summary>
            /// Steps through the backup links one per failure. On the failure after the last one,
            /// the channel is reset to its first source and the page link is fetched again, so the
            /// cycle starts over.
            /// </summary>
            public void yedekLinkeGecir()
            {
                videoPlayer.Pause();
                // With an empty backup array this branch is skipped, so every failure just reloads
                // the original source.
                if (yedekKanalSira < kanalYedekLinkler.Length)
                {
                    kanalGostericisi = KanalGosterici.Direkt;
                    kanalUrl = kanalYedekLinkler[yedekKanalSira];
                    videoPlayer.VideoSource = kanalUrl;
                    // Example with two backups: failure 1 plays index 0 (sira becomes 1), failure
                    // 2 plays index 1 (sira 2), failure 3 takes the else branch and reloads the
                    // original.
                    yedekKanalSira++;
                }
                else
                {
                    yedekKanalSiraSifirla();
                    // Async reload, so the page link arrives later. kanalAyarlaAsync pushes it to
                    // the player only because kanalGostericisi was just restored to its original
                    // kind.
                    kanalAyarla(true);
                }
                videoPlayer.Play();
            }

            /// <summary>
            /// Adds the id to the in-memory list and appends "id," to the saved string, so the
            /// preference is a comma-terminated list such as "3,12,".
            /// </summary>
            public void favoriEkle()
            {
                FavoriKanallar.Add(this.KanalId);
                if (Preferences.ContainsKey("FavoriKanallar"))
                    Preferences.Set("FavoriKanallar", Preferences.Get("FavoriKanallar", string.Empty) + KanalId.ToString() + ",");
                else
                    Preferences.Set("FavoriKanallar", KanalId.ToString() + ",");
                // Refreshes favKanalmi and the button. The favourites grid itself is not redrawn
                // here.
                KanalDuzeni();
            }

            /// <summary>
            /// Removes the id from memory and from the saved list, then refreshes the button.
            /// </summary>
            public void favoriSil()
            {
                FavoriKanallar.Remove(this.KanalId);
                if (Preferences.ContainsKey("FavoriKanallar"))
                {
                    // Prepending a comma lets every entry be matched as ",id,". Example: "3,12,"
                    // becomes ",3,12,", and removing id 3 replaces ",3," with "," to give ",12,".
                    // Substring(1) then drops the added comma and stores "12,". Matching with both
                    // commas keeps id 1 from touching "12".
                    string kayit = ("," + Preferences.Get("FavoriKanallar", string.Empty)).Replace("," + KanalId.ToString() + ",", ",");
                    Preferences.Set("FavoriKanallar", kayit.Substring(1));
                }
                KanalDuzeni();
            }

            /// <summary>
            /// Derives favourite state from Preferences rather than from FavoriKanallar, and
            /// updates the button colour and text to match.
            /// </summary>
            public void KanalDuzeni()
            {
                favKanalmi = MainPage.favoriKanalMi(this.KanalId);
                if (favKanalmi)
                {
                    _kanal_favekle.BackgroundColor = Color.Yellow;
                    _kanal_favekle.Text = "| " + kanalAdi + " |" + System.Environment.NewLine + "Favori Kanal";
                }
                else
                {
                    _kanal_favekle.BackgroundColor = Color.LightGray;
                    _kanal_favekle.Text = "| " + kanalAdi + " |" + System.Environment.NewLine + "Favorilere Ekle";
                }
            }

            /// <summary>
            /// Removes this channel's two tiles from the grid. With true it re-adds them at the
            /// shared cursor (MainPage.left, MainPage.top). Removing first keeps a tile from being
            /// in the grid twice, so calling it again only moves the tile.
            /// </summary>
            public void kanalGoster(bool durum)
            {
                if (!durum)
                {
                    if (kanalmenu.Children.Contains(kanal_img))
                        kanalmenu.Children.Remove(kanal_img);
                    if (kanalmenu.Children.Contains(kanal_favekle))
                        kanalmenu.Children.Remove(kanal_favekle);
                }
                else
                {
                    if (kanalmenu.Children.Contains(kanal_img))
                        kanalmenu.Children.Remove(kanal_img);
                    kanalmenu.Children.Add(kanal_img, MainPage.left, MainPage.top);
                    if (kanalmenu.Children.Contains(kanal_favekle))
                        kanalmenu.Children.Remove(kanal_favekle);
                    kanalmenu.Children.Add(kanal_favekle, MainPage.left, MainPage.top);
                }
            }

            /// <summary>
            /// Runs synchronously until the download is awaited, then finishes later on resume. An
            /// empty string comes back if the download or the parsing fails.
            /// </summary>
            private async void kanalAyarlaAsync()
            {
                kanalUrl = await HTML_KanalLinkAlAsync(siteKanalUrl);
                // The link goes to the player only while this channel is open on its page source,
                // so it replaces neither a backup link nor another channel.
                if (suanki_kanal == this && kanalGostericisi == KanalGosterici.VideoPlayer)
                {
                    videoPlayer.VideoSource = kanalUrl;
                }
            }
            /// <summary>
            /// With asyncmi true, the method returns before kanalUrl is set for VideoPlayer
            /// channels. The player source assigned below is the previous value until
            /// kanalAyarlaAsync pushes the new URL to videoPlayer.
            /// </summary>
            public void kanalAyarla(bool asyncmi)
            {
                // Only the VideoPlayer kind scrapes a page; every other kind, including Bos and
                // Browser, uses siteKanalUrl as the stream itself.
                if (this.kanalGostericisi == KanalGosterici.VideoPlayer)
                {
                    if (asyncmi == true)
                    {
                        kanalAyarlaAsync();
                    }
                    else
                    {
                        kanalUrl = HTML_KanalLinkAl(siteKanalUrl);
                    }
                }
                else
                {
                    kanalUrl = siteKanalUrl;
                }
                // Null only before the MainPage constructor creates the player.
                if (videoPlayer != null)
                {
                    videoPlayer.VideoSource = kanalUrl;
                }
            }
        }

        static string KanalAl(string veriler)
        {
            string dokuman_kanal = "";
            if (veriler.IndexOf("file: ") > 0)
            {
                string sonsatir = veriler.Substring(veriler.IndexOf("file: "));
                dokuman_kanal = sonsatir.Substring(0, sonsatir.IndexOf(","));
                // Quotes become spaces here and are removed with all other spaces two lines below,
                // so any space inside the link is removed too.
                dokuman_kanal = dokuman_kanal.Replace('"', ' ');
                dokuman_kanal = dokuman_kanal.Replace("file: ", "");
                dokuman_kanal = dokuman_kanal.Replace(" ", "");
                return dokuman_kanal;
            }
            else
            {
                return dokuman_kanal;
            }
        }
        /// <summary>
        /// Blocking download of the page, then parsing. Any network or parse exception gives an
        /// empty string instead of a link.
        /// </summary>
        public static string HTML_KanalLinkAl(string site)
        {
            WebClient web = null;
            try
            {
                web = new WebClient();
                string sourcecode = web.DownloadString(new Uri(site));
                return KanalAl(sourcecode);
            }
            catch (Exception)
            {
                if (web != null)
                {
                    web.Dispose();
                }
                return string.Empty;
            }
            finally
            {
                if (web != null)
                {
                    web.Dispose();
                }
            }
        }

        /// <summary>
        /// Same parsing as KanalAl but run on a worker thread through Task.Run. An exception inside
        /// the lambda comes out at the await in HTML_KanalLinkAlAsync, where it is caught.
        /// </summary>
        static async Task<string> KanalAlAsync(string veriler)
        {
            string dokuman_kanal = "";
            return await Task.Run(() =>
             {
                 if (veriler.IndexOf("file: ") > 0)
                 {
                     string sonsatir = veriler.Substring(veriler.IndexOf("file: "));
                     dokuman_kanal = sonsatir.Substring(0, sonsatir.IndexOf(","));
                     dokuman_kanal = dokuman_kanal.Replace('"', ' ');
                     dokuman_kanal = dokuman_kanal.Replace("file: ", "");
                     dokuman_kanal = dokuman_kanal.Replace(" ", "");
                     return dokuman_kanal;
                 }
                 else
                 {
                     return dokuman_kanal;
                 }
             });
        }
        /// <summary>
        /// Non-blocking counterpart of HTML_KanalLinkAl used by kanalAyarlaAsync. It also returns
        /// an empty string on any failure.
        /// </summary>
        public async static Task<string> HTML_KanalLinkAlAsync(string site)
        {
            WebClient web = null;
            try
            {
                web = new WebClient();
                string sourcecode = await web.DownloadStringTaskAsync(new Uri(site));
                return await KanalAlAsync(sourcecode);
            }
            catch (Exception)
            {
                if (web != null)
                {
                    web.Dispose();
                }
                return string.Empty;
            }
            finally
            {
                if (web != null)
                {
                    web.Dispose();
                }
            }
        }

        /// <summary>
        /// Forwards to DisplayAlert and drops the returned task, so the caller continues without
        /// waiting for the alert to close.
        /// </summary>
        public void displayAlert(string title, string message, string cancel)
        {
            base.DisplayAlert(title, message, cancel);
        }

        /// <summary>
        /// Creates the next channel with id kanalId at cell (left, top), then advances the cursor.
        /// Example: with 3 columns, after the third channel left reaches 3, so it wraps to 0 and
        /// top moves to row 1. Ids and cells therefore follow call order.
        /// </summary>
        static void kanalEkle(string kanalAdi,
            string kanalResmi, KanalKategori kanalKategorisi, string kanalUrlsi, string[] kanalYedekLinkler,
            KanalGosterici kanalGostericisi)
        {
            Kanal kanal = new Kanal(
                 p_kanalId: kanalId,
                 kanalAdi: kanalAdi,
                 kanalResmi: kanalResmi,
                 kanalKategorisi: kanalKategorisi,
                 kanalUrlsi: kanalUrlsi,
                 kanalYedekLinkler: kanalYedekLinkler,
                 kanalGostericisi: kanalGostericisi,
                 p_menu: kanalmenu, p_left: left, p_top: top);
            // The Kanal constructor has already added its tiles at the old cursor, so the cursor
            // moves only after construction.
            left++;
            if (left > yatay_kanal_sayisi - 1)
            {
                left = 0;
                top++;
            }
            kanallar.Add(kanal);
            kanalId++;
        }

        static void gridSifirla()
        {
            // Puts the placement cursor back at the top-left cell.
            left = 0; top = 0;
        }

        public MainPage()
        {
            // Static controls are assigned from the XAML-generated fields below. The rest of the
            // page reads them only through these statics.
            InitializeComponent();

            button_favKanalTemizle = new Button
            {
                WidthRequest = 120,
                HeightRequest = 50,
                BackgroundColor = Color.Gray,
                Text = "Favorileri Temizle",
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
            };
            // The clear-favourites button is shown only in the favourites view, where
            // kategoriyeGoreKanalGoster inserts it above the grid.
            button_favKanalTemizle.Clicked += (sender, e) =>
            {
                sayacliReklamGoster();
                favoriKanallariTemizle();
            };

            menulayout = menulayoutxaml;
            sc = scroll;

            Color arkaplancolor = Color.FromHex("#012");
            menulayout.BackgroundColor = arkaplancolor;
            sc.BackgroundColor = arkaplancolor;
            reklayout = rkLayout;

            // May be null if no platform implementation is registered. Both ad methods check for
            // null before calling ShowAd.
            interstitial = DependencyService.Get<IAdInterstitial>();
            banner = new AdBanner();
            reklayout.Children.Add(banner);

            xKategoriSecici = new Picker();
            xKategoriSecici.Margin = new Thickness(0, 110, 0, 0);
            xKategoriSecici.Title = "Kategori Seç";
            xKategoriSecici.BackgroundColor = Color.Aqua;
            xKategoriSecici.TitleColor = Color.Black;
            xKategoriSecici.TextColor = Color.Black;
            // Category items use the enum names so that kategoriyeGoreKanalGoster can compare the
            // chosen text with KanalKategori.ToString(). "Favoriler" is the one item that is not a
            // category.
            xKategoriSecici.Items.Add(KanalKategori.TumKanallar.ToString());
            xKategoriSecici.Items.Add("Favoriler");
            xKategoriSecici.Items.Add(KanalKategori.Ulusal.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Haber.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Sinema.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Belgesel.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Spor.ToString());
            xKategoriSecici.Items.Add(KanalKategori.ÇizgiFilm.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Yerel.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Müzik.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Ekonomi.ToString());
            xKategoriSecici.Items.Add(KanalKategori.Yemek.ToString());
            xKategoriSecici.SelectedIndexChanged += (sender, e) =>
            {
                sayacliReklamGoster();

                // Index 1 is the "Favoriler" item, so the order of the Items.Add calls below must
                // not change. Every selection is stored in suanki_kategori, so that
                // favoriKanalYenidenSirala knows when the favourites view is showing.
                if (xKategoriSecici.SelectedIndex != 1)
                {
                    suanki_kategori = xKategoriSecici.SelectedItem.ToString();
                    kategoriyeGoreKanalGoster(suanki_kategori);
                }
                else
                {
                    suanki_kategori = "Favoriler";
                    kategoriyeGoreKanalGoster("Favoriler");
                }
            };
            // Picker and grid are added to menulayout here, and the player is added only when a
            // channel is opened.
            menulayout.Children.Add(xKategoriSecici);
            xKategoriSecici.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            xKategoriSecici.VerticalOptions = Xamarin.Forms.LayoutOptions.Start;
            xKategoriSecici.HeightRequest = 50;
            xKategoriSecici.WidthRequest = 100;

            // One player shared by all channels. Its controls are hidden, and AutoPlay stays off
            // until a channel is opened.
            videoPlayer = new VideoPlayer
            {
                WidthRequest = 100,
                HeightRequest = 100,
                Margin = 0,
                AreControlsDisplayed = false,
                AutoPlay = false,
                BackgroundColor = Color.Black,
            };

            // Loading image shown over the player while it buffers, caches or recovers. It starts
            // hidden and is toggled by videoUpdate.
            progressBar = new SvgCachedImage
            {
                WidthRequest = 300,
                HeightRequest = 300,
                Aspect = Aspect.AspectFit,
                Source = "videoyukleniyor.gif",
                IsVisible = false,
            };
            videoPlayer.VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
            videoPlayer.HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
            progressBar.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            progressBar.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;

            kanalmenu = new Grid();
            kanalmenu.Margin = new Thickness(0, 200, 0, 0);
            kanalmenu.RowSpacing = 85;
            kanalmenu.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            kanalmenu.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            // Star widths share the screen equally between the columns. Rows are Auto-sized, and
            // RowSpacing adds the gap between them.
            for (short i = 0; i < yatay_kanal_sayisi; i++)
            {
                kanalmenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(160, GridUnitType.Star) });
            }
            for (short i = 0; i < dikey_kanal_sayisi; i++)
            {
                kanalmenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(160, GridUnitType.Auto) });
            }
            menulayout.Children.Add(kanalmenu);

            // Subscribed before any channel is opened, so all state changes of the shared player
            // pass through videoUpdate.
            videoPlayer.MediaStateChanged += videoUpdate;

            // Channel list. Each call takes the next id and grid cell, and ids are what the
            // favourites preference stores, so inserting, removing or reordering entries changes
            // which channels saved favourites point to. VideoPlayer entries give a page to scrape;
            // Direkt entries give the stream URL; the array holds backups tried in order after
            // failures.
            kanalEkle("ATV", "atv.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/atv.html",
                new string[] { "https://streams.livetv.az/turk/atv_turk/playlist.m3u8", "http://trkvz-m.ercdn.net/trkvz-temp/atvhdm.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("A2TV", "a2tv.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/a2tv-hd-canli.html",
                new string[] { "http://trkvz-m.ercdn.net/trkvz-temp/a2tvm.m3u8", "https://mn-nl.mncdn.com/blutv_live/a2/a2.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Fox TV", "foxtv.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/fox-turkiye-01.html",
                new string[] {
                     "https://blutv-beta.akamaized.net/foxtvhd/foxtvhd.smil/chunklist_b2628000_sltur.m3u8",
                    "https://mn-nl.mncdn.com/blutv_live/foxtvhd/foxtvhd.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("360TV",
                "tv360.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/sky-turk.html",
                new string[] { "https://stream-07.ix7.dailymotion.com/sec(4wsleh6emjMKklQV7OTPyHgP1vXzPdRPRoWo071kFaE)/dm/3/x648uq8/s/live-3.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Kanal 7", "kanal7.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/kanal-7.html",
                new string[] { "https://blutv-beta.akamaized.net/kanal7hd/kanal7hd.smil/chunklist_b2628000_sltur.m3u8?hash=ac384c699d80a7b59cf9d6d96eb13458", "https://mn-nl.mncdn.com/blutv_live/kanal7hd/kanal7hd.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Kanal 7 Avrupa", "kanal7avrupa.jpg", KanalKategori.Ulusal,
               "http://www.livetvs.io/izle/kanal-7-avrupa.html",
               new string[] { },
               KanalGosterici.VideoPlayer);
            kanalEkle("TVT", "tvt.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/tvt.html",
                new string[] { "http://l.land02.live:8080/KULLANICI_ADI/SIFRE/131232" },
                KanalGosterici.VideoPlayer);
            // Direkt: this URL is played as-is, without any page download.
            kanalEkle("Kanal D", "kanald.png", KanalKategori.Ulusal,
                "http://media.netd.com.tr/S2/HLS_LIVE/kanald/index.m3u8",
                new string[] { "https://soledge7.dogannet.tv/S2/HLS_LIVE/kanald/index.m3u8", "https://blutv-beta.akamaized.net/kanaldhd/kanaldhd.smil/playlist.m3u8" },
                KanalGosterici.Direkt);
            kanalEkle("TEVE 2", "teve2.png", KanalKategori.Ulusal,
                "http://soledge7.dogannet.tv/S1/HLS_LIVE/tv2/1000/prog_index.m3u8",
                new string[] { "https://streams.livetv.az/turk/tv2_stream/playlist.m3u8 " },
                KanalGosterici.Direkt);
            kanalEkle("Show Max",
                "showmax.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/show-max.html",
                new string[] { "http://l.land02.live:8080/KULLANICI_ADI/SIFRE/64460" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Show TV", "showtv.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/show-tv.html",
                new string[] { "https://mn-nl.mncdn.com/blutv_live/showhd/showtvhd.smil/playlist.m3u8", "http://streams.livetv.az/turk/showtv/playlist.m3u8"
                            , "https://mn-nl.mncdn.com/blutv_live/showhd/showtvhd.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("STAR TV", "startv.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/star-tv.html",
                new string[] { "http://lcgid8xu.rocketcdn.com/startvhd.stream_360p/chunklist.m3u8" , "https://streams.livetv.az/turk/star_stream/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Euro Star TV",
                "eurostar.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/canli-euro-star-hd.html",
                new string[] { "http://xrklj56s.rocketcdn.com/eurostar.stream_360p/chunklist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TRT 1",
                "trt1.png", KanalKategori.Ulusal,
                "http://trtcanlitv-lh.akamaihd.net/i/TRT1HD_1@181842/master.m3u8",
                new string[] { "http://trtcanlitv-lh.akamaihd.net/i/TRT1HD_1@181842/master.m3u8" },
                KanalGosterici.Direkt);
            kanalEkle("TV8", "tv8.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/tv8.html",
                new string[] { "https://streams2.livetv.az/turk/tv8_stream/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TV8.5", "tv85.jpg", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/tv8-bucuk.html",
                new string[] { "http://176.10.117.21:8081/aypitv/TV8_bucuk/chunks.m3u8?nimblesessionid=10334669",
                    "https://59cba4d34b678.streamlock.net/live/tv8-5/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TGRT Haber", "tgrthaber.png", KanalKategori.Haber,
                "http://www.livetvs.io/izle/tgrt-haber.html",
                new string[] { "http://cdn1.streamencoding.com:1935/tgrt_haber/tgrt1/playlist.m3u8", "rtmp://cdn1.streamencoding.com/tgrt_haber/tgrt1" },
                KanalGosterici.VideoPlayer);
            kanalEkle("24TV", "tv24.png", KanalKategori.Haber,
                "http://www.livetvs.io/izle/kanal-24.html",
                new string[] { "https://mn-nl.mncdn.com/kanal24/smil:kanal24.smil/iptvdelisi.m3u8",
                    "https://mn-nl.mncdn.com/blutv_live/24hd/24hd.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Halk TV",
                "halktv.png", KanalKategori.Haber,
                "https://blutv-beta.akamaized.net/halktv/halktv.smil/playlist.m3u8",
                new string[] { "https://mn-nl.mncdn.com/blutv_live/halktv/halktv.smil/playlist.m3u8" },
                KanalGosterici.Direkt);
            kanalEkle("A Haber", "ahaber.png", KanalKategori.Haber,
                "http://www.livetvs.io/izle/a-haber.html",
                new string[] { "https://streams.livetv.az/turk/ahaber_stream/playlist.m3u8",
                    "http://trkvz-m.ercdn.net/trkvz-temp/ahaberhdm.m3u8",
                    "https://mn-nl.mncdn.com/blutv_live/ahaber/ahaber.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Akıllı TV", "akillitv.png", KanalKategori.Ulusal,
                "http://www.livetvs.io/izle/akilli-tv.html",
                new string[] { "http://akillitvhls.cdn.streamprovider.net/chunklist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Cartoon Network", "cartoonnetwork.jpg", KanalKategori.ÇizgiFilm,
               "http://www.livetvs.io/izle/cartoon-network-turk.html",
               new string[] {"https://streams.livetv.az/turk/cartoon/playlist.m3u8"  },
               KanalGosterici.VideoPlayer);
            kanalEkle("Disney Channel",
                "disneychannel.png", KanalKategori.ÇizgiFilm,
                "http://www.livetvs.io/izle/disney-channel-turkiye-hd-izle.html",
                new string[] { "https://streams.livetv.az/turk/disney/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Minika GO",
                "minikago.png", KanalKategori.ÇizgiFilm,
                "http://www.livetvs.io/izle/minikacocuk-canli-izle.html",
                new string[] { "http://trkvz-m.ercdn.net/trkvz-temp/minikagom.m3u8", "https://streams.livetv.az/turk/minika_go/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Minika ÇOCUK", "minikacocuk.png", KanalKategori.ÇizgiFilm,
                "http://www.livetvs.io/izle/minikacocuk-canli-izle.html",
                new string[] { "http://trkvz-m.ercdn.net/trkvz-temp/minikagococukm.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TRT ÇOCUK", "trtcocuk.jpg", KanalKategori.ÇizgiFilm,
                "http://www.livetvs.io/izle/trt-cocuk-izle.html",
                new string[] { "http://trtcanlitv-lh.akamaihd.net/i/TRTCOCUK_1@181844/master.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Alman Türk TV",
                "canlitv724.png", KanalKategori.Sinema,
                "http://almanyadaturktv.radyotelekomtv.com:1935/almanyadaturktv/almanyadaturktv/chunklist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("TGRT Belgesel", "tgrtbelgesel.png", KanalKategori.Belgesel,
                "http://www.livetvs.io/izle/tgrt-belgesel.html",
                new string[] { "http://cdn1.streamencoding.com:1935/tgrt_belgesel/tgrt1/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TRT AVAZ", "trtavaz.jpg", KanalKategori.Belgesel,
               "http://trtcanlitv-lh.akamaihd.net/i/TRTAVAZ_1@182244/master.m3u8",
               new string[] { },
               KanalGosterici.Direkt);
            kanalEkle("Aile TV", "canlitv724.png", KanalKategori.Belgesel,
                "http://ms.n1.tvkur.noccdn.com/cdn/559148303a53d/playlist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("TRT BELGESEL", "trtbelgesel.jpg", KanalKategori.Belgesel,
                "http://trtcanlitv-lh.akamaihd.net/i/TRTBELGESEL_1@182145/master.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("CNN TÜRK", "canlitv724.png", KanalKategori.Haber,
                "http://web.canlitvlive.io/izle/yeni-cnn-turk-izle-canli.html",
                new string[] { "http://media.netd.com.tr/S1/HLS_LIVE/cnn_turk/1000/prog_index.m3u8",
                    "https://soledge7.dogannet.tv/S2/HLS_LIVE/cnn_turk/1000/prog_index.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TRT HABER",
                "trthaber.png", KanalKategori.Haber,
                "http://www.livetvs.io/izle/trt-haber.html",
                new string[] { "http://trtcanlitv-lh.akamaihd.net/i/TRTHABERHD_1@181942/master.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TRT SPOR",
                "trtspor.png", KanalKategori.Spor,
                 "http://www.livetvs.io/izle/trt-3-spor.html",
                new string[] { "http://trtcanlitv-lh.akamaihd.net/i/TRTSPOR1_1@182042/master.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("TRT TÜRK",
                "trtturk.png", KanalKategori.Belgesel,
                "http://trtcanlitv-lh.akamaihd.net/i/TRTTURK_1@182144/master.m3u8",
                new string[] { "http://trtcanlitv-lh.akamaihd.net/i/TRTTURK_1@182144/master.m3u8" },
                KanalGosterici.Direkt);
            kanalEkle("Ülke TV",
                "ulketv.jpg", KanalKategori.Haber,
                "http://www.livetvs.io/izle/ulke-tv.html",
                new string[] { "https://mn-nl.mncdn.com/blutv_live/ulketvhd/ulketvhd.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Ulusal Kanal", "ulusalkanal.png", KanalKategori.Haber,
                "http://www.livetvs.io/izle/ulusal-kanal.html",
                new string[] { "http://98.142.98.125:1935/ulusaltv/ulusaltv/iptvdelisi.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Yaban TV",
                "yabantv.png", KanalKategori.Belgesel,
                "http://www.livetvs.io/izle/yaban-tv.html",
                new string[] { "http://yayin3.sanaltv.com:1935/live1/yabantv/iptvdelisi.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Bengütürk",
                "benguturk.png", KanalKategori.Haber,
                "http://www.livetvs.io/izle/benguturk-tv.html",
                new string[] { "https://stream-01.dc3.dailymotion.com/sec(Rt6MMB82ZLcHsd-t3Q1irfaO96Bgh3Y4JBYmw-1xf7c)/dm/3/x6ikbyi/d/live-3.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Kanal B", "kanalb.jpg", KanalKategori.Haber,
                "http://www.livetvs.io/izle/kanal-b.html",
                new string[] { "http://212.174.58.161/hls-live/livepkgr/_definst_/liveevent/kanalb.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("HABERTÜRK", "haberturk.png", KanalKategori.Haber,
                "http://www.livetvs.io/izle/haberturk.html",
                new string[] { "https://streams.livetv.az/turk/haber_stream/playlist.m3u8", "https://mn-nl.mncdn.com/blutv_live/haberturkhd/haberturkhd.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("A Para", "apara.png", KanalKategori.Ekonomi,
                "http://www.livetvs.io/izle/a-para.html",
                new string[] { "https://mn-nl.mncdn.com/blutv_live/apara/apara.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("A Spor",
                "aspor.png", KanalKategori.Spor,
                 "http://www.livetvs.io/izle/a-spor.html",
                new string[] {
                    "https://streams.livetv.az/turk/aspor_stream/playlist.m3u8",
                    "http://trkvz-m.ercdn.net/trkvz-temp/asporhdm.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("NTV",
                "ntv.png", KanalKategori.Haber,
                 "http://www.livetvs.io/izle/ntv.html",
                new string[] { "http://nt4p9nef.rocketcdn.com/ntvhd.stream_720p/chunklist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("NTV Spor",
                "ntvspor.png", KanalKategori.Spor,
                "http://46.105.233.106:8181/hls/ntvspor/playlist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("SPORTS TV", "sportstv.png", KanalKategori.Spor,
                "http://www.livetvs.io/izle/sports-tv.html",
                new string[] { "https://mn-nl.mncdn.com/blutv_live/sportstv/sportstv.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("İdman TV",
                "idmantv.png", KanalKategori.Spor,
                "http://94.20.74.243:4022/udp/239.254.10.8:1234",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Beinsports",
                "beinsports.png", KanalKategori.Spor,
                "http://www.livetvs.io/izle/bein-sports-haber-izle.html",
                new string[] { },
                KanalGosterici.VideoPlayer);
            kanalEkle("Kaçkar TV",
                "kackartv.jpeg", KanalKategori.Yerel,
                "http://www.livetvs.io/izle/kackar-tv.html",
                new string[] { },
                KanalGosterici.VideoPlayer);
            kanalEkle("Mercan TV",
                "mercantv.png", KanalKategori.Yerel,
                "http://yerelmedya.tv:1935/mercantv/bant1/chunklist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Sarıyer TV",
                "canlitv724.png", KanalKategori.Yerel,
                "http://s01.vpis.io/sariyer/sariyer.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Beyaz TV",
                "beyaztv.png", KanalKategori.Sinema,
                "http://www.livetvs.io/izle/beyaz-tv.html",
                new string[] { "https://streams.livetv.az/turk/beyaz/playlist.m3u8", "https://mn-nl.mncdn.com/blutv_live/beyaztv/beyaztv.smil/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("1An TV",
                "birantv.png", KanalKategori.Sinema,
                "http://ms.n1.tvkur.noccdn.com/cdn/559148303a53d/playlist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Em TV", "emtv.png", KanalKategori.Sinema,
              "http://www.livetvs.io/izle/tvem.html",
              new string[] { "http://win1.yayin.com.tr/TVEM/TVEM/chunklist_w1651753303.m3u8" },
              KanalGosterici.VideoPlayer);
            kanalEkle("FRM TV", "canlitv724.png", KanalKategori.Sinema,
               "https://5c93d52328c1b.streamlock.net/live/myStream/chunklist_w1993176933.m3u8",
               new string[] { },
               KanalGosterici.Direkt);
            kanalEkle("FX TV", "canlitv724.png", KanalKategori.Sinema,
                "https://blutv-beta.akamaized.net/fx/fx.smil/chunklist_b2628000_sltur.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("YAN SİNEMA", "canlitv724.png", KanalKategori.Sinema,
               "http://78.129.184.15:16705/streaming/stream/chunklist_w1888536308.m3u8",
               new string[] { },
               KanalGosterici.Direkt);
            kanalEkle("CİNE5 TV", "canlitv724.png", KanalKategori.Sinema,
               "https://win1.yayin.com.tr/cine5/cine5/chunklist_w496202729.m3u8",
               new string[] {"https://win1.yayin.com.tr/cine5/cine5/chunklist_w857450294.m3u8 "  },
               KanalGosterici.Direkt);
            kanalEkle("Tv41", "tv41.png", KanalKategori.Sinema,
               "http://stream.taksimbilisim.com:1935/tv41/smil:tv41.smil/iptvdelisi.m3u8",
               new string[] { },
               KanalGosterici.Direkt);
            kanalEkle("Kanal T", "kanalt.jpg", KanalKategori.Sinema,
                "http://www.livetvs.io/izle/kanalt.html",
                new string[] { "http://207.180.223.92:1935/live/kanalt/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Karadeniz TV",
                "karadeniztv.png", KanalKategori.Yerel,
               "http://www.livetvs.io/izle/karadeniz-krt-tv.html",
               new string[] { },
               KanalGosterici.VideoPlayer);
            kanalEkle("DMAX", "dmax.png", KanalKategori.Belgesel,
                "https://jviqfbc2.rocketcdn.com/dmax.smil/chunklist_b2328000_sltur.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Köy TV",
                "koytv.png", KanalKategori.Belgesel,
               "http://www.livetvs.io/izle/koy-tv.html",
               new string[] { "http://195.244.32.3/koytv/live/chunks.m3u8" },
               KanalGosterici.VideoPlayer);
            kanalEkle("Makine TV",
                "makinetv.png", KanalKategori.Belgesel,
                 "http://www.livetvs.io/izle/makine-tv.html",
                new string[] { "http://46.20.13.51:1935/makinetv/_definst_/makinetv/playlist.m3u8" },
                KanalGosterici.VideoPlayer);
            kanalEkle("Mavi Karadeniz",
                "mavikaradeniztv.png", KanalKategori.Yerel,
               "http://www.livetvs.io/izle/mavi-karadeniz-tv.html",
               new string[] { "http://yerelmedya.tv:1935/mavikaradeniz/bant1/chunklist.m3u8" },
               KanalGosterici.VideoPlayer);
            kanalEkle("TRT Müzik",
                "canlitv724.png", KanalKategori.Müzik,
                "http://trtcanlitv-lh.akamaihd.net/i/TRTMUZIK_1@181845/master.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("TMB TV",
                "tmbtv.png", KanalKategori.Müzik,
                 "http://www.livetvs.io/izle/tmb-tv.html",
                new string[] { },
                KanalGosterici.VideoPlayer);
            kanalEkle("Kral TV",
                "kraltv.png", KanalKategori.Müzik,
                "http://mid5dg6m.rocketcdn.com/kraltv_720/chunklist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Powertürk",
                "powerturk.png", KanalKategori.Müzik,
                "https://livetv.powerapp.com.tr/powerturktv/powerturkhd.smil/chunklist.sltur.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Power TV", "powertv.png", KanalKategori.Müzik,
                "https://livetv.powerapp.com.tr/powertv/powerhd.smil/chunklist.sltur.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Kral World",
                "kralworld.png", KanalKategori.Müzik,
                "https://livetv.powerapp.com.tr/powertv/powerhd.smil/chunklist.sltur.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Kral POP Konser", "kralpopkonser.png", KanalKategori.Müzik,
                "https://0ajuu84p.rocketcdn.com/kraldijital-popkonsertv.smil/chunklist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Dream TV",
                "dreamtv.png", KanalKategori.Müzik,
                "http://live.netd.com.tr/S1/HLS_LIVE/dreamtv/1000/prog_index.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Dream Türk TV",
                "dreamturktv.png", KanalKategori.Müzik,
                "http://live.netd.com.tr/S1/HLS_LIVE/dreamturktv/1000/prog_index.m3u8",
                new string[] { },
                KanalGosterici.Direkt);
            kanalEkle("Kral POP",
                "kralpop.png", KanalKategori.Müzik,
                "http://bqgsd19q.rocketcdn.com/kralpop_720/chunklist.m3u8",
                new string[] { },
                KanalGosterici.Direkt);

            // Makes sure the clear-favourites button is not in the layout at startup, since the
            // first category shown is not the favourites view.
            if (menulayout.Children.Contains(button_favKanalTemizle))
                menulayout.Children.Remove(button_favKanalTemizle);

            // Starts saving application properties without awaiting the result.
            Application.Current.SavePropertiesAsync();
        }
        /// <summary>
        /// Shows an interstitial on every fourth call. reklamsayac goes 1, 2, 3, and on the 4th
        /// call it exceeds 3, the ad is shown and the count resets to 0. Nothing is counted when no
        /// interstitial service exists.
        /// </summary>
        public static void sayacliReklamGoster()
        {
            if (interstitial != null)
            {
                reklamsayac++;
                if (reklamsayac > 3)
                {
                    interstitial.ShowAd();
                    reklamsayac = 0;
                }
            }
        }
        /// <summary>
        /// Unlike sayacliReklamGoster, shows the interstitial on every call; it is used when a
        /// channel is opened.
        /// </summary>
        public static void reklamGoster()
        {
            if (interstitial != null)
            {
                interstitial.ShowAd();
            }
        }
        /// <summary>
        /// Writes IsVisible only when the value changes, so repeated buffering events do not set it
        /// again.
        /// </summary>
        private static void GosterProgressBar(bool durum)
        {
            if (progressBar != null)
            {
                if (progressBar.IsVisible != durum)
                    progressBar.IsVisible = durum;
            }
        }

        private static void rastgeleSayiDegistir()
        {
            // Next(0, 3) excludes the upper bound, so sayac_enf becomes 0, 1 or 2.
            sayac_enf = (short)rastgeleSayi.Next(0, 3);
        }

        /// <summary>
        /// Leaves the player and returns to the grid. It must only be called while a channel is
        /// open, because suanki_kanal is used without a null check. Picker and grid are added back
        /// in that order, matching the constructor, and the saved scroll offset is restored.
        /// </summary>
        public static void geriTusBasinca()
        {
            if (videoPlayer != null)
            {
                // AutoPlay is turned off so the player does not start again while it is not on
                // screen.
                videoPlayer.AutoPlay = false;
                videoPlayer.Pause();
            }

            // Clearing suanki_kanal stops a pending kanalAyarlaAsync from writing its link into
            // the player after leaving.
            suanki_kanal.yedekKanalSiraSifirla();
            suanki_kanal = null;
            menulayout.Children.Remove(videoPlayer);
            menulayout.Children.Remove(progressBar);
            videoPlayer.VerticalOptions = LayoutOptions.CenterAndExpand;
            videoPlayer.HorizontalOptions = LayoutOptions.CenterAndExpand;
            Goster(banner, true);
            sc.IsEnabled = true;
            sc.ScrollToAsync(0, scroll_y, false);
            menulayout.Children.Add(xKategoriSecici);
            menulayout.Children.Add(kanalmenu);
        }

        /// <summary>
        /// Maps each player state to loading-image visibility and recovery. Buffering and caching
        /// show the image, and Playing hides it. Completed reloads the channel's link and plays
        /// again. Failed both reloads the link and moves to the next backup.
        /// </summary>
        private static void videoUpdate(object sender, EventArgs e)
        {
            if (loglabel != null)
            {
                loglabel.Text = videoPlayer.MediaState.ToString();
            }

            switch (videoPlayer.MediaState)
            {
                case Xam.Plugins.VideoPlayer.MediaState.Completed:
                    GosterProgressBar(true);
                    // Reloading the channel's link and playing again after Completed restarts
                    // playback of the same channel.
                    kanal_YenidenGuncelle();
                    videoPlayer.Play();
                    break;
                case Xam.Plugins.VideoPlayer.MediaState.Buffering:
                    GosterProgressBar(true);
                    break;
                case Xam.Plugins.VideoPlayer.MediaState.Caching:
                    GosterProgressBar(true);
                    break;
                case Xam.Plugins.VideoPlayer.MediaState.AsyncCaching:
                    GosterProgressBar(true);
                    break;
                case Xam.Plugins.VideoPlayer.MediaState.Failed:
                    GosterProgressBar(true);
                    // This async reload of the original link runs alongside yedekLinkeGecir, and
                    // reaches videoPlayer.VideoSource only if the channel is back on its page
                    // source by then.
                    kanal_YenidenGuncelle();
                    if (suanki_kanal != null)
                    {
                        suanki_kanal.yedekLinkeGecir();
                    }
                    break;
                case Xam.Plugins.VideoPlayer.MediaState.Playing:
                    GosterProgressBar(false);
                    break;
                case Xam.Plugins.VideoPlayer.MediaState.Paused:
                    break;
                default:
                    break;
            }
        }

        private static void kanal_YenidenGuncelle()
        {
            if (suanki_kanal != null)
                suanki_kanal.kanalAyarla(true);
        }

        /// <summary>
        /// Shows and enables a view, or hides and disables it, and moves focus to match. A null
        /// view is ignored.
        /// </summary>
        private static void Goster(View v, bool durum)
        {
            if (v != null)
            {
                v.IsVisible = durum;
                v.IsEnabled = durum;
                if (!durum)
                    v.Unfocus();
                else if (durum)
                    v.Focus();
            }
        }

        /// <summary>
        /// Redraws the grid for one category, "Favoriler", or the TumKanallar name. Only the chosen
        /// channels are placed back, packed from cell (0,0), using the same cursor and wrap rule as
        /// kanalEkle.
        /// </summary>
        public static void kategoriyeGoreKanalGoster(string p_kanalkategori)
        {
            // Takes every channel off the grid, then resets the placement cursor so the filtered
            // channels fill the grid from the top-left cell.
            for (int k = 0; k < kanallar.Count; k++)
            {
                kanallar[k].kanalGoster(false);
            }
            top = 0; left = 0;

            // Every view except favourites drops the clear-favourites button and puts the grid
            // back at its 200 top margin.
            if (p_kanalkategori != "Favoriler")
            {
                if (menulayout != null && kanalmenu != null && button_favKanalTemizle != null)
                {
                    if (menulayout.Children.Contains(button_favKanalTemizle))
                        menulayout.Children.Remove(button_favKanalTemizle);
                    kanalmenu.Margin = new Thickness(0, 200, 0, 0);
                }
            }
            else
            {
                if (menulayout != null && kanalmenu != null && button_favKanalTemizle != null)
                {
                    // Removing before the check means the button and grid are always re-added, in
                    // that order. The grid is removed first so that it ends up after the button in
                    // menulayout, with both margins raised to make room.
                    if (menulayout.Children.Contains(button_favKanalTemizle))
                        menulayout.Children.Remove(button_favKanalTemizle);
                    if (!menulayout.Children.Contains(button_favKanalTemizle))
                    {
                        menulayout.Children.Remove(kanalmenu);
                        menulayout.Children.Add(button_favKanalTemizle);
                        button_favKanalTemizle.Margin = new Thickness(0, 150 + 30, 0, 0);
                        menulayout.Children.Add(kanalmenu);
                        kanalmenu.Margin = new Thickness(0, 200 + 40, 0, 0);
                    }
                }
            }
            // Compared by name, so the value must be exactly the enum's ToString text, as the
            // picker items provide.
            if (p_kanalkategori == KanalKategori.TumKanallar.ToString())
            {
                for (int k = 0; k < kanallar.Count; k++)
                {
                    kanallar[k].kanalGoster(true);
                    left++;
                    if (left > yatay_kanal_sayisi - 1)
                    {
                        left = 0; top++;
                    }
                }
            }
            else
            if (p_kanalkategori != "Favoriler" && p_kanalkategori != KanalKategori.TumKanallar.ToString())
            {
                for (int k = 0; k < kanallar.Count; k++)
                {
                    if (kanallar[k].kanalKategorisi.ToString() == p_kanalkategori)
                    {
                        kanallar[k].kanalGoster(true);
                        left++;
                        if (left > yatay_kanal_sayisi - 1)
                        {
                            left = 0; top++;
                        }
                    }
                }
            }
            else if (p_kanalkategori == "Favoriler")
            {
                // Walks channels in id order and places each one whose id is in FavoriKanallar, so
                // favourites appear in channel-list order, not in the order they were added.
                // kanallar[id] is valid because ids equal list positions.
                for (int k = 0; k < kanallar.Count; k++)
                    for (int i = 0; i < MainPage.FavoriKanallar.Count; i++)
                        if (k == MainPage.FavoriKanallar[i])
                        {
                            kanallar[MainPage.FavoriKanallar[i]].kanalGoster(true);
                            left++;
                            if (left > yatay_kanal_sayisi - 1)
                            {
                                left = 0; top++;
                            }
                        }
            }
        }

        /// <summary>
        /// True only if the saved comma-terminated list contains the id. Example: saved "3,12,"
        /// becomes ",3,12,", so 12 matches ",12," but 1 does not.
        /// </summary>
        public static bool favoriKanalMi(short KanalNo)
        {
            string favKanallar = "," + Preferences.Get("FavoriKanallar", string.Empty);
            if (Preferences.ContainsKey("FavoriKanallar") && favKanallar.Contains("," + KanalNo.ToString() + ","))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears memory and the stored key first, so each favoriSil only removes an id from an
        /// empty list, skips the preference edit, and refreshes its button. The grid is redrawn
        /// only if the favourites view is showing.
        /// </summary>
        public static void favoriKanallariTemizle()
        {
            FavoriKanallar.Clear();
            Preferences.Remove("FavoriKanallar");
            foreach (var item in kanallar)
            {
                item.favoriSil();
            }
            favoriKanalYenidenSirala();
        }
        /// <summary>
        /// Redraws the favourites grid only when that view is current, so other views are left as
        /// they are.
        /// </summary>
        public static void favoriKanalYenidenSirala()
        {
            if (suanki_kategori == "Favoriler")
            {
                kategoriyeGoreKanalGoster(suanki_kategori);
            }
        }
        /// <summary>
        /// How a channel's URL is used: VideoPlayer scrapes a page for the stream link, and every
        /// other value takes the URL as the stream. yedekLinkeGecir switches a channel to Direkt
        /// while its backup links play.
        /// </summary>
        public enum KanalGosterici
        {
            Bos, Browser, VideoPlayer, Direkt
        }
        /// <summary>
        /// Names double as picker text and as the strings kategoriyeGoreKanalGoster compares, so
        /// renaming a member changes both. TumKanallar is a view choice, not a category given to
        /// channels.
        /// </summary>
        public enum KanalKategori
        {
            TumKanallar, Ulusal, Sinema, Haber, Ekonomi, ÇizgiFilm, Spor, Belgesel, Müzik, Yerel, Yemek
        }
    }
}
