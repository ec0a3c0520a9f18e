using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Api.Client;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Data;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;
using ValbeLia.PortalApi;

namespace ValbeLia.Tests.Isler;

/// <summary>
/// İş testlerinin ortamı: portal sunucusunun yerine geçeni loopback'te başlatır ve servisleri
/// App.xaml.cs'nin BuildServiceProvider'ı gibi kurar. Yalnız DPAPI depoları (Windows'a özgü)
/// testin bellek içi depolarıyla değişir.
/// </summary>
public sealed class PortalOrtami : IAsyncLifetime
{
    public const string ApiAnahtari = "valbelia-yerel-anahtar";

    /// <summary>
    /// Linux'ta WinRT etkinleştirmesi (BitmapImage, InMemoryRandomAccessStream…) baştan hata versin: yoksa
    /// yarım kurulan WinRTModule'ün sonlandırıcısı combase'i arar ve test sürecini düşürür.
    /// </summary>
    static PortalOrtami()
    {
        // Only off Windows. On Windows, real WinRT activation stays in place.
        if (!OperatingSystem.IsWindows())
            WinRT.ActivationFactory.ActivationHandler = (sinif, _) => throw new PlatformNotSupportedException(sinif);
    }

    public WebApplication Sunucu { get; private set; } = null!;
    public string Adres { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        // Binding to port 0 means the real address is known only after start, so it is read from
        // Urls.
        Sunucu = await PortalSunucusu.BaslatAsync("http://127.0.0.1:0");
        Adres = Sunucu.Urls.First();
    }

    public async Task DisposeAsync() => await Sunucu.DisposeAsync();

    /// <summary>
    /// App.BuildServiceProvider'daki kayıtlar, aynı sırayla. <paramref name="adres"/> verilirse istemci
    /// ortak sunucu yerine ona gider (ör. MinSurum ayarlı ikinci sunucu ya da kapalı bir port).
    /// </summary>
    public ServiceProvider Servisler(BellekOturumDeposu? oturum = null, BellekKimlikDeposu? kimlik = null, string? surum = null, string? adres = null)
    {
        // These keys are read back into the API client options below.
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["LorrelinApi:BaseUrl"] = adres ?? Adres,
            ["LorrelinApi:ApiKey"] = ApiAnahtari,
        }).Build();

        var services = new ServiceCollection();
        services.AddSingleton<IConfiguration>(config);
        services.AddLogging();

        services.AddLorrelinDataServices();
        // Passing stores lets a test keep references and inspect them. Otherwise each provider
        // gets fresh, empty ones.
        services.AddSingleton<IOturumStore>(oturum ?? new BellekOturumDeposu());
        services.AddSingleton<IKimlikStore>(kimlik ?? new BellekKimlikDeposu());

        services.AddPortalApiClient(opts =>
        {
            opts.BaseUrl = config["LorrelinApi:BaseUrl"]!;
            opts.ApiKey = config["LorrelinApi:ApiKey"]!;
            // surum overrides the reported version. By default it is the three-part assembly
            // version, such as "1.9.9".
            opts.AppVersion = surum ?? typeof(HomeViewModel).Assembly.GetName().Version!.ToString(3);
            opts.AppId = "valbelia";
        });
        services.AddSingleton<OturumIzi>();
        services.AddSingleton<CokmeRaporlayici>();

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
        services.AddSingleton<WebView2Ortam>();
        services.AddSingleton<IGuncellemeServisi, VelopackGuncellemeServisi>();
        services.AddSingleton<IPos3dSonucState, Pos3dSonucState>();
        services.AddSingleton<LogoDeposu>();
        services.AddSingleton<MusteriLogoDeposu>();
        services.AddSingleton<StokResimDeposu>();
        services.AddSingleton<CariHesaplarViewModel>();
        services.AddSingleton<TaslakFaturaDeposu>();
        services.AddSingleton<IpucuDeposu>();
        services.AddSingleton<KartOdemeViewModel>();
        services.AddSingleton<KartlarimViewModel>();
        services.AddSingleton<BekleyenSiparisViewModel>();
        services.AddSingleton<SiparisVerViewModel>();
        services.AddSingleton<SiparisTaslakDeposu>();
        // Transient view models give a new instance on each resolve, which some tests depend on.
        // Singletons are shared only within one provider.
        services.AddTransient<LoginViewModel>();
        services.AddTransient<HomeViewModel>();
        services.AddSingleton<CariHareketlerViewModel>();
        services.AddTransient<FaturaKalemleriViewModel>();
        services.AddTransient<KatalogViewModel>();
        services.AddTransient<FaturaBilgilerimViewModel>();
        services.AddSingleton<TekliflerimViewModel>();
        services.AddSingleton<UrunHareketlerimViewModel>();
        services.AddTransient<GeriBildirimViewModel>();
        services.AddTransient<GeriBildirimYeniViewModel>();
        services.AddSingleton<GeriBildirimRozetViewModel>();
        services.AddSingleton<ValormatikViewModel>();
        services.AddSingleton<IskontoViewModel>();

        // Each call builds an independent provider, so tests share only the server, not
        // singletons. The caller disposes it.
        return services.BuildServiceProvider();
    }

    /// <summary>Tohum kullanıcısıyla giriş yapılmış servisler (token ve oturum hazır).</summary>
    public async Task<ServiceProvider> GirisliServisler(string kullanici = "ayilmaz", string sifre = "Demo.1234")
    {
        var sp = Servisler();
        var sonuc = await sp.GetRequiredService<IAuthService>().LoginAsync(kullanici, sifre);
        // The test fails with the server's error message if the seed login is rejected.
        Assert.True(sonuc.Success, sonuc.ErrorMessage);
        return sp;
    }
}

/// <summary>
/// Classes marked with this collection share one PortalOrtami, and so one server.
/// </summary>
[CollectionDefinition(Ad)]
public sealed class PortalKoleksiyonu : ICollectionFixture<PortalOrtami>
{
    public const string Ad = "Portal";
}

/// <summary>DPAPI oturum deposunun yerine, testin kendi bellek içi deposu.</summary>
public sealed class BellekOturumDeposu : IOturumStore
{
    public StoredSession? Oturum { get; set; }
    public Task<StoredSession?> LoadAsync(CancellationToken ct = default) => Task.FromResult(Oturum);
    public Task SaveAsync(StoredSession oturum, CancellationToken ct = default) { Oturum = oturum; return Task.CompletedTask; }
    public Task ClearAsync(CancellationToken ct = default) { Oturum = null; return Task.CompletedTask; }
}

/// <summary>DPAPI kimlik deposunun yerine, testin kendi bellek içi deposu.</summary>
public sealed class BellekKimlikDeposu : IKimlikStore
{
    public StoredKimlik? Kimlik { get; set; }
    public Task<StoredKimlik?> OkuAsync(CancellationToken ct = default) => Task.FromResult(Kimlik);
    public Task YazAsync(StoredKimlik kimlik, CancellationToken ct = default) { Kimlik = kimlik; return Task.CompletedTask; }
    public Task SilAsync(CancellationToken ct = default) { Kimlik = null; return Task.CompletedTask; }
}
