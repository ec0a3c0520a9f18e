/*
 * Exercises the home page view model against the shared portal test environment. It covers
 * greeting, date, visible operation cards, balance card and feedback badge, then the theme cycle
 * and the what's-new window across restarts. Services come from ortam, logged in or not, and each
 * new provider acts as a fresh app launch reading the same stored settings. The first test calls
 * loaders in the page's order, so the home model refreshes after each dependency has loaded.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Util;
using ValbeLia.Desktop;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Ana sayfa işi: HomeViewModel, HomePage_Loaded'ın sırasıyla (cari + özet, rozet, katalog rozeti).</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class AnaSayfaTests(PortalOrtami ortam)
{
    [Fact]
    public async Task AnaSayfa_KarsilamaBakiyeRozetVeEngellenmeyenKartlar()
    {
        // Logs in as a demo user; the expected name, account code and cards below belong to that
        // account.
        using var sp = await ortam.GirisliServisler("ekaya", "Demo.5678");
        var vm = sp.GetRequiredService<HomeViewModel>();
        var cariVm = sp.GetRequiredService<CariHesaplarViewModel>();
        var rozet = sp.GetRequiredService<GeriBildirimRozetViewModel>();

        // Yukle runs before and after the account load, as the page does, so the second call sees
        // loaded accounts; BakiyeyiTazele and DestegiTazele run only after their sources have
        // loaded.
        vm.Yukle();
        await cariVm.LoadCommand.ExecuteAsync(null);
        vm.Yukle();
        await cariVm.OzetiYukleAsync();
        vm.BakiyeyiTazele();
        await rozet.YenileAsync();
        vm.DestegiTazele();

        // The upper-cased name keeps the dotted İ, so uppercasing is Turkish-aware.
        Assert.Equal("ELİF KAYA", vm.AdSoyadBuyuk);
        // The greeting depends on the time of day, so any of the four is accepted.
        Assert.Contains(vm.Selamlama, new[] { "Günaydın,", "İyi günler,", "İyi akşamlar,", "İyi geceler," });
        Assert.Equal(TrZaman.Bugun.ToString("d MMMM yyyy, dddd", Bicimler.Tr), vm.TarihMetni);

        // Engellenenler (gr, kart_tahsilat, stok_hareket, katalog) kart olarak gelmez.
        Assert.Equal(
            [IslemId.Cari, IslemId.Siparis, IslemId.BekleyenSiparis, IslemId.BekleyenIrsaliye, IslemId.Valormatik, IslemId.Iskonto],
            vm.Kartlar.Select(k => k.Islem));
        // The first card, for the account operation, shows the account code as its description.
        Assert.Equal("120.01.0108", vm.Kartlar[0].Aciklama);

        // Bakiye kartı: Cari Hesaplarım toplamıyla aynı tutar, bugüne kadar 6 aylık günlük seri.
        Assert.True(vm.BakiyeKartiVar);
        Assert.True(vm.SparklineVar);
        Assert.Equal(cariVm.ToplamTutar, vm.BakiyeTutar);
        Assert.Equal(cariVm.ToplamEtiket, vm.BakiyeEtiket);
        var bugun = DateOnly.FromDateTime(DateTime.Today);
        // Daily points from six months ago through today with both ends included, hence the + 1.
        Assert.Equal(bugun.DayNumber - bugun.AddMonths(-6).DayNumber + 1, vm.BakiyeSerisi.Count);
        Assert.Equal(cariVm.Ozet!.Bakiye, vm.BakiyeSerisi[^1]);
        // First and last points differ, so the series is not flat.
        Assert.NotEqual(vm.BakiyeSerisi[0], vm.BakiyeSerisi[^1]);

        // Geri bildirim rozeti: okunmamış destek yanıtı olan bir talep.
        Assert.Equal("Profil (1)", vm.ProfilSekmeMetni);
        // Exactly one support card, carrying the unread count.
        var destek = Assert.Single(vm.DestekKartlari);
        Assert.Equal("1", destek.BildirimMetni);
        Assert.Equal("1 talebinize yeni yanıt var", destek.Aciklama);
    }

    [Fact]
    public void KartListesi_KendiUzerindekiSorguylaDegistirilinceOgeleriKalir()
    {
        var liste = new BulkObservableCollection<int>([1, 2, 3]);
        // Where is lazy and reads the same collection ReplaceAll rewrites; the test checks that
        // the kept items survive instead of leaving an empty list.
        liste.ReplaceAll(liste.Where(x => x != 2));
        Assert.Equal([1, 3], liste);
    }

    [Fact]
    public void TemaDongusu_AcikKoyuGri_AyarlardaSaklanir()
    {
        // Starts from the light theme so the cycle below does not depend on what earlier tests
        // saved.
        using (var sp = ortam.Servisler())
            sp.GetRequiredService<IThemeService>().SetTheme(UygulamaTemasi.Acik);

        foreach (var beklenen in new[] { UygulamaTemasi.Koyu, UygulamaTemasi.Gri, UygulamaTemasi.Acik })
        {
            // Her adım yeni açılış: tema ayarlardan okunur, düğme bir sonrakine geçirir.
            using var sp = ortam.Servisler();
            var tema = sp.GetRequiredService<IThemeService>();
            // Sonraki picks the next theme in the Acik, Koyu, Gri cycle, and SetTheme must persist
            // it for the next provider to read.
            tema.SetTheme(tema.CurrentTheme.Sonraki(ElementTheme.Light));
            using var sonraki = ortam.Servisler();
            Assert.Equal(beklenen, sonraki.GetRequiredService<IThemeService>().CurrentTheme);
        }
    }

    [Fact]
    public void YenilikPenceresi_IlkKurulumdaDegil_YeniSurumdeBirKezAcilir()
    {
        using var sp = ortam.Servisler();
        var ayarlar = sp.GetRequiredService<ISettingsStore>();

        // İlk kurulum: pencere açılmaz, sürüm işaretlenir ve sonra da açılmaz.
        ayarlar.Set("last_seen_version", null);
        var ilk = sp.GetRequiredService<HomeViewModel>();
        Assert.False(ilk.YenilikPenceresiAcilmali);
        // Yukle records the current version, so a newly resolved model still does not open the
        // window.
        ilk.Yukle();
        Assert.False(sp.GetRequiredService<HomeViewModel>().YenilikPenceresiAcilmali);

        // Önceki sürümün yenilikleri görülmüş: bu sürümde bir kez açılır, görülünce bağlantı kalır.
        sp.GetRequiredService<YenilikDeposu>().GorulduOlarakIsaretle(Yenilikler.SurumKodu - 1);
        var guncel = sp.GetRequiredService<HomeViewModel>();
        Assert.True(guncel.YenilikPenceresiAcilmali);
        // Pencere çalışan sürümü (en yeni notun sürümü) güncel, önceki seriyi eski sayar.
        Assert.Equal("v" + guncel.SurumSade, Yenilikler.Surumler[0].Etiket);
        Assert.True(Yenilikler.EskiMi(Yenilikler.Surumler[^1].Etiket, guncel.SurumSade));
        guncel.YenilikleriGorulduIsaretle();
        // After marking the notes seen, the link to them stays available.
        Assert.True(guncel.YenilikLinkiVar);

        // A new provider reads the stored version: no window opens, but the link appears after
        // Yukle.
        using var yeniAcilis = ortam.Servisler();
        var sonraki = yeniAcilis.GetRequiredService<HomeViewModel>();
        Assert.False(sonraki.YenilikPenceresiAcilmali);
        sonraki.Yukle();
        Assert.True(sonraki.YenilikLinkiVar);
    }
}
