/*
 * Checks the file-backed stores against a temporary XDG_DATA_HOME, so the real user data folder is
 * never touched, plus two in-memory holders. Each test instance saves the previous variable,
 * points it at a fresh temporary folder, and in Dispose restores it and deletes the folder.
 * Persistence tests write with one store instance and read with a new one, proving the data
 * reached disk under the ValbeLia subfolder.
 */
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Data;

namespace ValbeLia.Tests.Core;

/// <summary>Windows dışında yerel uygulama verisi XDG_DATA_HOME'dan çözülür; gerçek %LOCALAPPDATA%'ya dokunmamak için Windows'ta atlanır.</summary>
public sealed class UnixFactAttribute : FactAttribute
{
    public UnixFactAttribute()
    {
        // Setting Skip marks every test with this attribute as skipped on Windows.
        if (OperatingSystem.IsWindows()) Skip = "XDG_DATA_HOME yalnız Unix'te geçerli.";
    }
}

/// <summary>Taşınabilir Data depoları. Her test kendi geçici XDG_DATA_HOME klasöründe çalışır; sınıf içi testler sıralıdır.</summary>
public sealed class YerelDepoTests : IDisposable
{
    /// <summary>
    /// Read before the constructor body sets the variable, so Dispose can put back the prior value,
    /// including null.
    /// </summary>
    private readonly string? _oncekiXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
    /// <summary>
    /// A new folder per instance; xUnit creates a class instance per test, so tests do not share
    /// files.
    /// </summary>
    private readonly string _kok = Directory.CreateTempSubdirectory("valbelia-test-").FullName;

    public YerelDepoTests() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", _kok);

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oncekiXdg);
        // Cleanup failures are swallowed so they cannot fail the test.
        try { Directory.Delete(_kok, true); } catch { }
    }

    /// <summary>
    /// The stores are expected to write under a ValbeLia folder inside XDG_DATA_HOME.
    /// </summary>
    private string Dosya(string ad) => Path.Combine(_kok, "ValbeLia", ad);

    [UnixFact]
    public void JsonSettingsStore_DegerlerKaliciNullAnahtariSiler()
    {
        ISettingsStore ayarlar = new JsonSettingsStore();
        ayarlar.Set("a", "1");
        ayarlar.Set("b", "2");
        // Setting null removes the key, so the reloaded store returns null for it.
        ayarlar.Set("b", null);

        var yeniden = new JsonSettingsStore();

        Assert.True(File.Exists(Dosya("settings.json")));
        Assert.Equal("1", yeniden.Get("a"));
        Assert.Null(yeniden.Get("b"));
    }

    [UnixFact]
    public void KendiBilgilerimStore_KayitlarYenidenOkunurTemizleDosyayiSiler()
    {
        var depo = new KendiBilgilerimStore();
        depo.IbanlariYaz([new KendiIban("Banka", "TR33 0006 1005 1978 6457 8413 26")]);
        depo.KonumlariYaz([new KendiKonum("Depo", "Cad. 1\nİstanbul")]);

        var yeniden = new KendiBilgilerimStore();
        Assert.Equal([new KendiIban("Banka", "TR33 0006 1005 1978 6457 8413 26")], yeniden.IbanlariOku());
        Assert.Equal([new KendiKonum("Depo", "Cad. 1\nİstanbul")], yeniden.KonumlariOku());

        // Temizle deletes the file, and later reads, from this instance and a fresh one, give
        // empty lists.
        yeniden.Temizle();
        Assert.False(File.Exists(Dosya("kendi-bilgilerim.json")));
        Assert.Empty(yeniden.IbanlariOku());
        Assert.Empty(new KendiBilgilerimStore().KonumlariOku());
    }

    [UnixFact]
    public void UrunKatalogDeposu_YazOkuBosSurumNullBosKatalogDosyayaDokunmaz()
    {
        var depo = new UrunKatalogDeposu();
        // A blank version is saved as null, and the later write of an empty catalog must leave the
        // first one on disk.
        depo.Yaz(new UrunKatalogu(" ", [new Urun("K1", "Vida", "AD", "KUTU", 100, null, 0)]));
        depo.Yaz(new UrunKatalogu("v2", []));

        var okunan = new UrunKatalogDeposu().Oku();

        Assert.NotNull(okunan);
        Assert.Null(okunan.Surum);
        Assert.Equal([new Urun("K1", "Vida", "AD", "KUTU", 100, null, 0)], okunan.Urunler);
    }

    [UnixTheory]
    [InlineData("{\"Sema\":1,\"Surum\":\"v1\",\"Urunler\":[{\"Kod\":\"K1\",\"Isim\":\"Vida\"}]}", false)]
    [InlineData("{bozuk", true)]
    public void UrunKatalogDeposu_SemaUyumsuzsaSilerBozuksaNull(string icerik, bool dosyaKalir)
    {
        // The store is built before the file is written; the test relies on the ValbeLia folder
        // existing by then.
        var depo = new UrunKatalogDeposu();
        File.WriteAllText(Dosya("urun-katalog.json"), icerik);

        // Schema 1 is treated as incompatible, so the file is deleted; unparsable JSON also gives
        // null, but the file stays.
        Assert.Null(depo.Oku());
        Assert.Equal(dosyaKalir, File.Exists(Dosya("urun-katalog.json")));
    }

    [Fact]
    public void OturumDustuBus_IlkSebepKazanirTuketilinceSifirlanir()
    {
        var bus = new OturumDustuBus();
        var gelen = new List<string>();
        bus.Dustu += (_, s) => gelen.Add(s);

        // A blank reason is ignored, and the first real reason raises Dustu once. Later triggers
        // are dropped until Tuket takes the pending reason.
        bus.Tetikle("  ");
        bus.Tetikle("oturum süresi doldu");
        bus.Tetikle("ikinci");

        Assert.Equal(["oturum süresi doldu"], gelen);
        Assert.Equal("oturum süresi doldu", bus.Tuket());
        Assert.False(bus.Bekliyor);
        bus.Tetikle("üçüncü");
        Assert.Equal("üçüncü", bus.Tuket());
    }

    [Theory]
    [InlineData(7, 100, true)]
    [InlineData(8, 100, false)]
    [InlineData(7, 99.99, false)]
    public void KartOdemeGecici_AlHerDurumdaTuketirYalnizEslesenDoner(int posId, double tutar, bool doner)
    {
        var gecici = new KartOdemeGecici();
        var istek = new KartOdemeIstegi(7, "C1", 100m, 1, "Ad Soyad", "4111111111111111", "1230", "123");
        gecici.Koy(istek);

        // Al returns the stored request only for a matching POS id and amount but clears it either
        // way, so the second Al is null.
        Assert.Equal(doner ? istek : null, gecici.Al(posId, (decimal)tutar));
        Assert.Null(gecici.Al(7, 100m));
    }
}

/// <summary>
/// Theory counterpart of UnixFactAttribute, skipping on Windows for the same reason.
/// </summary>
public sealed class UnixTheoryAttribute : TheoryAttribute
{
    public UnixTheoryAttribute()
    {
        if (OperatingSystem.IsWindows()) Skip = "XDG_DATA_HOME yalnız Unix'te geçerli.";
    }
}
