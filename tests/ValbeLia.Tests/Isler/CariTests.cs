/*
 * Runs the cari account list and the account statement screens against a seeded portal server.
 * Each test logs in through the fixture, resolves view models from the returned service provider,
 * runs their load commands and compares formatted Turkish currency strings and row counts with the
 * seed. The EkstreAcAsync helper repeats the page's call order: Hazirla, then the account list
 * load, then the statement load. EkstreTests reuses that helper. Because the class owns its server
 * through IClassFixture, the balances asserted here stay at their seed values.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Cari hesaplar ve ekstre işleri: CariHesaplarViewModel, CariHareketlerViewModel → ICariService → sunucu.
/// Sunucu bu sınıfa özel (IClassFixture): başka işlerin kart ödemeleri tohum bakiyelerini değiştirmesin.</summary>
public sealed class CariTests(PortalOrtami ortam) : IClassFixture<PortalOrtami>
{
    [Fact]
    public async Task CariHesaplar_CarilerVeGrHattiBakiyeleriyleBekleyenTaslaklarDusulur()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<CariHesaplarViewModel>();

        await vm.LoadCommand.ExecuteAsync(null);

        Assert.Null(vm.ErrorMessage);
        // The default user gets two ordinary cari rows and one GR row. Their amounts sum to the
        // list total: 48.901,38 + 19.712,96 + 20.096,00 = 88.710,34.
        Assert.Equal(
            [("120.01.0042", "₺48.901,38", false), ("120.01.0057", "₺19.712,96", false), ("Bornova Şantiyesi", "₺20.096,00", true)],
            vm.Cariler.Select(c => (c.Kod, c.Tutar, c.GrMi)));
        Assert.Equal("3 hesap", vm.HesapSayisiMetni);
        Assert.Equal("₺88.710,34", vm.ToplamTutar);
        // A positive total is reported as Borclu, matching the "Borcunuz" wording the statement
        // shows for the same account.
        Assert.Equal(BakiyeDurumu.Borclu, vm.ToplamDurum);
    }

    [Fact]
    public async Task CariHesaplar_GrEngelliKullanicidaGrHattiIstenmez()
    {
        // The second demo user is not allowed the GR line, so the test only checks that a single
        // non-GR row is listed.
        using var sp = await ortam.GirisliServisler("ekaya", "Demo.5678");
        var vm = sp.GetRequiredService<CariHesaplarViewModel>();

        await vm.LoadCommand.ExecuteAsync(null);

        Assert.Null(vm.ErrorMessage);
        var satir = Assert.Single(vm.Cariler);
        Assert.Equal(("120.01.0108", false), (satir.Kod, satir.GrMi));
    }

    /// <summary>Sayfanın yaptığı gibi: Hazirla, cari listesini (taslak deposu) yükle, ekstreyi yükle.</summary>
    internal static async Task<CariHareketlerViewModel> EkstreAcAsync(IServiceProvider sp, string kod, string unvan, string? merkez = null)
    {
        var vm = sp.GetRequiredService<CariHareketlerViewModel>();
        // Hazirla must run before LoadCommand, because it sets the account code, title and
        // optional centre that the load targets.
        vm.Hazirla(kod, unvan, merkez);
        // Per the helper's summary, the account list load fills the draft store. The statement
        // reads its pending invoice drafts from that store, so skipping this step would leave out
        // the draft rows and the draft deduction.
        await sp.GetRequiredService<CariHesaplarViewModel>().LoadCommand.ExecuteAsync(null);
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Null(vm.ErrorMessage);
        return vm;
    }

    [Fact]
    public async Task Ekstre_BakiyeBekleyenTaslaklarDahilVeAramaSatirlariSuzer()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = await EkstreAcAsync(sp, "120.01.0042", "Yılmaz Yapı Malzemeleri Ltd. Şti.");

        Assert.True(vm.BakiyeHazir);
        // Ledger balance minus pending drafts gives the current balance: 53.913,44 − 5.012,06 =
        // 48.901,38, the same value as the account's row in the list.
        Assert.Equal("₺53.913,44", vm.DefterBakiyesi);
        Assert.Equal("− ₺5.012,06", vm.TaslakKirilimTutari);
        Assert.Equal("₺48.901,38", vm.GuncelBakiye);
        Assert.Equal("Borcunuz", vm.BakiyeDurumMetni);
        Assert.Equal(2, vm.Satirlar.OfType<TaslakFaturaSatir>().Count());
        Assert.Equal(14, vm.Gruplar.Count);
        Assert.True(vm.FiltreGosterilsin);

        // Setting the search text filters Satirlar at once, with no reload. The current balance
        // asserted below stays unchanged, so filtering never alters the balance.
        vm.AramaMetni = "havale";
        var grup = Assert.Single(vm.Satirlar);
        Assert.Equal("HV-77 - HV000077", Assert.IsType<CariHareketGrupSatir>(grup).BelgeNo);
        Assert.Equal("₺48.901,38", vm.GuncelBakiye);

        vm.AramayiTemizle();
        // After clearing, all 16 rows return: the 14 document groups plus the 2 draft rows.
        Assert.Equal(16, vm.Satirlar.Count);
    }

    [Fact]
    public async Task Ekstre_GrHattiYalnizKendiMerkezininHareketleri()
    {
        using var sp = await ortam.GirisliServisler();
        var cariler = sp.GetRequiredService<CariHesaplarViewModel>();
        await cariler.LoadCommand.ExecuteAsync(null);
        // The GR row's Kaynak carries the payment code, statement title and centre code that the
        // page passes on to the statement.
        var gr = cariler.Cariler.Single(c => c.GrMi).Kaynak; // CariHesaplarPage.Cari_Click'in argümanları
        var vm = await EkstreAcAsync(sp, gr.OdemeKodu, gr.EkstreBasligi, gr.MerkezKodu);

        // With a centre given, only that centre's two documents are listed, and no pending drafts
        // are added.
        Assert.Equal(["VBF-530 - VBF2026000530", "KK-1120 - KK001120"], vm.Gruplar.Select(g => g.BelgeNo));
        Assert.Equal("₺20.096,00", vm.GuncelBakiye);
        Assert.Empty(vm.Satirlar.OfType<TaslakFaturaSatir>());
    }

    [Fact]
    public async Task Ekstre_HesabaBagliOlmayanMerkezReddedilir()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<CariHareketlerViewModel>();
        // This account and centre are not linked, so the load stops with MerkezHatasi set, an
        // error message and an empty group list.
        vm.Hazirla("120.20.0001", "Çankaya Şantiyesi", "ANK-CNK");

        await vm.LoadCommand.ExecuteAsync(null);

        Assert.True(vm.MerkezHatasi);
        Assert.StartsWith("Seçtiğiniz merkez bu hesaba bağlı görünmüyor", vm.ErrorMessage);
        Assert.Empty(vm.Gruplar);
    }

    [Fact]
    public async Task Ekstre_BelgeAyrintisiMakbuzVeBekleyenFaturaPdfi()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = await EkstreAcAsync(sp, "120.01.0042", "Yılmaz Yapı Malzemeleri Ltd. Şti.");

        // Fatura satırı kalemlere gider; makbuz akordeonla açılır, satırları detay ucundan gelir.
        Assert.Contains(vm.Gruplar, g => g.Tiklanabilir && g.Kaynak.Referans.FaturaGuid == "1706d493-f34d-547e-bf34-89a814124e39");
        var cekler = vm.Gruplar.Single(g => g.BelgeNo == "TM-331 - TM000331");
        // Expanding a receipt group fetches its sub-rows and marks the group as expanded.
        await vm.GrupGenisletAsync(cekler);
        Assert.True(cekler.Genisletildi);
        Assert.Equal(2, cekler.AltSatirlar.Count);

        var makbuz = await vm.MakbuzPdfIndirAsync(vm.Gruplar.Single(g => g.BelgeNo == "TM-318 - TM000318"));
        Assert.NotNull(makbuz);
        Assert.Equal("Tahsilat Makbuzu", makbuz.Baslik);
        // The first four bytes are checked against the PDF header to confirm real PDF content came
        // back.
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(makbuz.Bytes, 0, 4));

        var taslak = await vm.TaslakPdfIndirAsync(vm.Satirlar.OfType<TaslakFaturaSatir>().First());
        Assert.NotNull(taslak);
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(taslak.Bytes, 0, 4));
        // A null BelgeHatasi confirms that neither download recorded a document error.
        Assert.Null(vm.BelgeHatasi);
    }
}
