using System;
using System.Text.Json;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;
using ValbeLia.Desktop.Views;

namespace ValbeLia.Desktop;

/// <summary>
/// Tüm uygulama UI'ı tek bir pencere içinde çalışır.
/// Sayfalar arasındaki geçiş Frame.Navigate ile,
/// geri dönüş NavigationService.GoBack ile yapılır.
/// </summary>
public sealed partial class MainWindow : Microsoft.UI.Xaml.Window
{
    /// <summary>
    /// Key under which the window layout is stored. Changing it drops every saved layout.
    /// </summary>
    private const string PencereKonumAnahtari = "PencereYerlesimi";

    private readonly ISettingsStore _ayarlar;

    // Normal (restore) boyutu, kapanırken kaydedilebilsin diye izlenir.
    private Windows.Graphics.RectInt32 _sonNormalKonum;

    public MainWindow()
    {
        InitializeComponent();
        _ayarlar = App.Services.GetRequiredService<ISettingsStore>();

        // Sistem title bar gizlenir; özel AppTitleBar sürükleme alanı
        // olarak açıkça atanır.
        ExtendsContentIntoTitleBar = true;
        // Must follow ExtendsContentIntoTitleBar so that AppTitleBar becomes the drag area.
        SetTitleBar(AppTitleBar);

        KimligiUygula();
        IkonuUygula();
        PencereKonumunuUygula();

        // Global klavye kısayolu: Escape → Geri.
        Kok.KeyDown += Kok_KeyDown;

        var nav  = App.Services.GetRequiredService<INavigationService>();
        nav.Initialize(RootFrame);

        var theme = App.Services.GetRequiredService<IThemeService>();
        ApplyTheme(theme.CurrentTheme);
        theme.ThemeChanged += (_, t) => ApplyTheme(t);
        SistemGorunumunuDinle(theme);

        // Sunucu zorunlu sürüm bekçisi.
        ZorunluGuncellemeKapisi.Bagla(
            App.Services.GetRequiredService<IForceUpdateBus>());

        // Token süresi doldu bekçisi.
        OturumDustuKapisi.Bagla(
            App.Services.GetRequiredService<IOturumDustuBus>());

        // Geri bildirim okunmamış-yanıt rozeti: pencere ön plana
        // geldiğinde tazelenir.
        Activated += PencereEtkinlesti;

        // The login page opens with a cleared stack, so Escape and Back cannot lead anywhere
        // before login.
        nav.NavigateAndClearStack<LoginPage>();
    }

    private async void PencereEtkinlesti(object sender, WindowActivatedEventArgs e)
    {
        // Both non-deactivated states (code and pointer activation) may trigger a refresh.
        if (e.WindowActivationState == WindowActivationState.Deactivated) return;
        if (App.Services.GetRequiredService<IAuthService>().CurrentUser is null) return;

        // Art arda aktivasyonlarda 60 sn içinde yalnız bir tazeleme yapılır.
        long now = Environment.TickCount64;
        // _sonRozetTazeleme starts at 0 and TickCount64 counts milliseconds since boot, so the
        // first activation passes unless the system has been up for less than 60 s. The time is
        // stored before the await, so activations during a running refresh are also skipped.
        if (now - _sonRozetTazeleme < RozetKisitlamaMs) return;
        _sonRozetTazeleme = now;
        var rozet = App.Services.GetRequiredService<GeriBildirimRozetViewModel>();
        await rozet.YenileAsync();
    }

    private long _sonRozetTazeleme;
    private const long RozetKisitlamaMs = 60000;

    private void ApplyTheme(UygulamaTemasi theme)
    {
        TemaFircalari.Uygula(theme);

        // Kök içerik seçilen temayı izler.
        if (Content is FrameworkElement root)
            root.RequestedTheme = theme.ElemanTemasi();

        // Gri temada gri zemin gösterilir.
        ZeminGri.Visibility = theme == UygulamaTemasi.Gri
            ? Visibility.Visible : Visibility.Collapsed;
    }

