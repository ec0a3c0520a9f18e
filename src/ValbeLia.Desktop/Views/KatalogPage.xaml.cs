using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Katalog (kataloglar) modülü ekranı. Kataloglar firma / fabrika / diğer gruplarında kart olarak listelenir;
/// bir kart seçilince katalog PDF'i hazırlanır ve PDF önizleme ekranına gidilir.
/// </summary>
public sealed partial class KatalogPage : Page
{
    private readonly KatalogViewModel _viewModel;

    /// <summary>ViewModel — bağlama için.</summary>
    public KatalogViewModel ViewModel => _viewModel;

    public KatalogPage()
    {
        _viewModel = App.Services.GetRequiredService<KatalogViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (YetkiKapisi.Kapali(IslemId.Katalog, "Katalog")) return;
        await _viewModel.LoadCommand.ExecuteAsync(null);
    }

    /// <summary>
    /// Bu sayfadan çıkınca arka plandaki listeleme komutunu iptal eder.
    /// </summary>
    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        _viewModel.LoadCommand.Cancel();
    }

    /// <summary>
    /// Kart hover — imleç kartın Border'ı üzerindeyken kenarlık rengi olarak uygulama kaynaklarındaki
    /// "CyvoTo" fırçası uygulanır; kaynak bulunamazsa hiçbir şey değişmez.
    /// </summary>
    private void Kart_PointerEntered(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
        if (sender is Border border &&
            Application.Current.Resources.TryGetValue("CyvoTo", out var renk) &&
            renk is Brush vurgu)
            border.BorderBrush = vurgu;
    }

    private void Kart_PointerExited(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
        // ClearValue returns to the brush from XAML or style instead of setting a fixed colour.
        if (sender is Border border)
            border.ClearValue(Border.BorderBrushProperty);
    }

    /// <summary>
    /// Kart tıklanınca: kart indiriliyorsa yok sayılır; aksi halde katalog PDF'i hazırlanır ve PDF önizleme
    /// ekranına gidilir.
    /// </summary>
    private async void Katalog_Click(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not KatalogSatir satir) return;
        if (satir.Indiriliyor) return;                                  // zaten indiriliyor — tekrar tıklatmayı yut
        var yerelDosya = await _viewModel.HazirlaAsync(satir);
        // Null means no local file was prepared; the page stays put.
        if (yerelDosya == null) return;
        App.Services.GetRequiredService<INavigationService>()
            .Navigate<PdfGoruntulePage>(new PdfGoruntuleArg(satir.Ad, yerelDosya, null, satir.Ad, false));
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        if (!nav.GoBack()) nav.NavigateAndClearStack<HomePage>();
    }

    /// <summary>
    /// Yeni kartına animasyonlu "kenar gezen ışık" efekti — ışığın bulunduğu paneldeki ilk Border kart kabul
    /// edilir; onun kenarı boyunca sürekli dönen bir nokta dolaşır. Işık görünür olduğunda başlar, gizlenince
    /// ya da kaldırılınca durur.
    /// </summary>
    private void YeniIsik_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement isik) return;
        // Tag caches the storyboard. On a later Loaded it is restarted, not rebuilt, so callbacks
        // are never registered twice.
        if (isik.Tag is Storyboard mevcut) { if (isik.Visibility == Visibility.Visible) mevcut.Begin(); return; }
        // The light must sit in a Panel; the first Border among its siblings is taken as the card.
        if (isik.Parent is not Panel sira) return;
        var kart = sira.Children.OfType<Border>().FirstOrDefault();
        if (kart == null) return;
        // ActualWidth/ActualHeight layout'tan önce 0 kalabiliyor — Width/Height yedek.
        double w = kart.ActualWidth > 0 ? kart.ActualWidth : kart.Width;
        double h = kart.ActualHeight > 0 ? kart.ActualHeight : kart.Height;
        // NaN means no explicit size and no layout yet; nothing is animated then.
        if (double.IsNaN(w) || double.IsNaN(h) || w <= 0 || h <= 0) return;
        // The animation moves a TranslateTransform, which must already be the light's
        // RenderTransform.
        if (isik.RenderTransform is not TranslateTransform tasima) return;
        var story = KenarIsikStoryboardKur(tasima, w, h, kart.Margin.Left, kart.Margin.Top);
        isik.Tag = story;
        // Starts or stops the animation whenever the light's visibility changes after load.
        isik.RegisterPropertyChangedCallback(UIElement.VisibilityProperty, (d, _) =>
        {
            if (d is FrameworkElement f && f.Tag is Storyboard s)
            { if (f.Visibility == Visibility.Visible) s.Begin(); else s.Stop(); }
        });
        // The static lambda reads the storyboard from Tag, so it captures no page state.
        isik.Unloaded += static (s, _) => { if ((s as FrameworkElement)?.Tag is Storyboard sb) sb.Stop(); };
        if (isik.Visibility == Visibility.Visible) story.Begin();
    }

    private static Storyboard KenarIsikStoryboardKur(TranslateTransform tasima, double w, double h, double ox, double oy)
    {
        const double koseYaricapi = 14;
        const double turSuresiMs = 2600;

        // Shifting by the radius makes a light of that radius centre on the card edge.
        double sol = ox - IsikYaricapi, ust = oy - IsikYaricapi;

        (double x, double y)[] noktalar =
        {
            (sol + koseYaricapi, ust),
            (sol + w - koseYaricapi, ust),
            (sol + w, ust + koseYaricapi),
            (sol + w, ust + h - koseYaricapi),
            (sol + w - koseYaricapi, ust + h),
            (sol + koseYaricapi, ust + h),
            (sol, ust + h - koseYaricapi),
            (sol, ust + koseYaricapi),
            (sol + koseYaricapi, ust),     // tam tur
        };

        // Kenar boyunca kümülatif uzunluk (parçalı doğrusal)
        var kumulatif = new double[noktalar.Length];
        // Cumulative path length. For w=200, h=100 the sides are 172 and 72 and each cut corner is
        // about 19.8, about 567.2 in total.
        for (int i = 1; i < noktalar.Length; i++)
        {
            double dx = noktalar[i].x - noktalar[i - 1].x, dy = noktalar[i].y - noktalar[i - 1].y;
            kumulatif[i] = kumulatif[i - 1] + Math.Sqrt(dx * dx + dy * dy);
        }
        double toplam = kumulatif[^1];
        // A zero-length path gets an empty storyboard instead of dividing by zero.
        if (toplam <= 0) return new Storyboard();

        var animX = new DoubleAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
        var animY = new DoubleAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
        for (int i = 0; i < noktalar.Length; i++)
        {
            // Key times are proportional to distance, so the light moves at constant speed. In the
            // example the top edge ends at about 788 ms of 2600.
            var saat = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(turSuresiMs * kumulatif[i] / toplam));
            animX.KeyFrames.Add(new LinearDoubleKeyFrame { KeyTime = saat, Value = noktalar[i].x });
            animY.KeyFrames.Add(new LinearDoubleKeyFrame { KeyTime = saat, Value = noktalar[i].y });
        }
        // "X" and "Y" are the TranslateTransform properties being animated.
        Storyboard.SetTarget(animX, tasima); Storyboard.SetTargetProperty(animX, "X");
        Storyboard.SetTarget(animY, tasima); Storyboard.SetTargetProperty(animY, "Y");
        var sb = new Storyboard();
        sb.Children.Add(animX); sb.Children.Add(animY);
        return sb;
    }

    private const double IsikYaricapi = 7;
}
