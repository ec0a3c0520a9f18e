/*
 * Runs the card payment flow end to end against this class's own portal server. The test fills the
 * form on KartOdemeViewModel and takes the pending request out of IKartOdemeGecici. It then starts
 * a 3-D session through IPosService, plays the bank page with a plain HttpClient and reads the
 * final status by order id. FormuAcAsync loads the form and account list, KartiYazAsync types the
 * card fields and waits for the BIN lookup, and FormHedefi pulls a form's action address out of
 * returned HTML. The other two tests cover a form refused locally and an installment-cap refusal
 * from the server.
 */
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>
/// Kart ile ödeme işi: KartOdemeViewModel → IKartOdemeGecici → (Pos3dWebViewPage'in yaptığı gibi)
/// PosService → POST /pos/odeme/3d-baslat → banka sayfası → GET /pos/odeme/durum/{orderId}.
/// Ödeme veri yazdığı için sınıfın kendi sunucusu vardır.
/// </summary>
public sealed class KartOdemeTests(PortalOrtami ortam) : IClassFixture<PortalOrtami>
{
    /// <summary>
    /// The first test expects this card's last four digits, 4358, on both the status result and the
    /// receipt footer.
    /// </summary>
    private const string AkbankKarti = "4355084355084358";
    private const string GarantiKarti = "4543880000000001"; // Garanti'nin POS'u kapalı: taksit Akbank'tan istenir

    [Fact]
    public async Task GrHesabinaTaksitliOdeme_3dOnayiylaMakbuzVeBakiyeGelir()
    {
        using var sp = await ortam.GirisliServisler();
        // cariVm is kept because reloading it later is what updates the balances seen through
        // vm.OdemeHesaplari.
        var (vm, cariVm) = await FormuAcAsync(sp);

        // Hesap seçicide GR satırına tıklanır (KartOdemePage.OdemeHesabi_Click).
        var gr = vm.OdemeHesaplari.Single(s => s.GrMi);
        // Selection goes by the row's OdemeKodu; after it, OdemeCariKod holds the account's
        // display name rather than a code.
        vm.OdemeHesabiSec(gr.Kaynak.OdemeKodu);
        Assert.True(vm.HesapSecili);
        Assert.Equal("Bornova Şantiyesi", vm.OdemeCariKod);
        // Captured before paying so the final assertion can check that exactly 1500 was deducted.
        decimal oncekiBakiye = gr.Kaynak.Bakiye;

        // The card scheme and the nine installment options are checked only after KartiYazAsync
        // has seen BinSonuc change.
        await KartiYazAsync(vm, "1500", AkbankKarti);
        Assert.Equal("VISA", vm.KartSema);
        Assert.Equal(9, vm.TaksitSecenekleri.Count);
        vm.TaksitSec(2);
        Assert.True(vm.FormGecerli);
        // The command does not open a session itself; it leaves a KartOdeme3dArg in Hazir3dIstek
        // whose POS setting id and amount are the key for the pending request.
        vm.BaslatCommand.Execute(null);
        var arg = Assert.IsType<ValbeLia.Desktop.Models.KartOdeme3dArg>(vm.Hazir3dIstek);

        // Pos3dWebViewPage: bekleyen isteği alır, 3-D oturumunu başlatır.
        var istek = sp.GetRequiredService<IKartOdemeGecici>().Al(arg.BankaPosAyarId, arg.Tutar);
        Assert.NotNull(istek);
        var pos = sp.GetRequiredService<IPosService>();
        var oturum = await pos.Odeme3dBaslatAsync(istek);
        Assert.NotNull(oturum);

        // Banka sayfası (WebView2 yerine): formu gönder, "Onayla"; dönüş basariUrl'e gider.
        using var tarayici = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        // The first post targets the 3-D form whose action contains "pos/3d-sim"; the page it
        // returns holds a form whose action contains "onay=1", which is posted next with no body.
        var sayfa = await (await tarayici.PostAsync(FormHedefi(oturum.Html3dForm, "pos/3d-sim"),
            new FormUrlEncodedContent([new("orderId", oturum.OrderId)]))).Content.ReadAsStringAsync();
        using var donus = await tarayici.PostAsync(FormHedefi(sayfa, "onay=1"), null);
        Assert.Equal(HttpStatusCode.Redirect, donus.StatusCode);
        // The Location header must begin with BasariUrl, compared without regard to case.
        Assert.StartsWith(oturum.BasariUrl, donus.Headers.Location!.AbsoluteUri, StringComparison.OrdinalIgnoreCase);

        // Nihai sonuç durum sorgusundan okunur.
        var sonuc = await pos.OdemeDurumSorgulaAsync(oturum.OrderId);
        // The server's Durum text is the failure message, so a failed status shows why.
        Assert.True(sonuc?.BasariliMi, sonuc?.Durum);
        Assert.Equal((1500m, 2, "4358"), (sonuc!.Tutar, sonuc.Taksit, sonuc.KartSon4));

        // KartOdemePage'e dönüş: makbuz listesi ve bakiyeler tazelenir.
        var kartlarim = sp.GetRequiredService<KartlarimViewModel>();
        // The expected footer joins bank name, installment count and masked last four digits.
        await kartlarim.KartOdemesiSonrasiTazeleAsync();
        Assert.Contains(kartlarim.Kayitlar, k => k.AltBilgi == "Akbank · 2 taksit · •••• 4358" && k.Kaynak.Tutar == 1500m);
        await cariVm.YenidenYukleAsync();
        Assert.Equal(oncekiBakiye - 1500m, vm.OdemeHesaplari.Single(s => s.GrMi).Kaynak.Bakiye);
    }

