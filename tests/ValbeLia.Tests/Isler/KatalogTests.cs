/*
 * Exercises the catalog list, download and cache clearing through KatalogViewModel against the
 * shared portal server. It also checks the new and updated marks, which are driven by seen-lists
 * kept in ISettingsStore, and the home page badge that counts them. The second test seeds those
 * lists before loading, so the order of steps matters: first the badge, then the catalog page,
 * then the badge again, then opening one catalog.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Katalog işi: KatalogViewModel → KatalogService/KatalogDeposu → GET /kataloglar ve dosya adresleri.</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class KatalogTests(PortalOrtami ortam)
{
    [Fact]
    public async Task Katalog_ListelenirIndirilipAcilirOnbellekTemizlenir()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<KatalogViewModel>();

        await vm.LoadCommand.ExecuteAsync(null);

        Assert.Null(vm.HataMesaji);
        // The title counts all three catalogs: two land in Firma, one in Fabrika, and none in the
        // other group.
        Assert.Equal("Kataloglar (3)", vm.Baslik);
        Assert.Equal(["seramik-2026", "yalitim"], vm.Firma.Select(s => s.Kaynak.Id));
        Assert.Equal("vitrifiye-2026", Assert.Single(vm.Fabrika).Kaynak.Id);
        Assert.False(vm.DigerVar);

        var satir = vm.Firma[0];
        // HazirlaAsync downloads the file and returns its local path; the file's length must equal
        // BoyutByte and it must begin with the PDF signature.
        var yol = await vm.HazirlaAsync(satir);

        Assert.NotNull(yol);
        Assert.Equal(satir.Kaynak.BoyutByte, new FileInfo(yol).Length);
        Assert.Equal("%PDF"u8.ToArray(), File.ReadAllBytes(yol)[..4]);
        Assert.True(satir.Guncel);
        Assert.StartsWith("İndirildi", satir.DurumMetni);
        Assert.True(vm.OnbellekVar);

        // Clearing the cache deletes the downloaded file and sets the row back to not downloaded.
        await vm.OnbellegiTemizleCommand.ExecuteAsync(null);

        Assert.False(File.Exists(yol));
        Assert.StartsWith("İndirilmedi", satir.DurumMetni);
    }

    [Fact]
    public async Task YeniVeGuncellenenKataloglarIsaretlenir_AnaSayfaRozetiSayfaGorulunceSoner()
    {
        using var sp = await ortam.GirisliServisler();
        // Önceki ziyarette "yalitim" yoktu, "seramik-2026" 2026.1 sürümündeydi.
        var ayarlar = sp.GetRequiredService<ISettingsStore>();
        // Each stamp line is "id|version", with lines joined by a newline.
        const string oncekiDamgalar = "seramik-2026|2026.1\nvitrifiye-2026|2026.1";
        // Three keys are seeded: the seen id list, the seen stamps and the notification stamps,
        // the last two with the same value.
        ayarlar.Set("katalog_yeni_gorulen", "seramik-2026\nvitrifiye-2026");
        ayarlar.Set("katalog_gorulen_damgalar", oncekiDamgalar);
        ayarlar.Set("katalog_bildirim_gorulen", oncekiDamgalar);

        var ana = sp.GetRequiredService<HomeViewModel>();
        ana.Yukle();
        await ana.KatalogRozetiniTazeleAsync();
        var kart = ana.Kartlar.Single(k => k.Islem == IslemId.Katalog);
        // Badge is 2: yalitim is new, seramik-2026 has a new version, and vitrifiye-2026 is
        // unchanged.
        Assert.Equal("2", kart.BildirimMetni);

        var vm = sp.GetRequiredService<KatalogViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);

        var satirlar = vm.Kataloglar.ToDictionary(s => s.Kaynak.Id);
        Assert.True(satirlar["seramik-2026"].Yeni);
        Assert.Equal("Güncellendi", satirlar["seramik-2026"].VurguMetni);
        Assert.True(satirlar["yalitim"].Yeni);
        Assert.Equal("Yeni", satirlar["yalitim"].VurguMetni);
        Assert.False(satirlar["vitrifiye-2026"].Yeni);

        // Loading the catalog page clears the badge even though the rows keep their marks.
        await ana.KatalogRozetiniTazeleAsync();
        Assert.Equal(string.Empty, kart.BildirimMetni);

        // Açılan kataloğun işareti kalkar; açılmayanınki sonraki girişte de durur.
        await vm.HazirlaAsync(satirlar["yalitim"]);
        // The catalog is resolved again and reloaded; only the opened catalog loses its mark.
        var sonraki = sp.GetRequiredService<KatalogViewModel>();
        await sonraki.LoadCommand.ExecuteAsync(null);
        Assert.False(sonraki.Kataloglar.Single(s => s.Kaynak.Id == "yalitim").Yeni);
        Assert.True(sonraki.Kataloglar.Single(s => s.Kaynak.Id == "seramik-2026").Guncellendi);
    }
}
