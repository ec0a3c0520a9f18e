/*
 * Checks card-number helpers: scheme detection by prefix, the Luhn check and display grouping.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class KartNoTests
{
    [Theory]
    [InlineData("4111 1111 1111 1111", "VISA")]
    [InlineData("9792 0000", "TROY")]
    [InlineData("6500", "TROY")]
    [InlineData("3782 822463 10005", "AMEX")]
    [InlineData("5555", "MASTERCARD")]
    [InlineData("2221", "MASTERCARD")]
    [InlineData("6304", "MASTERCARD")]
    [InlineData("6011", null)]
    [InlineData("", null)]
    public void SemaTespit_OnekSirasinaGore(string numara, string? beklenen)
        => Assert.Equal(beklenen, KartNo.SemaTespit(numara));

    [Theory]
    [InlineData("4111 1111 1111 1111", true)]
    [InlineData("378282246310005", true)]
    [InlineData("4111", null)]
    [InlineData("4111111111111112", false)]
    public void LuhnDurumu_EksikseBelirsiz(string numara, bool? beklenen)
        => Assert.Equal(beklenen, KartNo.LuhnDurumu(numara));

    [Theory]
    [InlineData("378282246310005", "3782 822463 10005")]
    [InlineData("41111111111111111234", "4111 1111 1111 1111 123")]
    [InlineData("4111-1111", "4111 1111")]
    public void Bicimle_AmexDortAltiBesDigerleriDortlu(string numara, string beklenen)
        => Assert.Equal(beklenen, KartNo.Bicimle(numara));
}
