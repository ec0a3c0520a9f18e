/*
 * Checks discount, VAT and profit figures from IskontoHesap.Hesapla in markup and margin modes.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class IskontoHesapTests
{
    [Theory]
    [InlineData(false, 90, 108, 112.5, 135, 22.5, 27)]
    [InlineData(true, 90, 108, 120, 144, 30, 36)]
    public void Hesapla_KlasikVeMarjKar(bool marj, double iskontolu, double kdvDahil, double karli,
        double karliKdv, double kar, double karKdv)
    {
        var s = IskontoHesap.Hesapla(100, 10, 20, 25, marj);

        Assert.Equal(iskontolu, s.IskontoluTutar, 6);
        Assert.Equal(kdvDahil, s.VergiDahilTutar, 6);
        Assert.Equal(karli, s.KarliTutar, 6);
        Assert.Equal(karliKdv, s.KarliVergiDahilTutar, 6);
        Assert.Equal(kar, s.KarTutari, 6);
        Assert.Equal(karKdv, s.KarTutariVergiDahil, 6);
    }

    [Theory]
    [InlineData(100)]
    [InlineData(250)]
    public void Hesapla_MarjYuzVeUstundeSifiraBolmez(double kar)
    {
        // Dividing by one minus the margin, as in the 120 case, would meet a zero or negative
        // divisor here; the test requires only a finite price above the discounted one.
        var s = IskontoHesap.Hesapla(100, 10, 20, kar, true);

        Assert.True(double.IsFinite(s.KarliTutar));
        Assert.True(s.KarliTutar > s.IskontoluTutar);
    }
}
