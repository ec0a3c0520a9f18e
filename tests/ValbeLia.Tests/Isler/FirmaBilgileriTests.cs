/*
 * Covers the company information screens and stores. The user's invoice details are loaded and
 * updated through FaturaBilgilerimViewModel; the tests then render the details card and persist
 * the user's own IBANs and locations through IKendiBilgilerimStore. The firm's IBAN copy text is
 * also checked. Because clipboard and browser calls are Windows-only, the tests assert the text
 * and records those pages would use. Persistence is proven by reading back through a freshly built
 * service provider or view model.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Firma bilgisi işleri: Fatura Bilgilerim (FaturaBilgilerimViewModel → IFirmaService → GET/PUT
/// /musteri/firma-bilgilerim, künye kartı), kendi IBAN ve konumlarım (IKendiBilgilerimStore), firmanın bilgileri.
/// Sayfaların pano/tarayıcı çağrıları Windows'a özgü; burada sayfaların kopyaladığı metin ve kayıtlar sınanır.</summary>
public sealed class FirmaBilgileriTests(PortalOrtami ortam) : IClassFixture<PortalOrtami>
{
    [Fact]
    public async Task FaturaBilgilerim_GosterilirAdresIlceTelefonGuncellenirKunyeKartiUretilir()
    {
        using var sp = await ortam.GirisliServisler();
        await sp.GetRequiredService<CariHesaplarViewModel>().LoadCommand.ExecuteAsync(null); // ana sayfa yükler
        var vm = sp.GetRequiredService<FaturaBilgilerimViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);

        Assert.Equal("Yılmaz Yapı Malzemeleri Ltd. Şti.", vm.Unvan);
        // The cari codes are joined with Environment.NewLine, one code per line.
        Assert.Equal("120.01.0042" + Environment.NewLine + "120.01.0057", vm.CariKodlari);
        Assert.Equal("Bornova / İzmir", vm.IlceIl);
        Assert.Equal("0 232 374 12 34", vm.Telefon);
        Assert.True(vm.GuncelleDugmesiVar);

        // DuzenlemeyiAc opens edit mode. KaydetCommand saves the address and district and then
        // leaves edit mode, as the assertions below require.
        vm.DuzenlemeyiAc();
        vm.AdresGirdi = "Ege Mah. 5. Sok. No:3";
        vm.IlceGirdi = "Buca";
        await vm.KaydetCommand.ExecuteAsync(null);

        Assert.Null(vm.KaydetHatasi);
        Assert.False(vm.DuzenleModu);
        // A new view model reloads from the server, which proves the update was stored. Address
        // and district come back in upper case, the province stays as it was, and the phone is
        // untouched.
        var yeni = sp.GetRequiredService<FaturaBilgilerimViewModel>();
        await yeni.LoadCommand.ExecuteAsync(null);
        Assert.Equal(("EGE MAH. 5. SOK. NO:3", "BUCA / İzmir", "0 232 374 12 34"), (yeni.Adres, yeni.IlceIl, yeni.Telefon));
        Assert.Contains("EGE MAH. 5. SOK. NO:3", yeni.PaylasilacakMetin);

        var png = KunyeKarti.Uret(yeni.Unvan, yeni.Bilgi);
        // The first four bytes must be the PNG signature: 0x89 followed by "PNG".
        Assert.Equal([0x89, (byte)'P', (byte)'N', (byte)'G'], png.Take(4));
    }

    [Fact]
    public async Task FaturaBilgilerim_DuzenlenemeyenFirmadaGuncelleDugmesiYok()
    {
        using var sp = await ortam.GirisliServisler("ekaya", "Demo.5678");
        var vm = sp.GetRequiredService<FaturaBilgilerimViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);

        Assert.Equal("Kaya Tesisat San. ve Tic. A.Ş.", vm.Unvan);
        Assert.False(vm.GuncelleDugmesiVar);
    }

    [Fact]
    public void KendiIbanVeKonumlarim_EklenirSilinirYenidenAcilincaOkunur()
    {
        // Sayfanın Ekle düğmesi IBAN'ı Iban.Bicimle ile biçimleyip yazar, Sil listeden çıkarıp yeniden yazar.
        var girilen = "tr33 0006 1005 1978 6457 8413 26";
        // Validation runs on the extracted digits, so the spaces and lower case in the input do
        // not matter.
        Assert.True(Iban.GecerliMi(Iban.HaneleriAyikla(girilen)));
        using (var sp = ortam.Servisler())
        {
            var depo = sp.GetRequiredService<IKendiBilgilerimStore>();
            // Bicimle puts the IBAN into upper case and groups it in blocks of four. For example,
            // "tr33 0006..." becomes "TR33 0006 1005 1978 6457 8413 26".
            var ibanlar = new List<KendiIban> { new("AKBANK", Iban.Bicimle(girilen)), new("TEB", Iban.Bicimle("TR320010009999901234567890")) };
            depo.IbanlariYaz(ibanlar);
            // Removal relies on value equality, so the formatted TEB entry must match the stored
            // one character for character.
            ibanlar.Remove(new KendiIban("TEB", "TR32 0010 0099 9990 1234 5678 90"));
            depo.IbanlariYaz(ibanlar);
            depo.KonumlariYaz([new KendiKonum("Depo", "Atatürk OSB\n10001 Sok. No:6")]);
        }

        // A new service provider reads from the persistent store, so the data survived disposal of
        // the first one.
        using var yeniden = ortam.Servisler();
        var okunan = yeniden.GetRequiredService<IKendiBilgilerimStore>();
        Assert.Equal([new KendiIban("AKBANK", "TR33 0006 1005 1978 6457 8413 26")], okunan.IbanlariOku());
        var konum = Assert.Single(okunan.KonumlariOku());
        // AdresTekSatir replaces the line break with ", ".
        Assert.Equal("Atatürk OSB, 10001 Sok. No:6", konum.AdresTekSatir);
        // The map URL percent-encodes the raw address: ü as %C3%BC, the line break as %0A, spaces
        // as %20 and the colon as %3A.
        Assert.Equal("https://www.google.com/maps/search/?api=1&query=Atat%C3%BCrk%20OSB%0A10001%20Sok.%20No%3A6",
            Paylasim.HaritaAramaUrl(konum.Adres));
    }

    [Fact]
    public void FirmaIbani_KopyasiSayfadakiFirmaAdiyla()
    {
        var satir = new BankaIban("AKBANK", "TR00 0000 0000 0000 0000 0000 01");

        // The copied text is the firm title, bank name and IBAN joined with "\n".
        Assert.Equal(FirmaBilgileri.Unvan + "\nAKBANK\nTR00 0000 0000 0000 0000 0000 01", satir.KopyalanacakMetin);
    }
}
