/*
 * Builds a non-interactive backdrop of logo strips that drift horizontally, with a vertical veil
 * on top that fades into the theme's background color. Each resize re-clips the control, repaints
 * the veil and, if needed, rebuilds one strip per 96 pixels of height. A theme change only updates
 * the wall's opacity and the veil. Each strip repeats a row of logos enough times to cover the
 * width and, when system animations are on, shifts it by exactly one sequence width in an endless
 * loop, so the restart is not visible. Logos are path strings drawn on a canvas and scaled with a
 * Viewbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using ValbeLia.Desktop.Services;
using Windows.UI.ViewManagement;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace ValbeLia.Desktop.Controls
{
    /// <summary>
    /// Pencere arkasina oturan, yavasca kayan marka duvari: tek renkli marka logolari satir satir,
    /// farkli hizlarda ve sira ile zit yonlerde kayar. Logolar vektor yollaridir, her boyutta keskin kalir.
    /// Ustteki perde, ortadaki yazi bandini zemin rengiyle yumusatir.
    /// </summary>
    public sealed class MarkaDuvari : Grid
    {
        /// <summary>
        /// Holds one star-height row per strip. The veil is added after it, so it draws on top.
        /// </summary>
        private readonly Grid _duvar = new();
        private readonly Border _perde = new();
        /// <summary>
        /// The -1 sentinels make the first resize always build, because a computed row count is at
        /// least 1.
        /// </summary>
        private int _kuruluSatir = -1;
        private double _kuruluGenislik = -1;

        public MarkaDuvari()
        {
            // The whole wall takes no pointer input. The veil repeats the setting on itself.
            IsHitTestVisible = false;
            Children.Add(_duvar);
            Children.Add(_perde);
            _perde.IsHitTestVisible = false;

            // Re-clips first, then repaints the veil, then rebuilds the rows only when the row
            // count or the width calls for it.
            SizeChanged += (_, e) => { KirpmayiTazele(e.NewSize); PerdeyiKur(); SatirlariKur(e.NewSize.Width, e.NewSize.Height); };
            // Rows are not rebuilt here. Only the opacity and the veil colors follow the new
            // theme.
            ActualThemeChanged += (_, _) => { OpakligiTazele(); PerdeyiKur(); };
            // Sets the opacity once at construction, so the wall is not left at full opacity
            // before any theme change.
            OpakligiTazele();
        }

        private void KirpmayiTazele(Windows.Foundation.Size boyut)
        {
            // Clips to the control's own bounds, because the strips contain more copies than fit
            // and would otherwise draw past the edge.
            Clip = new RectangleGeometry { Rect = new Windows.Foundation.Rect(0, 0, boyut.Width, boyut.Height) };
        }

        private void OpakligiTazele()
        {
            _duvar.Opacity = ActualTheme == ElementTheme.Dark ? OpaklikKoyu : OpaklikAcik;
        }

        /// <summary>
        /// Duvarin ustundeki perdenin dikey gecisi — secili temanin zemin rengiyle boyanir,
        /// ortadaki bant en opak kisimdir.
        /// </summary>
        private void PerdeyiKur()
        {
            // The Gri theme uses a different background key. The cast requires the resolved brush
            // to be a SolidColorBrush.
            var zemin = ((SolidColorBrush)TemaFircalari.Coz(TemaFircalari.SeciliTema == UygulamaTemasi.Gri
                ? "UygulamaZeminGri" : "UygulamaZeminArka")).Color;
            // Keeps the background RGB and only varies alpha, e.g. Ton(0.74) gives alpha
            // (byte)188.7 = 188.
            Windows.UI.Color Ton(double a) => Windows.UI.Color.FromArgb((byte)(a * 255), zemin.R, zemin.G, zemin.B);
            // The veil runs top to bottom: transparent at both ends, 0.28 at 20% and 72%, and 0.74
            // between 36% and 56%.
            _perde.Background = new LinearGradientBrush
            {
                StartPoint = new Windows.Foundation.Point(0, 0),
                EndPoint = new Windows.Foundation.Point(0, 1),
                GradientStops =
                {
                    new GradientStop { Offset = 0.00, Color = Ton(0.00) },
                    new GradientStop { Offset = 0.20, Color = Ton(0.28) },
                    new GradientStop { Offset = 0.36, Color = Ton(0.74) },  // yazi bandi
                    new GradientStop { Offset = 0.56, Color = Ton(0.74) },
                    new GradientStop { Offset = 0.72, Color = Ton(0.28) },
                    new GradientStop { Offset = 1.00, Color = Ton(0.00) },
                },
            };
        }

        private void SatirlariKur(double genislik, double yukseklik)
        {
            // For example, a height of 500 gives ceil(5.21) = 6 rows, while a height of 0 still
            // gives 1 row.
            var satirSayisi = Math.Max(1, (int)Math.Ceiling(yukseklik / SatirAraligi));
            // Skips the rebuild when the row count is unchanged and the width has not grown.
            // Copies built for a wider window still cover a narrower one.
            if (satirSayisi == _kuruluSatir && genislik <= _kuruluGenislik) return;
            _kuruluSatir = satirSayisi;
            _kuruluGenislik = genislik;
            // On any failure the error is logged and the wall is emptied, so no half-built strips
            // remain.
            try
            {
                SatirlariKurIc(satirSayisi, genislik);
            }
            catch (Exception ex)
            {
                CokmeGunlugu.Yaz("MarkaDuvari cizilemedi", ex, null, false);
                _duvar.Children.Clear();
                _duvar.RowDefinitions.Clear();
            }
        }

        private void SatirlariKurIc(int satirSayisi, double genislik)
        {
            _duvar.Children.Clear();
            _duvar.RowDefinitions.Clear();
            // Reads the system animation setting on every rebuild. When it is off, the strips are
            // built static.
            var hareketli = new UISettings().AnimationsEnabled;
            for (var sira = 0; sira < satirSayisi; sira++)
            {
                // Star rows share the wall's height equally among the strips.
                _duvar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                var serit = SeritKur(sira, hareketli, genislik);
                Grid.SetRow(serit, sira);
                _duvar.Children.Add(serit);
            }
        }

        // Logolar arasindaki yatay bosluk
        private const double Aralik = 28;
        /// <summary>
        /// This is the pixel height per strip used to derive the row count.
        /// </summary>
        private const double SatirAraligi = 96;
        /// <summary>
        /// Above this width-to-height ratio a logo is shrunk. Below ReferansOran it is enlarged, by
        /// at most MaksBuyutme.
        /// </summary>
        private const double MaksOran = 5.5;
        private const double ReferansOran = 3.5;
        private const double MaksBuyutme = 1.4;
        /// <summary>
        /// The wall's opacity is 0.078 in the light theme and 0.12 in the dark theme.
        /// </summary>
        private const double OpaklikAcik = 0.078;
        private const double OpaklikKoyu = 0.12;

        // (yukseklik, donguSuresiMs) — her satir kendi logo yuksekligi ve hiziyla kayar.
        private static readonly (double Yukseklik, int DonguSuresiMs)[] Stiller =
        {
            (21, 40000),
            (26, 50000),
            (19, 34000),
            (24, 46000),
            (21, 36000),
            (27, 54000),
            (19, 32000),
        };

        /// <summary>
        /// There are sixteen rows of five logos. Row i takes Stiller[i % 7] and SatirMarkalari[i %
        /// 16], so a given pairing repeats every 112 rows.
        /// </summary>
        private static readonly MarkaVektoru[][] SatirMarkalari =
        {
            new[] { MarkaVektorleri.Sanovit, MarkaVektorleri.Barrano,     MarkaVektorleri.Artema,        MarkaVektorleri.Bien,        MarkaVektorleri.Visam },
            new[] { MarkaVektorleri.Turkuaz, MarkaVektorleri.Cermix,      MarkaVektorleri.Lucco,         MarkaVektorleri.IdealStandart, MarkaVektorleri.Bien },
            new[] { MarkaVektorleri.Izyapi,  MarkaVektorleri.Camero,      MarkaVektorleri.Maxiflow,      MarkaVektorleri.Cerastyle, MarkaVektorleri.AdeptoBagno },
            new[] { MarkaVektorleri.Vitra,   MarkaVektorleri.IdealStandart, MarkaVektorleri.Bymet,       MarkaVektorleri.Aragonit,    MarkaVektorleri.Lucco },
            new[] { MarkaVektorleri.Gural,   MarkaVektorleri.Artema,      MarkaVektorleri.Barrano,       MarkaVektorleri.Visam,       MarkaVektorleri.Cermix },
            new[] { MarkaVektorleri.Bien,    MarkaVektorleri.Sanovit,     MarkaVektorleri.Cermix,       MarkaVektorleri.Turkuaz,     MarkaVektorleri.Gural },
            new[] { MarkaVektorleri.Lucco,   MarkaVektorleri.Izyapi,      MarkaVektorleri.Maxiflow,      MarkaVektorleri.Camero,      MarkaVektorleri.Gural },
            new[] { MarkaVektorleri.Cerastyle, MarkaVektorleri.Vitra,     MarkaVektorleri.AdeptoBagno,  MarkaVektorleri.Aragonit,    MarkaVektorleri.Bymet },
            new[] { MarkaVektorleri.IdealStandart, MarkaVektorleri.Barrano, MarkaVektorleri.Bymet,      MarkaVektorleri.Artema,      MarkaVektorleri.Gural },
            new[] { MarkaVektorleri.Visam,   MarkaVektorleri.Gural,       MarkaVektorleri.Cermix,       MarkaVektorleri.Bien,        MarkaVektorleri.Maxiflow },
            new[] { MarkaVektorleri.Turkuaz, MarkaVektorleri.Sanovit,    MarkaVektorleri.Maxiflow,      MarkaVektorleri.Lucco,       MarkaVektorleri.Cerastyle },
            new[] { MarkaVektorleri.Izyapi,  MarkaVektorleri.Vitra,       MarkaVektorleri.Camero,       MarkaVektorleri.Aragonit,    MarkaVektorleri.Visam },
            new[] { MarkaVektorleri.AdeptoBagno, MarkaVektorleri.Cerastyle, MarkaVektorleri.Barrano,    MarkaVektorleri.IdealStandart, MarkaVektorleri.Visam },
            new[] { MarkaVektorleri.Artema,  MarkaVektorleri.Bymet,        MarkaVektorleri.Visam,        MarkaVektorleri.Bien,        MarkaVektorleri.Gural },
            new[] { MarkaVektorleri.Cermix, MarkaVektorleri.Maxiflow,     MarkaVektorleri.Turkuaz,      MarkaVektorleri.Lucco,       MarkaVektorleri.Aragonit },
            new[] { MarkaVektorleri.Sanovit, MarkaVektorleri.Vitra,       MarkaVektorleri.Aragonit,     MarkaVektorleri.Camero,      MarkaVektorleri.Cerastyle },
        };

        /// <summary>
        /// Duvarda kayan tek bir satir: marka dizisi pencere genisligini dolduracak kadar kopyalanir ve
        /// bir dizi genisligi kadar kaydirilarak sonsuz dongude oynatilir. Tek satirlar ters yone kayar.
        /// </summary>
        private static FrameworkElement SeritKur(int sira, bool hareketli, double genislik)
        {
            var (yukseklik, donguSuresiMs) = Stiller[sira % Stiller.Length];
            var markalar = SatirMarkalari[sira % SatirMarkalari.Length];
            // The width is the sum of the logo widths, plus Aralik for each of the n-1 inner gaps,
            // plus one more Aralik for the outer StackPanel's spacing between copies. A shift of
            // diziGenisligi therefore lands exactly on the next copy. For example, five logos
            // totalling 400 give 400 + 112 + 28 = 540.
            var diziGenisligi = markalar.Sum(m => LogoOlcusu(m, yukseklik).Width) + Aralik * (markalar.Length - 1) + Aralik;
            // For example, a width of 1200 and a sequence of 540 give ceil(2.22) + 1 = 4 copies.
            // At least two copies are built, so a shifted copy always fills the gap.
            var kopyaSayisi = Math.Max(2, (int)Math.Ceiling(genislik / diziGenisligi) + 1);

            var dizi = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = Aralik,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            for (var k = 0; k < kopyaSayisi; k++)
                dizi.Children.Add(DiziKur(markalar, yukseklik));

            var kaydirma = new TranslateTransform();
            dizi.RenderTransform = kaydirma;
            var ters = sira % 2 == 1;
            // The start offset matches the animation's From value, so static strips sit at the
            // same position the animated ones start from.
            kaydirma.X = ters ? -diziGenisligi : 0;

            if (hareketli)
            {
                // Even rows move from 0 to -w and odd rows from -w to 0. Because the copies are
                // identical, the jump back at each repeat is invisible.
                var anim = new DoubleAnimation
                {
                    From = ters ? -diziGenisligi : 0,
                    To = ters ? 0 : -diziGenisligi,
                    Duration = new Duration(TimeSpan.FromMilliseconds(donguSuresiMs)),
                    RepeatBehavior = RepeatBehavior.Forever,
                };
                Storyboard.SetTarget(anim, kaydirma);
                Storyboard.SetTargetProperty(anim, "X");
                var storyboard = new Storyboard();
                storyboard.Children.Add(anim);
                // The storyboard starts only once the strip has loaded into the visual tree.
                dizi.Loaded += (_, _) => storyboard.Begin();
            }

            var kapsayici = new Grid();
            kapsayici.Children.Add(dizi);
            // Each strip clips the overflowing StackPanel to its own row bounds.
            kapsayici.SizeChanged += (g, e) =>
            {
                ((Grid)g).Clip = new RectangleGeometry { Rect = new Windows.Foundation.Rect(0, 0, e.NewSize.Width, e.NewSize.Height) };
            };

            return kapsayici;
        }

        /// <summary>
        /// Bir satirdaki markalarin yan yana dizildigi tek kopya.
        /// </summary>
        private static StackPanel DiziKur(MarkaVektoru[] markalar, double yukseklik)
        {
            var dizi = new StackPanel { Orientation = Orientation.Horizontal, Spacing = Aralik, VerticalAlignment = VerticalAlignment.Center };
            foreach (var marka in markalar)
                dizi.Children.Add(LogoKur(marka, yukseklik));
            return dizi;
        }

        // Cok genis logolar kucultulur, dar logolar sinirli olcude buyutulur ki satirda dengeli dursunlar.
        private static Windows.Foundation.Size LogoOlcusu(MarkaVektoru marka, double yukseklik)
        {
            // For example, with yukseklik 21: oran 7 gives h = 21 × 5.5/7 = 16.5; oran 2 gives
            // sqrt(1.75) ≈ 1.32, so h ≈ 27.8; oran 1 hits the 1.4 cap, so h = 29.4.
            var oran = marka.Oran;
            double h;
            if (oran > MaksOran)
                h = yukseklik * (MaksOran / oran);
            else if (oran < ReferansOran)
                h = yukseklik * Math.Min(Math.Sqrt(ReferansOran / oran), MaksBuyutme);
            else
                h = yukseklik;
            // The width keeps the logo's own aspect ratio, so the Viewbox fills this size exactly.
            return new Windows.Foundation.Size(h * oran, h);
        }

        /// <summary>
        /// Tek bir marka logosu — <c>Yollar</c>daki tum govdeler ayni <c>Canvas</c>'a cizilir ve
        /// <c>Viewbox</c> ile hesaplanan olcuye sigdirilir.
        /// </summary>
        private static FrameworkElement LogoKur(MarkaVektoru marka, double yukseklik)
        {
            var olcusu = LogoOlcusu(marka, yukseklik);
            // The brush is resolved once per logo, at build time.
            var firca = TemaFircalari.Coz("TextFillColorPrimaryBrush");
            // The canvas uses the vector's own coordinate space and is clipped to its drawing
            // area.
            var logo = new Canvas
            {
                Width = marka.Genislik,
                Height = marka.Yukseklik,
                Clip = new RectangleGeometry { Rect = new Windows.Foundation.Rect(0, 0, marka.Genislik, marka.Yukseklik) },
            };
            foreach (var yol in marka.Yollar)
            {
                var parca = new Path { Data = Geometri(yol), Fill = firca };
                // The same offset is applied to every path of the logo.
                if (marka.KaydirX != 0 || marka.KaydirY != 0)
                    parca.RenderTransform = new TranslateTransform { X = marka.KaydirX, Y = marka.KaydirY };
                logo.Children.Add(parca);
            }

            // Uniform stretch scales the canvas to the size computed in LogoOlcusu.
            return new Viewbox
            {
                Width = olcusu.Width,
                Height = olcusu.Height,
                Stretch = Stretch.Uniform,
                Child = logo,
            };
        }

        private static Geometry Geometri(string yol)
        {
            // Parses path markup through the XAML converter. A malformed string throws here and is
            // caught in SatirlariKur.
            return (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), yol);
        }
    }

    /// <summary>
    /// Bir MarkaDuvari logosu: cizim alaninin boyutu, vektor yollari (<c>d</c> nitelikleri) ve
    /// yollara uygulanacak kaydirma.
    /// </summary>
    public sealed record MarkaVektoru(
        string Ad,
        double Genislik,
        double Yukseklik,
        double KaydirX,
        double KaydirY,
        IReadOnlyList<string> Yollar)
    {
        /// <summary>
        /// Falls back to 1 when the height is zero or negative, which avoids dividing by zero.
        /// </summary>
        public double Oran => Yukseklik > 0 ? Genislik / Yukseklik : 1d;
    }
}
