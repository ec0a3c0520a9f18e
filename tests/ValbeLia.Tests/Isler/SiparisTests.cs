/*
 * Tests the order pages against the shared portal server. The first test searches a product,
 * converts units and checks totals, then resends with the same request id to get the same order
 * back. Other tests check that the local product catalog is reused only when its version matches
 * the server's, and that a retry still in flight is cancelled by a session reset. Quote items are
 * moved into a freshly built order page that restores the earlier draft, and product movements are
 * grouped and reordered with a quantity prompt. Hazirla is called before LoadCommand in each test
 * that uses it.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>
/// Sipariş işleri: sipariş verme (SiparisVerViewModel), tekliflerden sepete aktarma (TekliflerimViewModel),
/// ürün hareketlerinden tekrar sipariş (UrunHareketlerimViewModel) — hepsi ISiparisService/IStokService üzerinden sunucuya.
/// </summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class SiparisTests(PortalOrtami ortam)
{
    [Fact]
    public async Task SiparisVer_UrunAranirFiyatiylaEklenirBirimCevrilirVeIstekKimligiBasinaBirKezGider()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<SiparisVerViewModel>();
        vm.Hazirla();
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.True(vm.FormGosterilsin, vm.HataMesaji);

        vm.UrunAramaMetni = "karo gri";
        var urun = Assert.Single(vm.AramaSonuclari);
        await vm.UrunEkleCommand.ExecuteAsync(urun);

        var satir = Assert.Single(vm.Satirlar);
        Assert.Equal("VB-1001", satir.StokKod);
        Assert.Equal("M2", satir.Birim);
        // Discounts chain: 412,50 × 0,90 = 371,25, then × 0,95 = 352,6875, shown as 352,69.
        Assert.Equal("₺352,69", satir.BirimFiyatMetni);
        Assert.Equal("₺412,50", satir.BrutFiyatMetni);
        Assert.Equal("%10+5", satir.IskontoMetni);
        Assert.False(vm.AramaDolu);

        // 2 kutu (1,44 m² / kutu) → 2,88 m²; ikinci çevirme sunulmaz.
        satir.MiktarMetni = "2";
        // 2 boxes × 1,44 = 2,88; the row then stops offering a second conversion.
        vm.BirimCarp(satir, satir.Birim2Carpan);
        Assert.Equal("2,88", satir.MiktarMetni);
        Assert.False(satir.BirimSecenekVar);
        // Subtotal 2,88 × 412,50 = 1.188,00; net 2,88 × 352,6875 = 1.015,74, so the discount is
        // 172,26.
        Assert.Equal("₺1.188,00", vm.AraToplamMetni);
        Assert.Equal("₺172,26", vm.IskontoToplamMetni);
        // The VAT is 20% of 1.015,74, which is 203,148, shown as 203,15; the total is 1.015,74 +
        // 203,15 = 1.218,89.
        Assert.Equal("₺203,15", vm.KdvToplamMetni);
        Assert.Equal("₺1.218,89", vm.GenelToplamMetni);

        vm.Aciklama = "Bornova şantiyesine";
        var kimlik = vm.IstekKimligi;
        await vm.GonderCommand.ExecuteAsync(null);
        var sonuc = Assert.IsType<SiparisSonucu>(vm.Sonuc);
        // The summary shows the server's 1.218,90, one kuruş above the local total, yet no row
        // difference is flagged.
        Assert.Equal("1 kalem · ₺1.218,90", vm.SonucOzet);
        Assert.False(vm.SonucSatirFarkiVar);

        // Yanıt kaybolmuş gibi yeniden gönderim: aynı kimlik, aynı sipariş; bekleyenlerde tek satır.
        await vm.GonderCommand.ExecuteAsync(null);
        Assert.Equal(sonuc.BelgeNo, vm.SonucBelgeNo);
        var bekleyen = await sp.GetRequiredService<ISiparisService>().GetBekleyenSiparislerimAsync();
        var kayit = Assert.Single(bekleyen, b => b.Seri == sonuc.Seri && b.Sira == sonuc.Sira);
        Assert.Equal(2.88m, kayit.Miktar);

        // Closing the confirmation empties the cart and description and issues a new request id
        // for the next order.
        vm.OnayKapat();
        Assert.True(vm.SepetBos);
        Assert.Null(vm.Sonuc);
        Assert.Equal(string.Empty, vm.Aciklama);
        Assert.NotEqual(kimlik, vm.IstekKimligi);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task UrunKatalogu_SurumAyniysaDepodanDegistiyseSunucudanKurulur(bool surumAyni)
    {
        using var sp = await ortam.GirisliServisler();
        var depo = sp.GetRequiredService<IUrunKatalogDeposu>();
        var surum = await sp.GetRequiredService<ISiparisService>().GetUrunKatalogSurumuAsync();
        // The store gets a dummy catalog holding only ESKI-1, stamped either with the server's
        // version or with "eski". On a match the stored catalog is used, so "deneme" finds it and
        // "klozet" finds nothing. Otherwise it is replaced from the server.
        depo.Yaz(new UrunKatalogu(surumAyni ? surum : "eski", [new Urun("ESKI-1", "Depodaki Deneme Ürünü", "ADET", null, 0m, null, 0m)]));
        try
        {
            var vm = sp.GetRequiredService<SiparisVerViewModel>();
            await vm.LoadCommand.ExecuteAsync(null);

            vm.UrunAramaMetni = "deneme";
            Assert.Equal(surumAyni, vm.AramaSonucVar);
            vm.UrunAramaMetni = "klozet";
            Assert.Equal(surumAyni, vm.AramaSonucsuz);
            Assert.Equal(surumAyni, depo.Oku()!.Urunler.Any(u => u.Kod == "ESKI-1"));
        }
        finally
        {
            // Deleted in finally so the dummy catalog never stays in the store.
            depo.Sil();
        }
    }

    [Fact]
    public async Task OturumKapaninca_SurenKatalogTekrarDenemesiIptalEdilirKatalogGeriKurulmaz()
    {
        using var sp = await ortam.GirisliServisler();
        var depo = sp.GetRequiredService<IUrunKatalogDeposu>();
        // With the store empty, the retry has to wait on the server.
        depo.Sil();
        var vm = sp.GetRequiredService<SiparisVerViewModel>();

        // Not awaited, so Sifirla runs while the request is pending. Afterwards the form stays
        // hidden, no error is shown and nothing is written to the store.
        var tekrar = vm.TekrarDeneCommand.ExecuteAsync(null);     // sunucu yanıtı beklenirken…
        vm.Sifirla();                                              // …oturum kapanır
        await tekrar;

        Assert.False(vm.FormGosterilsin);
        Assert.Null(vm.HataMesaji);
        Assert.Null(depo.Oku());
    }

    [Fact]
    public async Task Teklifler_KalemleriAcilirVeTeklifTaslaktakiSepeteAktarilir()
    {
        using var sp = await ortam.GirisliServisler();
        var siparis = sp.GetRequiredService<SiparisVerViewModel>();
        siparis.Hazirla();
        await siparis.LoadCommand.ExecuteAsync(null);
        await siparis.KalemleriAktarAsync([new SepetIstegi("VB-3002", 2m)]);
        siparis.Aciklama = "Çiğli depo";
        var kimlik = siparis.IstekKimligi;
        // Leaving keeps the draft: cart, description and request id all reappear on the next page.
        siparis.Ayril();                                            // "Tekliflerim"e geçiş

        var vm = sp.GetRequiredService<TekliflerimViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Equal("3 teklif", vm.TeklifBasligi);
        var teklif = Assert.Single(vm.Satirlar, t => t.BelgeNo == "TKL-236");
        Assert.True(teklif.DurumBekliyor);
        await vm.TeklifSecCommand.ExecuteAsync(teklif);
        Assert.True(vm.DetayAcik);
        Assert.Equal(["VB-5001", "VB-2002"], vm.Kalemler.Select(k => k.Kaynak.StokKod));

        // "Sepete aktar": sayfa yeniden kurulur, taslak geri gelir, teklif kalemleri eklenir.
        var yeniSayfa = ActivatorUtilities.CreateInstance<SiparisVerViewModel>(sp);
        yeniSayfa.Hazirla();
        await yeniSayfa.LoadCommand.ExecuteAsync(null);
        await yeniSayfa.KalemleriAktarAsync(vm.Kalemler.Select(k => new SepetIstegi(k.Kaynak.StokKod, k.Kaynak.Miktar)).ToList());

        // The draft row stays first and the quote rows follow in quote order, while the info
        // message counts only the two moved items.
        Assert.Equal(["VB-3002:2", "VB-5001:40", "VB-2002:100"], yeniSayfa.Satirlar.Select(s => $"{s.StokKod}:{s.MiktarMetni}"));
        Assert.Equal("Çiğli depo", yeniSayfa.Aciklama);
        Assert.Equal(kimlik, yeniSayfa.IstekKimligi);
        Assert.Equal("2 kalem sepete aktarıldı.", yeniSayfa.BilgiMesaji);
        Assert.False(yeniSayfa.FiyatsizKalemVar);
        // The draft is removed so it does not remain after the test.
        yeniSayfa.TaslagiSil();
    }

    [Fact]
    public async Task UrunHareketleri_UruneGoreGruplanirVeTekrarSipariseMiktarSorularakGider()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<UrunHareketlerimViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);

        Assert.True(vm.ListeVar, vm.HataMesaji);
        // Eight product groups hold twelve movements, and each group's rows share its stock code.
        Assert.Equal("8", vm.GorunenUrunSayisi);
        Assert.Equal("12", vm.GorunenHareketSayisi);
        Assert.All(vm.Gruplar, g => Assert.All(g.Satirlar, s => Assert.Equal(g.Kaynak.StokKod, s.Kaynak.StokKod)));

        vm.AramaMetni = "lavabo";
        var grup = Assert.Single(vm.Gruplar);
        Assert.Equal("5 ADET", grup.ToplamMetni);                  // 6 alım − 1 iade
        Assert.Contains(grup.Satirlar, s => s.IadeMi);

        // "Tekrar sipariş": miktarsız gelir; ilk gönderimde 1'e tamamlanıp onay beklenir.
        var siparis = sp.GetRequiredService<SiparisVerViewModel>();
        siparis.Hazirla();
        await siparis.LoadCommand.ExecuteAsync(null);
        await siparis.KalemleriAktarAsync([grup.SepetIstegi]);
        var satir = Assert.Single(siparis.Satirlar);
        Assert.Equal("Lavabo 60 cm Beyaz", satir.StokIsim);
        // A reorder arrives with no quantity.
        Assert.Equal(string.Empty, satir.MiktarMetni);

        // The first send does not submit: Sonuc stays null, the row is flagged and its quantity is
        // set to 1. The second send goes through.
        await siparis.GonderCommand.ExecuteAsync(null);
        Assert.Null(siparis.Sonuc);
        Assert.True(satir.MiktarUyari);
        Assert.Equal("1", satir.MiktarMetni);

        await siparis.GonderCommand.ExecuteAsync(null);
        Assert.Equal("1 kalem · ₺2.299,50", siparis.SonucOzet);
        siparis.OnayKapat();
    }
}