    [Fact]
    public async Task EksikForm_3dBaslamaz_AlanlarIsaretlenir()
    {
        using var sp = await ortam.GirisliServisler();
        var (vm, _) = await FormuAcAsync(sp);

        // Tutar is never set and expiry and CVV are two digits each, so all four fields are
        // flagged and no 3-D request is prepared.
        vm.KartNo = "4355084355084359"; // Luhn tutmaz
        vm.Skt = "12";
        vm.Cvv = "12";
        vm.BaslatCommand.Execute(null);

        Assert.Equal((true, true, true, true), (vm.TutarHatali, vm.KartNoHatali, vm.SktHatali, vm.CvvHatali));
        Assert.Null(vm.Hazir3dIstek);
    }

    [Fact]
    public async Task TaksitTavaniReddi_TaksitTekCekimeCekilirGerekceYazilir()
    {
        using var sp = await ortam.GirisliServisler();
        var (vm, _) = await FormuAcAsync(sp);
        // The form accepts 6 installments locally; the refusal only arrives when the server is
        // asked to start the session.
        await KartiYazAsync(vm, "1000", GarantiKarti);
        vm.TaksitSec(6);
        vm.BaslatCommand.Execute(null);
        var arg = vm.Hazir3dIstek!;

        // Pos3dWebViewPage.OnNavigatedTo'daki ret yolu.
        var istek = sp.GetRequiredService<IKartOdemeGecici>().Al(arg.BankaPosAyarId, arg.Tutar)!;
        // Any exception type is accepted; ApiHata.Govde reads the error body out of it.
        var ex = await Assert.ThrowsAnyAsync<Exception>(() => sp.GetRequiredService<IPosService>().Odeme3dBaslatAsync(istek));
        var govde = ApiHata.Govde(ex);
        Assert.Equal(("taksit_tavani", 1, "Bu kartla yalnız tek çekim yapılabilir."), (govde?.Kod, govde?.EtkinTavan, govde?.Mesaj));
        // The cap from the body is passed back, or 1 if the body has none; afterwards Taksit drops
        // to 1 and the info message is set.
        await vm.TavanReddiAlindiAsync(govde!.EtkinTavan ?? 1);

        Assert.Equal(1, vm.Taksit);
        Assert.Equal("Taksit seçenekleriniz güncellendi: bu hesap için şu an taksitli işlem yapılamıyor.", vm.BilgiMesaji);
    }

    /// <summary>KartOdemePage açılışı: bankalar yüklenir, hesaplar cari listesinden gelir.</summary>
    private static async Task<(KartOdemeViewModel, CariHesaplarViewModel)> FormuAcAsync(ServiceProvider sp)
    {
        var vm = sp.GetRequiredService<KartOdemeViewModel>();
        var cariVm = sp.GetRequiredService<CariHesaplarViewModel>();
        // Both view models are loaded and the form must show no error and an active POS, which
        // every test here relies on.
        await vm.LoadCommand.ExecuteAsync(null);
        await cariVm.LoadCommand.ExecuteAsync(null);
        Assert.Null(vm.HataMesaji);
        Assert.False(vm.AktifPosYok);
        return (vm, cariVm);
    }

    /// <summary>Tutar ve kart bilgileri yazılır; BIN sorgusunun sonucu beklenir.</summary>
    private static async Task KartiYazAsync(KartOdemeViewModel vm, string tutar, string kartNo)
    {
        // The handler is attached before any field is set so the BinSonuc change cannot be missed;
        // TrySetResult ignores repeated notifications.
        var bin = new TaskCompletionSource();
        PropertyChangedEventHandler binGeldi = (_, e) => { if (e.PropertyName == nameof(vm.BinSonuc)) bin.TrySetResult(); };
        vm.PropertyChanged += binGeldi;
        vm.Tutar = tutar;
        vm.KartSahibi = "Ahmet Yılmaz";
        vm.KartNo = kartNo;
        vm.Skt = "1230";
        vm.Cvv = "123";
        // WaitAsync bounds the wait to five seconds and throws a TimeoutException if the lookup
        // never reports back.
        await bin.Task.WaitAsync(TimeSpan.FromSeconds(5));
        vm.PropertyChanged -= binGeldi;
        // A result that arrived but was not recognised still fails the helper.
        Assert.True(vm.BinSonuc?.Taninan);
    }

    /// <summary>Sayfadaki, adresi <paramref name="icerir"/>'i içeren formun hedefi.</summary>
    private static string FormHedefi(string html, string icerir) =>
        WebUtility.HtmlDecode(Regex.Matches(html, "action=\"([^\"]+)\"").Select(m => m.Groups[1].Value).First(a => a.Contains(icerir)));
}
