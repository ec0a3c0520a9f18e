/*
 * Sets up the application: the constructor registers crash-logging hooks, builds the dependency
 * injection container from the JSON configuration, and only then loads the XAML resources.
 * OnLaunched creates and shows the main window and records the UI thread's dispatcher queue. It
 * then starts two background jobs. After 3 seconds, WebView2 warm-up is posted back to that
 * dispatcher. After 5 seconds, any pending crash report is sent. The static Services, Window and
 * DispatcherQueue properties are the shared state those background lambdas read, so they must be
 * set before the jobs run.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using ValbeLia.Api.Client;
using ValbeLia.Core.Abstractions;
using ValbeLia.Data;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;
using WinRT.Interop;

namespace ValbeLia.Desktop;

public partial class App : Application
{
    /// <summary>
    /// DI konteyneri. Konfigürasyon: appsettings.json (base) +
    /// appsettings.Development.json (lokal geliştirme).
    /// </summary>
    public static new IServiceProvider? Services { get; private set; }

    /// <summary>
    /// Null until OnLaunched assigns it; CokmeIzlemeyiKur hooks its Closed event, so it must run
    /// after the window exists.
    /// </summary>
    public static Window? Window { get; private set; }
    /// <summary>
    /// Captured on the UI thread in OnLaunched; WebView2Isit uses it to hop from a thread-pool task
    /// back to the UI thread.
    /// </summary>
    public static DispatcherQueue? DispatcherQueue { get; private set; }

    /// <summary>
    /// Only valid after OnLaunched has set Window.
    /// </summary>
    public static nint WindowHandle => WindowNative.GetWindowHandle(Window!);

    /// <summary>
    /// Hooks go in first so that failures inside BuildServiceProvider or InitializeComponent are
    /// already caught by the crash log.
    /// </summary>
    public App()
    {
        // Handled=true YASAK: istisnayi yutar, crash logu olusmaz.
        KancalariKur();

        Services = BuildServiceProvider();
        InitializeComponent();
    }

    private void KancalariKur()
    {
        // Logs both the exception object and the event's message text before the default
        // unhandled-exception behaviour continues.
        UnhandledException += (_, e) =>
        {
            CokmeGunlugu.Yaz("XAML.UnhandledException", e.Exception, e.Message, true);
            // e.Handled bilincli olarak DOKUNULMADI (=false => OS varsayilanı).
        };

        AppDomain.CurrentDomain.UnhandledException += (_, e) =>
        {
            // ExceptionObject need not be an Exception; in that case ex is null and the object's
            // ToString text is logged instead.
            var ex = e.ExceptionObject as Exception;
            CokmeGunlugu.Yaz($"AppDomain.UnhandledException (surec sonlaniyor={e.IsTerminating})",
                             ex, ex is null ? e.ExceptionObject?.ToString() : null, true);
        };

        TaskScheduler.UnobservedTaskException += (_, e) =>
        {
            CokmeGunlugu.Yaz("TaskScheduler.UnobservedTaskException", e.Exception, null, false);
            // Marks the faulted task's exception as observed once it has been logged, so the
            // runtime treats it as handled.
            e.SetObserved();
        };

        // Written after all three hooks are registered.
        CokmeGunlugu.Bilgi("uygulama basladi");
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        Window = new MainWindow();
        DispatcherQueue = DispatcherQueue.GetForCurrentThread();
        Window.Activate();

        // WebView2 arka planda isinma — UI-thread'i dondurmaz.
        WebView2Isit();

        // Oturum izi + cokme raporlayici: bekleyen crash logu varsa gonderilir.
        CokmeIzlemeyiKur();
    }

    /// <summary>
    /// Oturum yasam dongusu + crash raporlayici. Rapor gonderimi arka planda
    /// (background Task) yapilir.
    /// </summary>
    private static void CokmeIzlemeyiKur()
    {
        // If the session trace cannot be resolved or started, the error is swallowed so startup
        // carries on without it.
        try
        {
            var izler = Services!.GetRequiredService<OturumIzi>();
            izler.Baslat();
            // A normal close calls TemizKapat, which separates a clean exit from a crash.
            Window!.Closed += (_, _) => izler.TemizKapat();
        }
        catch (Exception) { /* kritik degil */ }

        // Fire-and-forget: nothing awaits this task, the 5-second delay keeps sending off the
        // launch path, and any failure while sending is swallowed.
        _ = Task.Run(async () =>
        {
            // Acilis yolunu YARISTIRMA — pencere ciksin, rapor arka planda.
            await Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            try
            {
                await Services!.GetRequiredService<CokmeRaporlayici>()
                               .GonderAsync()
                               .ConfigureAwait(false);
            }
            catch (Exception) { /* sessiz */ }
        });
    }

    private static void WebView2Isit()
    {
        // Waits 3 seconds on a pool thread, then runs Isit on the dispatcher thread; if
        // DispatcherQueue is still null the warm-up is skipped.
        _ = Task.Run(async () =>
        {
            await Task.Delay(TimeSpan.FromSeconds(3)).ConfigureAwait(false);
            DispatcherQueue?.TryEnqueue(() =>
            {
                try { Services!.GetRequiredService<WebView2Ortam>().Isit(); }
                catch (Exception) { /* sessiz */ }
            });
        });
    }

    private static IServiceProvider BuildServiceProvider()
    {
        // Both files are optional and the Development file is added last, so its keys override the
        // base file; with neither file present the two required keys below are missing and throw.
        var config = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true, reloadOnChange: false)
            // Dev API key: app'a gömme YOK — developer kendi lokal kopyasını yaratır:
            //   { "LorrelinApi": { "ApiKey": "<dev-api-key>" } }
            .AddJsonFile("appsettings.Development.json", optional: true, reloadOnChange: false)
            .Build();

        var services = new ServiceCollection();

        // --- Konfigürasyon + Log ---
        services.AddSingleton<IConfiguration>(config);
        // Log output goes only to the debugger, at Information level and above.
        services.AddLogging(b => b.AddDebug().SetMinimumLevel(LogLevel.Information));

        // --- Veri ---
        services.AddLorrelinDataServices();

        // --- Uzak API ---
        // Config (appsettings): LorrelinApi:BaseUrl, LorrelinApi:ApiKey.
        services.AddPortalApiClient(opts =>
        {
            // A missing BaseUrl or ApiKey raises InvalidOperationException whose message names the
            // key and file to fill in.
            opts.BaseUrl = config["LorrelinApi:BaseUrl"]
                ?? throw new InvalidOperationException("LorrelinApi:BaseUrl appsettings.json'da tanımlı değil.");
            opts.ApiKey = config["LorrelinApi:ApiKey"]
                ?? throw new InvalidOperationException(
                    "LorrelinApi:ApiKey appsettings.Development.json'da yok. "
                    + "Dosyayi src/ValbeLia.Desktop/appsettings.Development.json olarak olusturup "
                    + "{ \"LorrelinApi\": { \"ApiKey\": \"<degeri>\" } } seklinde doldur.");
            // Surum: assembly surumunun Major.Minor.Build kismi.
            var surum = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            if (surum is not null)
            {
                opts.AppVersion = $"{surum.Major}.{surum.Minor}.{surum.Build}";
            }
            opts.AppId = "valbelia"; // app-scoped config
        });
        // Both are resolved lazily in CokmeIzlemeyiKur, which is why that code catches resolution
        // failures.
        services.AddSingleton<OturumIzi>();
        services.AddSingleton<CokmeRaporlayici>();

        // --- Servisler ---
        services.AddSingleton<IAuthService, AuthService>();
        services.AddSingleton<ICariService, CariService>();
        services.AddSingleton<IFaturaService, FaturaService>();
        services.AddSingleton<IFirmaService, FirmaService>();
        services.AddSingleton<ISiparisService, SiparisService>();
        services.AddSingleton<IStokService, StokService>();
        services.AddSingleton<IPosService, PosService>();
        services.AddSingleton<IGeriBildirimService, GeriBildirimService>();
        services.AddSingleton<IKatalogService, KatalogService>();
        services.AddSingleton<IKatalogDeposu, KatalogDeposu>();
        services.AddSingleton<INavigationService, NavigationService>();
        services.AddSingleton<IThemeService, ThemeService>();
        services.AddSingleton<YenilikDeposu>();
        services.AddSingleton<WebView2Ortam>(); // WebView2 arka plan ısınma

        // Otomatik guncelleme (Velopack).
        services.AddSingleton<IGuncellemeServisi, VelopackGuncellemeServisi>();

        // 3D Secure sonucu — Singleton: yazan ve okuyan ayni ornegi paylasir.
        services.AddSingleton<IPos3dSonucState, Pos3dSonucState>();

        // Logo depolari.
        services.AddSingleton<LogoDeposu>();
        services.AddSingleton<MusteriLogoDeposu>();

        // Stok resim deposu.
        services.AddSingleton<StokResimDeposu>();

        // Cari Hesaplar sayfası VM'i.
        services.AddSingleton<CariHesaplarViewModel>();

        // Taslak fatura deposu: bellek-içi, oturum boyu yaşar.
        services.AddSingleton<TaslakFaturaDeposu>();
        services.AddSingleton<IpucuDeposu>();

        services.AddSingleton<KartOdemeViewModel>(); // Sanal Pos modalı
        services.AddSingleton<KartlarimViewModel>(); // Kayıtlı Kartlar
        services.AddSingleton<BekleyenSiparisViewModel>(); // Bekleyen Siparişler tablosu
        services.AddSingleton<SiparisVerViewModel>(); // Sipariş Ver modalı
        services.AddSingleton<SiparisTaslakDeposu>(); // sipariş taslakları deposu
        // Transient view models are created fresh on every resolve, so they start with empty state
        // each time.
        services.AddTransient<LoginViewModel>();
        services.AddTransient<HomeViewModel>();
        services.AddSingleton<CariHareketlerViewModel>();
        services.AddTransient<FaturaKalemleriViewModel>();
        services.AddTransient<KatalogViewModel>();
        services.AddTransient<FaturaBilgilerimViewModel>();
        services.AddSingleton<TekliflerimViewModel>();
        services.AddSingleton<UrunHareketlerimViewModel>(); // Ürün Hareketlerim sekmesi
        services.AddTransient<GeriBildirimViewModel>();
        services.AddTransient<GeriBildirimYeniViewModel>();
        services.AddSingleton<GeriBildirimRozetViewModel>();
        services.AddSingleton<ValormatikViewModel>();
        services.AddSingleton<IskontoViewModel>();

        // Built once and stored in the static Services property.
        return services.BuildServiceProvider();
    }
}
