using System.Text;
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>
/// Makbuzlarım işi: KartlarimViewModel → PosService → GET /pos/odeme/kartlarim (türe göre, sayfalı) ve
/// bir makbuzun PDF'i (KartOdemePage.Makbuz_Click → GET /pos/gecilen-kartlar/makbuz-pdf).
/// Sayfalama için ödeme eklendiğinden sınıfın kendi sunucusu vardır.
/// </summary>
public sealed class MakbuzTests(PortalOrtami ortam) : IClassFixture<PortalOrtami>
{
    /// <summary>
    /// Adding payments changes the receipt count, so this class uses its own server from
    /// IClassFixture instead of the shared collection.
    /// </summary>
    [Fact]
    public async Task Makbuzlar_TureGoreSayfaliListelenir_PdfAlinir()
    {
        using var sp = await ortam.GirisliServisler();
        var pos = sp.GetRequiredService<IPosService>();
        // Tohumdaki 3 kart makbuzuna 48 ödeme eklenir: ilk sayfa (50) dolar, ikinci sayfada 1 kalır.
        using var banka = new HttpClient();
        // 3 seed receipts + 48 new ones = 51, which fills a 50-row page and leaves 1 for the
        // second page.
        for (var i = 0; i < 48; i++)
        {
            var oturum = await pos.Odeme3dBaslatAsync(new KartOdemeIstegi(3, "120.01.0057", 100m + i, 1, "Ahmet Yılmaz",
                "9792070000000006", "1230", "123"));
            (await banka.PostAsync($"{ortam.Adres}/pos/3d-sim/{oturum!.OrderId}/sonuc?onay=1", null)).EnsureSuccessStatusCode();
        }

        // KartOdemePage açılışı: varsayılan Kart sekmesi yüklenir.
        var vm = sp.GetRequiredService<KartlarimViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Equal((50, true, null), (vm.Kayitlar.Count, vm.DahaVar, vm.HataMesaji));

        // Liste sonuna gelince ikinci sayfa.
        await vm.DahaYukleCommand.ExecuteAsync(null);
        Assert.Equal((51, false), (vm.Kayitlar.Count, vm.DahaVar));

        // Çek sekmesi: iki çekli tek makbuz; Kart'a dönüşte liste korunur.
        await vm.TurSecAsync(MakbuzTuru.Cek);
        Assert.True(vm.CekSecili);
        var cek = Assert.Single(vm.Kayitlar);
        Assert.Equal(("TM-331 · 2 çek", 38500m), (cek.AltBilgi, cek.Kaynak.Tutar));
        // Switching back to Kart keeps all 51 loaded rows instead of reloading from page one.
        await vm.TurSecAsync(MakbuzTuru.Kart);
        Assert.Equal(51, vm.Kayitlar.Count);

        // Satırın makbuz düğmesi.
        var satir = vm.Kayitlar[0];
        Assert.True(satir.MakbuzVarMi);
        var pdf = await pos.MakbuzPdfAsync(satir.Kaynak.CariKod, satir.Kaynak.Sira, satir.Kaynak.Seri);
        Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf!, 0, 4));
    }
}