    private void SistemGorunumunuDinle(IThemeService tema)
    {
        void Uygula() => TemaFircalari.Uygula(tema.CurrentTheme);

        // Sistem görünümü değiştiğinde fırçalar yeniden uygulanır:
        // içerik temasındaki değişim ActualThemeChanged ile, sistem renk
        // değişimi UISettings.ColorValuesChanged ile izlenir.
        if (Content is FrameworkElement root)
            root.ActualThemeChanged += (_, _) => Uygula();
        // UISettings raises ColorValuesChanged off the UI thread, so the brush update is queued
        // onto the window's dispatcher.
        _sistemGorunumu.ColorValuesChanged += (_, _) =>
            DispatcherQueue.TryEnqueue(() => Uygula());
    }

    /// <summary>
    /// Kept as a field so the ColorValuesChanged handler stays attached for the window's lifetime.
    /// </summary>
    private readonly Windows.UI.ViewManagement.UISettings _sistemGorunumu = new();

    private void KimligiUygula()
    {
        const string ad = "ValbeLia";
        Title = ad;
        AppTitleBar.Title = ad;
    }

    // Pencere simgesi, varsa Assets klasöründeki ikondan yüklenir.
    private void IkonuUygula()
    {
        var yol = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "AppIcon.ico");
        // Without the file the window keeps its default icon.
        if (System.IO.File.Exists(yol)) AppWindow.SetIcon(yol);
    }

    // Escape → Geri (en az bir adım varsa). Pos 3D sayfası açıkken
    // Escape ana gezinmeyi tetiklemez.
    private void Kok_KeyDown(object sender, Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
    {
        if (e.Key != Windows.System.VirtualKey.Escape) return;
        // Escape is left to the 3D page and does not move the main frame back.
        if (RootFrame.Content is ValbeLia.Desktop.Views.Pos3dWebViewPage) return;
        var nav = App.Services.GetRequiredService<INavigationService>();
        // Handled is set only when GoBack reports that it moved.
        if (nav.CanGoBack) e.Handled = nav.GoBack();
    }

    // ---------- Pencere konumu / boyut kalıcılığı ----------
    // WinUI 3 pencere konumunu otomatik kaydetmez. Pozisyon + boyut +
    // maximized bilgisi ISettingsStore'a JSON olarak kaydedilir ve her
    // açılışta oradan yüklenir.

    private sealed class PencereYerlesimi
    {
        public int  X { get; set; }
        public int  Y { get; set; }
        public int  Width { get; set; }
        public int  Height { get; set; }
        public bool Maximized { get; set; }
    }

    private void PencereKonumunuUygula()
    {
        // Changed ve Closed aboneleri her iki yolda da, konum
        // uygulandıktan sonra kurulur.
        void AboneOl()
        {
            AppWindow.Changed += OnAppWindowDegisti;
            Closed += OnPencereKapandi;
        }

        var kaydedilen = KayitliYerlesimiOku();
        if (kaydedilen is not null)
        {
            var konum = new Windows.Graphics.RectInt32(
                kaydedilen.X, kaydedilen.Y, kaydedilen.Width, kaydedilen.Height);

            if (KonumEkrandaGorunur(konum))
            {
                AppWindow.MoveAndResize(konum);
                // Seeded here so the restored rectangle is saved on close even if the window is
                // never moved.
                _sonNormalKonum = konum;

                if (kaydedilen.Maximized &&
                    AppWindow.Presenter is OverlappedPresenter op)
                {
                    // Maximize runs after MoveAndResize, so un-maximizing returns to the saved
                    // rectangle.
                    op.Maximize();
                }

                AboneOl();
                return;
            }
            // Ekran dışında kalan kayıt (ör. çıkarılmış bir ekranın konumu) —
            // sol yarıya düş.
        }

        SolYariyaKonumlandir();
        _sonNormalKonum = new Windows.Graphics.RectInt32(
            AppWindow.Position.X, AppWindow.Position.Y,
            AppWindow.Size.Width, AppWindow.Size.Height);
        AboneOl();
    }

    // Yalnız pencere Restored durumdayken yeni Position/Size restore
    // konumu olarak yakalanır.
    private void OnAppWindowDegisti(Microsoft.UI.Windowing.AppWindow gonderen, Microsoft.UI.Windowing.AppWindowChangedEventArgs args)
    {
        if (!args.DidPositionChange && !args.DidSizeChange) return;
        if (gonderen.Presenter is OverlappedPresenter op &&
            op.State == OverlappedPresenterState.Restored)
        {
            // Only the Restored state updates this. Maximized or minimized geometry never
            // overwrites the rectangle that is saved.
            _sonNormalKonum = new Windows.Graphics.RectInt32(
                gonderen.Position.X, gonderen.Position.Y,
                gonderen.Size.Width, gonderen.Size.Height);
        }
    }

    private void OnPencereKapandi(object gonderen, WindowEventArgs args)
    {
        var yeni = new PencereYerlesimi
        {
            X      = _sonNormalKonum.X,
            Y      = _sonNormalKonum.Y,
            Width  = _sonNormalKonum.Width,
            Height = _sonNormalKonum.Height,
            Maximized = AppWindow.Presenter is OverlappedPresenter op
                        && op.State == OverlappedPresenterState.Maximized,
        };
        try { _ayarlar.Set(PencereKonumAnahtari, JsonSerializer.Serialize(yeni)); }
        catch { /* kayıt başarısız olsa da kapatma sürer */ }
    }

    private PencereYerlesimi? KayitliYerlesimiOku()
    {
        var json = _ayarlar.Get(PencereKonumAnahtari);
        if (string.IsNullOrWhiteSpace(json)) return null;
        // Unreadable or partial JSON yields null, and the window falls back to the left half.
        try   { return JsonSerializer.Deserialize<PencereYerlesimi>(json); }
        catch { return null; }
    }

    private static bool KonumEkrandaGorunur(Windows.Graphics.RectInt32 r)
    {
        // 200×200 altı = bozuk kayıt; varsayılan konuma düşülür.
        const int minW = 200;
        const int minH = 200;
        if (r.Width < minW || r.Height < minH) return false;

        var ekranlar = DisplayArea.FindAll();
        const int minGorunenGenislik  = 120;
        const int minGorunenYukseklik = 80;
        for (int i = 0; i < ekranlar.Count; i++)
        {
            var alan = ekranlar[i].WorkArea;
            // Overlap with one work area. For example, X = -500 and Width = 600 on an area
            // spanning 0..1920 gives min(100, 1920) - max(-500, 0) = 100, which is under 120, so
            // that display does not count.
            int gorunenGenislik = Math.Min(r.X + r.Width,  alan.X + alan.Width)  - Math.Max(r.X, alan.X);
            int gorunenYukseklik = Math.Min(r.Y + r.Height, alan.Y + alan.Height) - Math.Max(r.Y, alan.Y);
            if (gorunenGenislik >= minGorunenGenislik && gorunenYukseklik >= minGorunenYukseklik)
                return true;
        }
        return false;
    }

    // Varsayılan "sol yarı": çalışma alanı genişliğinin soldaki yarısı,
    // tam yükseklik.
    private void SolYariyaKonumlandir()
    {
        var ekran  = DisplayArea.GetFromWindowId(AppWindow.Id, DisplayAreaFallback.Nearest);
        if (ekran is null) return;

        var alan = ekran.WorkArea;
        // On a 1920-wide work area the window becomes 960 wide and spans the full height.
        AppWindow.MoveAndResize(new Windows.Graphics.RectInt32
        {
            X      = alan.X,
            Y      = alan.Y,
            Width  = alan.Width / 2,
            Height = alan.Height,
        });
    }
}
