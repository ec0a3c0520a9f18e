/*
 * Checks deep link parsing and delivery without a window. Cozumle turns a URI into a target or
 * null, and Sayfa maps a target to a page type. Tetikle queues a target in DerinLinkKanali,
 * BekleyeniAc hands it to a navigation service, and Tuket shows whether anything is left. The
 * frame-less Gezgin stub reports a fixed current page and records the first navigation in a
 * TaskCompletionSource, so a test can await where the link led.
 */
using Microsoft.UI.Xaml.Controls;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.Views;

namespace ValbeLia.Tests.Isler;

/// <summary>
/// Derin linkler <c>valbelia://ekran/&lt;ekran&gt;</c>: Program linki çözer ve DerinLinkKanali'na bırakır;
/// giriş yapılınca (LoginPage) ya da çalışan örnekte DerinLinkler.BekleyeniAc sayfayı açar.
/// </summary>
public sealed class DerinLinkTests
{
    /// <summary>
    /// Scheme, host and screen names match regardless of case, and a trailing slash is accepted, as
    /// the Geri-Bildirim case shows. Unknown screens, a missing screen segment, another host and
    /// another scheme all give null.
    /// </summary>
    [Theory]
    [InlineData("valbelia://ekran/cari-hesaplar", typeof(CariHesaplarPage))]
    [InlineData("valbelia://ekran/siparis-ver", typeof(SiparisVerPage))]
    [InlineData("valbelia://ekran/bekleyen-siparisler", typeof(BekleyenSiparislerPage))]
    [InlineData("valbelia://ekran/urun-hareketlerim", typeof(UrunHareketlerimPage))]
    [InlineData("valbelia://ekran/kart-odeme", typeof(KartOdemePage))]
    [InlineData("valbelia://ekran/kataloglar", typeof(KatalogPage))]
    [InlineData("valbelia://ekran/valormatik", typeof(ValormatikPage))]
    [InlineData("valbelia://ekran/iskonto", typeof(IskontoPage))]
    [InlineData("valbelia://ekran/firma-fatura", typeof(FirmaFaturaBilgileriPage))]
    [InlineData("valbelia://ekran/firma-iban", typeof(FirmaIbanBilgileriPage))]
    [InlineData("valbelia://ekran/konum", typeof(KonumlarPage))]
    [InlineData("valbelia://ekran/bilgilerim-fatura", typeof(FaturaBilgilerimPage))]
    [InlineData("valbelia://ekran/bilgilerim-iban", typeof(KendiIbanlarimPage))]
    [InlineData("valbelia://ekran/bilgilerim-konum", typeof(KendiKonumlarimPage))]
    [InlineData("VALBELIA://Ekran/Geri-Bildirim/", typeof(GeriBildirimPage))]
    [InlineData("valbelia://ekran/yok", null)]
    [InlineData("valbelia://ekran", null)]
    [InlineData("valbelia://baska/iskonto", null)]
    [InlineData("https://ekran/iskonto", null)]
    public void Link_TanidigiEkraniAcarTanimadiginiYoksayar(string link, Type? sayfa)
    {
        var hedef = DerinLinkler.Cozumle(new Uri(link));

        // A null target is compared directly to null, without calling Sayfa.
        Assert.Equal(sayfa, hedef is { } h ? DerinLinkler.Sayfa(h) : null);
    }

    [Fact]
    public async Task GiristenOnceGelenLink_GiristenSonraBirKezAcilir()
    {
        // The link arrives before login and waits in the channel until a navigation service can
        // open it.
        DerinLinkKanali.Tetikle(DerinLinkler.Cozumle(new Uri("valbelia://ekran/kart-odeme"))!.Value);

        // 3-D Secure sayfası açıkken link bekler (KartOdemePage dönüşte açar).
        var pos = new Gezgin(typeof(Pos3dWebViewPage));
        // While the 3-D Secure page is current, BekleyeniAc leaves the link queued and navigates
        // nowhere.
        DerinLinkler.BekleyeniAc(pos);
        // LoginPage ana sayfaya geçti.
        var ana = new Gezgin(typeof(HomePage));
        DerinLinkler.BekleyeniAc(ana);

        // The wait is limited to five seconds, so a missing navigation fails the test instead of
        // hanging it.
        Assert.Equal(typeof(KartOdemePage), await ana.Gidilen.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.False(pos.Gidilen.Task.IsCompleted);
        // Tuket returning null proves the link was consumed when it was opened, so it cannot open
        // a second time.
        Assert.Null(DerinLinkKanali.Tuket());
    }

    /// <summary>Frame'siz gezgin: yalnız görünür sayfayı söyler ve gidilen sayfayı kaydeder.</summary>
    private sealed class Gezgin(Type mevcut) : INavigationService
    {
        /// <summary>
        /// RunContinuationsAsynchronously stops an awaiting test from continuing on the thread that
        /// called Navigate.
        /// </summary>
        public TaskCompletionSource<Type> Gidilen { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public Type? MevcutSayfa => mevcut;
        public bool CanGoBack => false;

        /// <summary>
        /// TrySetResult records only the first page. Later calls return false and leave the
        /// recorded page unchanged.
        /// </summary>
        public bool Navigate(Type pageType, object? parameter = null, bool tekTepe = false) => Gidilen.TrySetResult(pageType);
        public bool Navigate<TPage>(object? parameter = null, bool tekTepe = false) where TPage : Page => Navigate(typeof(TPage));
        public bool NavigateAndClearStack<TPage>(object? parameter = null) where TPage : Page => Navigate(typeof(TPage));
        public bool NavigateAndRemoveCurrent<TPage>(object? parameter = null) where TPage : Page => Navigate(typeof(TPage));
        public void Initialize(Frame frame) { }
        public bool GoBack() => false;
    }
}
