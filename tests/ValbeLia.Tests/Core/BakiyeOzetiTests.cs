/*
 * Checks that BakiyeOzeti rebuilds a six-month daily balance series backward from the current
 * balance, and when its sign counts as crossing zero.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

public class BakiyeOzetiTests
{
    private static CariHareket H(DateTime tarih, decimal borc, decimal alacak, decimal bakiye) =>
        new(tarih, 0, "A", 1, null, null, borc, alacak, bakiye, null, null, null, null);

    [Fact]
    public void Hesapla_GuncelBakiyedenGeriyeGunlukDegisimlerVeTlTaslaklarDusulur()
    {
        var bugun = new DateOnly(2024, 1, 10);
        // API sırası: en yeni en başta.
        IReadOnlyList<CariHareket> hareketler =
        [
            H(new DateTime(2024, 1, 8), 0, 50, 1150),
            H(new DateTime(2024, 1, 5), 200, 0, 1200),
            H(new DateTime(2023, 6, 1), 1000, 0, 1000),
        ];
        var taslaklar = new[]
        {
            new TaslakFatura("C1", null, "T1", new DateTime(2024, 1, 9), null, 30m, null),
            new TaslakFatura("C1", null, "T2", new DateTime(2024, 1, 9), null, 99m, "USD"),
        };

        var ozet = BakiyeOzeti.Hesapla(1120m, [hareketler], taslaklar, bugun);

        decimal Gun(int ay, int gun) =>
            ozet.Seri[new DateOnly(2024, ay, gun).DayNumber - bugun.AddMonths(-6).DayNumber];
        // With today at 2024-01-10, the series covers 2023-07-10 through 2024-01-10 inclusive: 184
        // days plus today gives 185. Going back, the 1120 of the 9th becomes 1150 on the 8th from
        // the 30 TL draft only, since the USD draft is ignored. The 50 credit of the 8th then
        // gives 1200, and the 200 debit of the 5th gives 1000.
        Assert.Equal(185, ozet.Seri.Count);
        Assert.Equal(1120m, ozet.Seri[^1]);
        Assert.Equal(1120m, Gun(1, 9));
        Assert.Equal(1150m, Gun(1, 8));
        Assert.Equal(1200m, Gun(1, 7));
        Assert.Equal(1200m, Gun(1, 5));
        Assert.Equal(1000m, Gun(1, 4));
        Assert.Equal(1000m, ozet.Seri[0]);
        Assert.Equal(BakiyeDurumu.Borclu, ozet.Durum);
    }

    [Fact]
    public void Hesapla_IlkHareketDevirliBakiyeTasirsaOncesiDevirdeKalir()
    {
        var bugun = new DateOnly(2024, 1, 10);
        var ozet = BakiyeOzeti.Hesapla(1100m, [[H(new DateTime(2024, 1, 2), 100, 0, 1100)]], null, bugun);

        // Devir 1.000: ilk hareketin günlük değişimi yalnız kendi borcudur, bütün bakiye değil.
        Assert.Equal(1000m, ozet.Seri[0]);
        Assert.Equal(1100m, ozet.Seri[^1]);
    }

    [Theory]
    [InlineData(new double[] { -1, 1 }, true)]
    [InlineData(new double[] { 1, 2 }, false)]
    [InlineData(new double[] { 0, 5 }, false)]
    [InlineData(new double[] { -1 }, false)]
    public void SifiriKesiyor_SeriHemEksiHemArtiDegerAlirsa(double[] seri, bool beklenen)
        => Assert.Equal(beklenen, new BakiyeOzeti(0m, seri.Select(d => (decimal)d).ToList()).SifiriKesiyor);
}
