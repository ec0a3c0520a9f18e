/*
 * Checks the update service when the app is not installed. With no update URL, the service from
 * the container reports itself not installed and finds no update. With a URL pointing at the test
 * server, a directly built VelopackGuncellemeServisi still reports not installed and returns no
 * version.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Tests.Isler;

/// <summary>Güncelleme denetimi (HomePage'in arka plan denetimi): VelopackGuncellemeServisi.</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class GuncellemeTests(PortalOrtami ortam)
{
    [Fact]
    public async Task UpdatesUrlYok_GuncellemeYokDenir()
    {
        using var sp = ortam.Servisler();
        var servis = sp.GetRequiredService<IGuncellemeServisi>();

        Assert.False(servis.Kurulu);
        Assert.Null(await servis.KontrolEtAsync());
    }

    [Fact]
    public async Task UpdatesUrlVar_KuruluDegilken_SurumYokDenir()
    {
        // Program.Main'deki ilk çağrı: UpdateManager, Velopack'in yer bulucusunu buradan alır.
        Velopack.VelopackApp.Build().Run();
        // An in-memory configuration supplies only Updates:Url, pointing at the test server's
        // update path.
        var cfg = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Updates:Url"] = ortam.Adres + "/guncelleme/",
        }).Build();
        var servis = new VelopackGuncellemeServisi(cfg, NullLogger<VelopackGuncellemeServisi>.Instance);

        Assert.False(servis.Kurulu);
        // Since the app is not installed, no update is offered even though an update URL is set.
        Assert.Null(await servis.KontrolEtAsync());
    }
}
