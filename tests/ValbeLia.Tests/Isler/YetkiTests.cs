using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;

namespace ValbeLia.Tests.Isler;

/// <summary>Yetki kapısının kararı: girişte gelen EngellenenIslemler, sayfaların IslemId.Key() anahtarıyla sorulur
/// (YetkiKapisi.Kapali). YetkiYokPage'e gidiş WinUI'dir; Linux'ta koşmaz.</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class YetkiTests(PortalOrtami ortam)
{
    [Fact]
    public async Task EngellenenIslemler_SayfaKapisindaKapaliSayilir()
    {
        using var sp = await ortam.GirisliServisler("ekaya", "Demo.5678");
        var user = sp.GetRequiredService<IAuthService>().CurrentUser!;

        // GetValues returns enum declaration order. Exactly these four are blocked for the seed
        // user ekaya.
        Assert.Equal([IslemId.Gr, IslemId.StokHareket, IslemId.KartTahsilat, IslemId.Katalog],
            Enum.GetValues<IslemId>().Where(i => user.Engelli(i.Key())));
    }
}
