/*
 * Checks Valormatik.Hesapla, which averages due days weighted by amount, counted from a fixed
 * today.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class ValormatikTests
{
    private static readonly DateOnly Bugun = new(2024, 1, 1);

    [Fact]
    public void Hesapla_TutarAgirlikliOrtalamaGun()
    {
        // Days 10 and 20 weighted 100 and 300: (1000 + 6000) / 400 = 17.5, rounded to 18, so the
        // average date is 18 days after today.
        var s = Valormatik.Hesapla([new(new DateOnly(2024, 1, 11), 100), new(new DateOnly(2024, 1, 21), 300)], Bugun);

        Assert.NotNull(s);
        Assert.Equal(18, s.OrtalamaVadeGun);
        Assert.Equal(new DateOnly(2024, 1, 19), s.OrtalamaVadeTarihi);
        Assert.Equal(400, s.ToplamTutar);
    }

    [Theory]
    [InlineData(2, 3, 3)]     // 2,5 → 3
    [InlineData(-7, -6, -6)]  // -6,5 → -6
    public void Hesapla_YarimGunlerYukariYuvarlanir(int gun1, int gun2, long beklenen)
    {
        var s = Valormatik.Hesapla([new(Bugun.AddDays(gun1), 50), new(Bugun.AddDays(gun2), 50)], Bugun);

        Assert.Equal(beklenen, s!.OrtalamaVadeGun);
        Assert.Equal(Bugun.AddDays((int)beklenen), s.OrtalamaVadeTarihi);
    }

    [Theory]
    [InlineData(new double[0])]
    [InlineData(new double[] { 100, 0 })]
    [InlineData(new double[] { -5 })]
    public void Hesapla_BosYaDaSifirVeAltiTutardaNull(double[] tutarlar)
        => Assert.Null(Valormatik.Hesapla(tutarlar.Select(t => new ValorGirdi(Bugun, t)).ToList(), Bugun));
}
