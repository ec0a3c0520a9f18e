/*
 * Draws a small line chart of decimal values on a Canvas inside a Grid, rebuilding every shape
 * whenever the control's size or any of its six dependency properties changes. Ciz maps values
 * between their own minimum and maximum to the height, minus half the stroke at top and bottom.
 * When the values span zero, it can add a dashed zero line and colour the part of the curve under
 * it differently, using two clipped copies built by Egri. It then marks the last point with a dot.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System.Collections.Generic;
using Windows.Foundation;

namespace ValbeLia.Desktop.Controls;

/// <summary>
/// Mini cizgi grafigi: noktalarin en dusuk-en yuksek araligina gore otomatik olcegi.
/// </summary>
public sealed class Sparkline : Grid
{
    /// <summary>
    /// The only child. Ciz clears it and refills it on every draw, so no shape survives between
    /// draws.
    /// </summary>
    private readonly Canvas _tuval = new();

    public Sparkline()
    {
        Children.Add(_tuval);
        // Ciz reads ActualWidth and ActualHeight, which are zero before layout, so a resize must
        // redraw.
        SizeChanged += (_, _) => Ciz();
    }

    public IReadOnlyList<decimal>? Degerler
    {
        get => (IReadOnlyList<decimal>?)GetValue(DegerlerProperty);
        set => SetValue(DegerlerProperty, value);
    }

    public Brush? Renk
    {
        get => (Brush?)GetValue(RenkProperty);
        set => SetValue(RenkProperty, value);
    }

    /// <summary>
    /// Aralik sifiri kapsadiginda egrinin sifir cizgisinin altinda kalan kismi bu renkle cizilir.
    /// </summary>
    public Brush? AltBolgeRengi
    {
        get => (Brush?)GetValue(AltBolgeRengiProperty);
        set => SetValue(AltBolgeRengiProperty, value);
    }

    /// <summary>
    /// Y eksenini ters cevirir: yuksek degerler asagida cizilir.
    /// </summary>
    public bool TersYEkseni
    {
        get => (bool)GetValue(TersYEkseniProperty);
        set => SetValue(TersYEkseniProperty, value);
    }

    /// <summary>Aralik sifiri kapsadiginda sifir hizasinda kesikli cizgi cizilir.</summary>
    public Brush? SifirCizgisiRengi
    {
        get => (Brush?)GetValue(SifirCizgisiRengiProperty);
        set => SetValue(SifirCizgisiRengiProperty, value);
    }

    public double CizgiKalinligi
    {
        get => (double)GetValue(CizgiKalinligiProperty);
        set => SetValue(CizgiKalinligiProperty, value);
    }

    public static readonly DependencyProperty DegerlerProperty =
        DependencyProperty.Register(nameof(Degerler), typeof(IReadOnlyList<decimal>), typeof(Sparkline),
            new PropertyMetadata(null, YenidenCiz));

    public static readonly DependencyProperty RenkProperty =
        DependencyProperty.Register(nameof(Renk), typeof(Brush), typeof(Sparkline),
            new PropertyMetadata(null, YenidenCiz));

    public static readonly DependencyProperty AltBolgeRengiProperty =
        DependencyProperty.Register(nameof(AltBolgeRengi), typeof(Brush), typeof(Sparkline),
            new PropertyMetadata(null, YenidenCiz));

    public static readonly DependencyProperty TersYEkseniProperty =
        DependencyProperty.Register(nameof(TersYEkseni), typeof(bool), typeof(Sparkline),
            new PropertyMetadata(false, YenidenCiz));

    public static readonly DependencyProperty SifirCizgisiRengiProperty =
        DependencyProperty.Register(nameof(SifirCizgisiRengi), typeof(Brush), typeof(Sparkline),
            new PropertyMetadata(null, YenidenCiz));

    public static readonly DependencyProperty CizgiKalinligiProperty =
        DependencyProperty.Register(nameof(CizgiKalinligi), typeof(double), typeof(Sparkline),
            new PropertyMetadata(1.5, YenidenCiz));

    /// <summary>
    /// Shared change callback for all six properties.
    /// </summary>
    private static void YenidenCiz(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((Sparkline)d).Ciz();

    private void Ciz()
    {
        _tuval.Children.Clear();
        var deg = Degerler;
        // At least two values are needed, since dx divides the width by Count - 1.
        if (deg == null || deg.Count < 2) return;
        var genislik = ActualWidth;
        var yukseklik = ActualHeight;
        if (genislik <= 0 || yukseklik <= 0) return;

        var min = (double)deg.Min();
        var max = (double)deg.Max();
        var aralik = max - min;
        // A flat series such as 5, 5, 5 gives a range of 0. It is set to 1, and EkseneCevir puts
        // every point at mid-height.
        if (aralik <= 0) aralik = 1; // duz seride sifira bolme olmasin

        // Half the stroke width is kept free at the top and bottom so a thick line is not cut off.
        // Example: height 40 with thickness 1.5 gives padY 0.75 and cizimY 38.5.
        var padY = CizgiKalinligi / 2.0;
        var cizimY = Math.Max(0, yukseklik - 2 * padY);
        // Example: width 100 with 5 values gives a step of 25, so the last point lands exactly at
        // the right edge.
        var dx = genislik / (deg.Count - 1);

        double EkseneCevir(double deger)
        {
            // Example: min -10, max 30, value 0 gives u = 10 / 40 = 0.25. Without inversion the y
            // position is 0.75 + 38.5 × 0.75 ≈ 29.6.
            var u = Math.Abs(max - min) < double.Epsilon ? 0.5 : (deger - min) / aralik;
            // Screen y grows downward, so 1 - u puts high values at the top. TersYEkseni uses u
            // directly.
            return padY + cizimY * (TersYEkseni ? u : (1 - u));
        }

        // Strict comparisons: a series whose minimum is exactly 0 does not count as crossing zero.
        var sifiriKesiyor = min < 0 && max > 0;
        var sifir = EkseneCevir(0);

        if (SifirCizgisiRengi is { } sifirFirca && sifiriKesiyor)
        {
            // A one-pixel line across the full width, dashed 4 units on and 4 off.
            _tuval.Children.Add(new Line { X1 = 0, Y1 = sifir, X2 = genislik, Y2 = sifir,
                Stroke = sifirFirca, StrokeThickness = 1,
                StrokeDashArray = new DoubleCollection { 4, 4 } });
        }

        var noktalar = new List<Windows.Foundation.Point>(deg.Count);
        for (var i = 0; i < deg.Count; i++)
            noktalar.Add(new Windows.Foundation.Point(i * dx, EkseneCevir((double)deg[i])));

        var renk = Renk ?? new SolidColorBrush(Colors.Gray);

        if (AltBolgeRengi is { } dolgu && sifiriKesiyor)
        {
            // The same points are drawn twice. Renk is clipped to the area above the zero line on
            // screen, and AltBolgeRengi to the area below it. The split follows screen position,
            // so with TersYEkseni the lower area holds values above zero.
            _tuval.Children.Add(Egri(noktalar, renk, new Rect(0, 0, genislik, sifir)));
            _tuval.Children.Add(Egri(noktalar, dolgu, new Rect(0, sifir, genislik, Math.Max(0, yukseklik - sifir))));
        }
        else
        {
            _tuval.Children.Add(Egri(noktalar, renk, null));
        }

        // Son nokta, sifirin altinda kaliyorsa alt bolge rengiyle isaretlenir.
        var sonY = EkseneCevir((double)deg[^1]);
        const double yaricapCarpani = 1.4;
        // Example: thickness 1.5 gives radius 2.1 and a dot 4.2 wide.
        var yaricap = CizgiKalinligi * yaricapCarpani;
        // sonY > sifir means the last point lies lower on screen than the zero line.
        var son = new Ellipse { Width = yaricap * 2, Height = yaricap * 2,
            Fill = AltBolgeRengi is { } altRenk && sifiriKesiyor && sonY > sifir ? altRenk : renk };
        // The radius is subtracted so the dot is centred on the last point.
        Canvas.SetLeft(son, (deg.Count - 1) * dx - yaricap); Canvas.SetTop(son, sonY - yaricap);
        _tuval.Children.Add(son);
    }

    /// <summary>
    /// Builds a separate PointCollection for each call, so the two clipped copies do not share one.
    /// Joins and caps are rounded. A clip is applied only when a rectangle is given.
    /// </summary>
    private Polyline Egri(IReadOnlyList<Windows.Foundation.Point> noktalar, Brush renk, Rect? kirpma)
    {
        var koleksiyon = new PointCollection();
        foreach (var nokta in noktalar) koleksiyon.Add(nokta);
        var poli = new Polyline { Points = koleksiyon, Stroke = renk, StrokeThickness = CizgiKalinligi,
            StrokeLineJoin = PenLineJoin.Round, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round };
        if (kirpma is { } k) poli.Clip = new RectangleGeometry { Rect = k };
        return poli;
    }
}
