/*
 * Exercises the pending order lines screen against the portal test environment: loading, narrowing
 * by search to one account, generating the PDF, and cancelling a line. The PDF is read back with
 * PdfPig to check its header and text. Cancellation follows the row button's path through the
 * IptalIstendi event to IptalEtAsync. A second cancel of the same line then checks the server's
 * rejection.
 */
using Microsoft.Extensions.DependencyInjection;
using Refit;
using UglyToad.PdfPig;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;
using ValbeLia.PortalApi;

namespace ValbeLia.Tests.Isler;

/// <summary>Bekleyen sipariş kalemleri: liste, arama, kalem iptali ve PDF (BekleyenSiparisViewModel, BekleyenSiparisPdf).</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class BekleyenSiparisTests(PortalOrtami ortam)
{
    [Fact]
    public async Task BekleyenSiparisler_AramaTekCariyeSuzunceSatirlarPdfOlur()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<BekleyenSiparisViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);

        Assert.True(vm.ListeVar, vm.HataMesaji);
        Assert.True(vm.Satirlar.All(s => s.CariGoster));           // iki cari: cari adı satırda, PDF yok
        Assert.False(vm.PdfVar);

        // The search narrows to one account's line, which turns on the PDF and sets FirmaAdi to
        // that account's name.
        vm.AramaMetni = "çiğli";
        var satir = Assert.Single(vm.Satirlar);
        Assert.Equal("SIP005021", satir.Belge);
        Assert.Equal("96 TORBA", satir.AcikMiktar);
        // Half of the line has been delivered.
        Assert.Equal(0.5, satir.TeslimOrani);
        Assert.True(vm.PdfVar);
        Assert.Equal("Yılmaz Yapı Malzemeleri Ltd. Şti. Çiğli Depo", vm.FirmaAdi);

        // Pdf_Click: görünen kalemler ve müşteri logosu. Logoyu MusteriLogoDeposu Windows görüntüleme API'siyle
        // PNG'ye çevirir; burada onun verdiği biçimde (PNG + LogoOlcu) hazır bir PNG verilir.
        var logo = (Belgeler.BosPng(200, 50, 0x1D, 0x4E, 0xD8), LogoOlcu.Hesapla(200, 50, 2100d, 120d, 24d)!.Value);
        // Uses only the lines currently visible, so the search filter decides the PDF content.
        var pdf = BekleyenSiparisPdf.Uret(vm.FirmaAdi, vm.GorunenKaynaklar(), logo);

        Assert.True(pdf.Length > 1000);
        Assert.Equal("%PDF"u8.ToArray(), pdf[..4]);
        using var belge = PdfDocument.Open(pdf);
        // Words are extracted separately and joined with spaces, so a multi-word name such as
        // Çiğli Depo can still be matched.
        var metin = string.Join(" ", belge.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        Assert.Contains("SIP005021", metin);
        Assert.Contains("VB-2002", metin);
        Assert.Contains("Çiğli Depo", metin);
    }

    [Fact]
    public async Task KalemIptali_SatirListedenDuserIkinciIptalSunucuMesajiyla()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<BekleyenSiparisViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);
        // Recorded so the count can be checked after each cancel.
        var onceki = vm.ToplamAdet;
        // Satır düğmesi → IptalIstendi → (onay) → IptalEtAsync; liste yeniden çekilir.
        BekleyenSiparis? istenen = null;
        vm.IptalIstendi += (_, s) => istenen = s;
        vm.Satirlar.Single(s => s.Belge == "SIP005019").IptalEtIste();
        // Returns 1 for the single cancelled line, and the list is reloaded, so the count drops by
        // one.
        Assert.Equal(1, await vm.IptalEtAsync(istenen!));
        Assert.Equal(onceki - 1, vm.ToplamAdet);
        Assert.DoesNotContain(vm.Satirlar, s => s.Belge == "SIP005019");

        // Cancelling the same line again fails with an ApiException whose message starts as
        // asserted, and the count stays unchanged.
        var hata = await Assert.ThrowsAsync<ApiException>(() => vm.IptalEtAsync(istenen!));
        Assert.StartsWith("Sipariş satırı değişmiş", ApiHata.Mesaj(hata));
        Assert.Equal(onceki - 1, vm.ToplamAdet);
    }
}
