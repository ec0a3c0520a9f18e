using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;

namespace ValbeLia.Tests.Isler;

/// <summary>Yetki kapısının kararı: girişte gelen EngellenenIslemler, sayfaların IslemId.Key() anahtarıyla sorulur
/// (YetkiKapisi.Kapali). YetkiYokPage'e gidiş WinUI'dir; Linux'ta koşmaz.</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class YetkiTests(PortalOrtami ortam)
{
    [Theory]
    [InlineData("ayilmaz", "Demo.1234", new IslemId[0])]
    [InlineData("ekaya", "Demo.5678", new[] { IslemId.Gr, IslemId.StokHareket, IslemId.KartTahsilat, IslemId.Katalog })]
    public async Task EngellenenIslemler_SayfaKapisindaKapaliSayilir(string kullanici, string sifre, IslemId[] kapali)
    {
        using var sp = await ortam.GirisliServisler(kullanici, sifre);
        var user = sp.GetRequiredService<IAuthService>().CurrentUser!;

        Assert.Equal(kapali, Enum.GetValues<IslemId>().Where(i => user.Engelli(i.Key())));
    }
}
