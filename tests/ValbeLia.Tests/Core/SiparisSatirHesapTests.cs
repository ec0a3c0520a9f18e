/*
 * Checks order line arithmetic in SiparisSatirHesap: line total, chained discount taken from the
 * gross total, recovering gross price and rates from a net unit price, and the rate label.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class SiparisSatirHesapTests
{
    /// <summary>
    /// InlineData cannot hold decimal values, so rates arrive as doubles and are converted here.
    /// </summary>
    private static decimal[] D(double[] d) => d.Select(x => (decimal)x).ToArray();

    [Theory]
    [InlineData(100, 3, new double[] { 10, 5 }, 300, 43.5)]
    [InlineData(19.99, 3, new double[0], 59.97, 0)]
    [InlineData(33.333, 1, new double[] { 10 }, 33.33, 3.33)]
    [InlineData(0.335, 1, new double[0], 0.34, 0)]
    public void TutarVeIskontoTutar_BrutUzerindenZincirlemeIndirim(double brut, double miktar, double[] oranlar,
        double tutar, double iskonto)
    {
        var t = SiparisSatirHesap.Tutar((decimal)brut, (decimal)miktar);

        Assert.Equal((decimal)tutar, t);
        Assert.Equal((decimal)iskonto, SiparisSatirHesap.IskontoTutar(t, D(oranlar)));
    }

    [Theory]
    [InlineData(90, 100.0, new double[] { 10 }, 100, 1)]
    [InlineData(90, null, new double[] { 10 }, 100, 1)]
    [InlineData(85.5, null, new double[] { 10, 5 }, 100, 2)]
    [InlineData(90, 100.0, new double[0], 90, 0)]
    [InlineData(90, null, new double[] { 0, 0 }, 90, 0)]
    [InlineData(0, null, new double[] { 100 }, 0, 1)]
    public void KirilimCoz_IlkDegerBrutFiyat(double birim, double? brut, double[] oranlar, double beklenenBrut, int oranSayisi)
    {
        var (b, o) = SiparisSatirHesap.KirilimCoz((decimal)birim, (decimal?)brut, [.. D(oranlar)]);

        Assert.Equal((decimal)beklenenBrut, b);
        Assert.Equal(oranSayisi, o.Count);
        // Sepet brütten hesaplar: brüt − indirim birim (net) fiyata döner.
        var tutar = SiparisSatirHesap.Tutar(b, 1);
        Assert.Equal((decimal)birim, tutar - SiparisSatirHesap.IskontoTutar(tutar, o));
    }

    [Theory]
    [InlineData(new double[] { 10, 5 }, "%10+5", true)]
    [InlineData(new double[] { 12.5 }, "%12,5", true)]
    [InlineData(new double[] { 0, 7 }, "%7", true)]
    [InlineData(new double[0], "", false)]
    public void OranMetniVeIskontoVar_YalnizDoluOranlar(double[] oranlar, string metin, bool var)
    {
        Assert.Equal(metin, SiparisSatirHesap.OranMetni(D(oranlar)));
        Assert.Equal(var, SiparisSatirHesap.IskontoVar(D(oranlar)));
    }
}
