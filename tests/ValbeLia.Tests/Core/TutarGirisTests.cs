/*
 * Checks the TutarGiris amount mask, parsing masked text back to a number, and normalizing free
 * input to text the Turkish culture can parse.
 */
using System.Globalization;
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class TutarGirisTests
{
    [Theory]
    [InlineData("1234,56", false, "1.234,56")]
    [InlineData("1234567", false, "1.234.567")]
    [InlineData("1.2.3,4,5", false, "123,45")]
    [InlineData("0012,3", false, "12,3")]
    [InlineData(",5", false, "0,5")]
    [InlineData("12,345", false, "12,34")]
    [InlineData("12,", false, "12,")]
    [InlineData("12,", true, "12")]
    [InlineData("000", false, "0")]
    [InlineData("abc", false, "")]
    [InlineData(null, false, "")]
    public void Yaz_BinlikNoktaOndalikVirgulEnFazlaIkiKurus(string? ham, bool siliniyor, string beklenen)
    {
        var bicimli = TutarGiris.Yaz(ham, siliniyor);

        Assert.Equal(beklenen, bicimli);
        // Masking an already masked value must leave it unchanged.
        Assert.Equal(bicimli, TutarGiris.Yaz(bicimli, false));
    }

    [Theory]
    [InlineData("1234,56", 1234.56)]
    [InlineData("1000000", 1000000.0)]
    [InlineData("0,05", 0.05)]
    [InlineData("", null)]
    public void Ayristir_MaskeliMetninDegeri(string ham, double? beklenen)
        => Assert.Equal((decimal?)beklenen, TutarGiris.Ayristir(TutarGiris.Yaz(ham, false)));

    [Theory]
    [InlineData("12.5", "12,5", 12.5)]
    [InlineData("1a2,345", "12,34", 12.34)]
    [InlineData("%15", "15", 15)]
    [InlineData("1,2,3", "1,23", 1.23)]
    [InlineData("12,", "12,", 12)]
    public void Normalle_TrKulturuyleSayiyaCevrilir(string girdi, string beklenen, double deger)
    {
        var duz = TutarGiris.Normalle(girdi);

        Assert.Equal(beklenen, duz);
        Assert.True(double.TryParse(duz, NumberStyles.Number, Bicimler.Tr, out var d));
        Assert.Equal(deger, d, 6);
    }
}
