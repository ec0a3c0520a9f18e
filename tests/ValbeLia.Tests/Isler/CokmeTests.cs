/*
 * Checks crash reporting across two simulated app launches. A first service provider starts the
 * session trace and logs a fatal entry; skipping TemizKapat leaves the session marked as not
 * closed cleanly. A second provider's CokmeRaporlayici then posts to the test server's in-memory
 * Depo. The class shares the portal collection, so the report list is cleared before each send and
 * reports are matched by the current process id. Log rotation after 1 MB is covered separately.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.Services;
using ValbeLia.PortalApi;

namespace ValbeLia.Tests.Isler;

/// <summary>Çökme günlüğü ve raporu: CokmeGunlugu, OturumIzi, CokmeRaporlayici → POST /istemci/cokme.
/// Test süreci "ValbeLia.Desktop" adını taşımadığından kendi oturum izi ölü bir sürecinki sayılır.</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class CokmeTests(PortalOrtami ortam)
{
    /// <summary>
    /// Depo is taken from the test server's own container, so reports posted over HTTP can be read
    /// directly.
    /// </summary>
    private Depo Sunucu => ortam.Sunucu.Services.GetRequiredService<Depo>();

    [Fact]
    public async Task KirliKapanis_SonrakiAcilistaGunlukKuyruguylaBirKezRaporlanir()
    {
        // Önceki açılış: iz yazılır, kullanıcı girer, uygulama çöker (TemizKapat yok).
        using (var onceki = ortam.Servisler())
        {
            onceki.GetRequiredService<OturumIzi>().Baslat();
            await onceki.GetRequiredService<IAuthService>().LoginAsync("ayilmaz", "Demo.1234");
            CokmeGunlugu.Yaz("Test.Cokme", new InvalidOperationException("kirli-kapanis-izi"));
        }

        Sunucu.CokmeRaporlari.Clear();
        using var sp = ortam.Servisler();
        var raporlayici = sp.GetRequiredService<CokmeRaporlayici>();
        await raporlayici.GonderAsync();
        // The second call must send nothing; Assert.Single below fails if the same unclean session
        // was reported twice.
        await raporlayici.GonderAsync();

        var rapor = Assert.Single(Sunucu.CokmeRaporlari, r => r.Pid == Environment.ProcessId);
        Assert.Equal("ayilmaz", rapor.Kullanici);
        Assert.Equal(CokmeGunlugu.Surum, rapor.Surum);
        Assert.Contains("kirli-kapanis-izi", rapor.GunlukKuyrugu);
        // The log tail attached to a report is limited to 8000 characters.
        Assert.True(rapor.GunlukKuyrugu.Length <= 8000);
    }

    [Fact]
    public async Task TemizKapanis_RaporGonderilmez()
    {
        using (var onceki = ortam.Servisler())
        {
            var iz = onceki.GetRequiredService<OturumIzi>();
            iz.Baslat();
            iz.TemizKapat();
        }

        Sunucu.CokmeRaporlari.Clear();
        using var sp = ortam.Servisler();
        await sp.GetRequiredService<CokmeRaporlayici>().GonderAsync();

        Assert.DoesNotContain(Sunucu.CokmeRaporlari, r => r.Pid == Environment.ProcessId);
    }

    [Fact]
    public void Gunluk_1MBGecince_DondurulurVeYeniKayitBosDosyayaYazilir()
    {
        // 1,100,000 characters exceeds the 1,048,576-byte (1 MiB) limit. The next write therefore
        // rotates the file to ".1" and starts a fresh file.
        CokmeGunlugu.Yaz("Test.Buyuk", mesaj: new string('x', 1_100_000), oldurucu: false);
        CokmeGunlugu.Bilgi("dondurme-sonrasi");

        Assert.True(new FileInfo(CokmeGunlugu.DosyaYolu + ".1").Length > 1_048_576);
        var guncel = File.ReadAllText(CokmeGunlugu.DosyaYolu);
        Assert.Contains("dondurme-sonrasi", guncel);
        Assert.DoesNotContain("Test.Buyuk", guncel);
    }
}
