/*
 * Checks the MM/YY expiry mask in SonKullanma against a fixed today, so the year limit does not
 * depend on the clock.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class SonKullanmaTests
{
    private static readonly DateOnly Bugun = new(2024, 6, 15);

    [Theory]
    [InlineData("1", false, "1")]
    [InlineData("12", false, "12/")]
    [InlineData("12", true, "12")]
    [InlineData("5", false, "05/")]
    [InlineData("0527", false, "05/27")]
    [InlineData("12/345", false, "12/34")]
    [InlineData("13", false, "1")]
    [InlineData("00", false, "0")]
    [InlineData("1244", false, "12/44")]
    [InlineData("1245", false, "12/4")]
    public void Bicimle_AyYilMaskesiGecersizAyVeUstSiniriAsanYilAlinmaz(string ham, bool siliniyor, string beklenen)
        => Assert.Equal(beklenen, SonKullanma.Bicimle(ham, siliniyor, Bugun));

    [Fact]
    public void UstSinirMetni_BicimleninKabulEttigiSonYil()
    {
        Assert.Contains("12/44", SonKullanma.UstSinirMetni(Bugun));
        Assert.Equal((2024, 6), SonKullanma.BuAy(Bugun));
    }
}
