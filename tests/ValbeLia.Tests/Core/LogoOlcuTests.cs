/*
 * Checks that LogoOlcu.Hesapla sizes a logo to a target area within a maximum width and height
 * while keeping the pixel aspect ratio.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class LogoOlcuTests
{
    [Theory]
    [InlineData(400, 100, 91.6515, 22.9129)]  // hedef alana sığar: ~2100 pt²
    [InlineData(100, 100, 24, 24)]            // yükseklik sınırı
    [InlineData(1000, 100, 120, 12)]          // genişlik sınırı
    public void Hesapla_OraniKoruyarakAlanaVeSinirlaraSigdirir(int px, int py, double g, double y)
    {
        var olcu = LogoOlcu.Hesapla(px, py, 2100, 120, 24);

        Assert.NotNull(olcu);
        Assert.Equal(g, olcu.Value.Genislik, 3);
        Assert.Equal(y, olcu.Value.Yukseklik, 3);
        Assert.Equal((double)px / py, olcu.Value.Genislik / olcu.Value.Yukseklik, 3);
    }

    [Theory]
    [InlineData(0, 100)]
    [InlineData(100, -1)]
    public void Hesapla_GecersizPikselOlcusundeNull(int px, int py)
        => Assert.Null(LogoOlcu.Hesapla(px, py, 2100, 120, 24));
}
