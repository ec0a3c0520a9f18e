/*
 * Checks stock image paths built by StokResimYolu.Goreli and that an invoice line's ResimVar
 * agrees with them.
 */
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class StokResimYoluTests
{
    [Theory]
    [InlineData("AB 12/3", "5", "stok-resim/AB%2012%2F3?v=5")]
    [InlineData(" K1 ", " d 1 ", "stok-resim/K1?v=d%201")]
    [InlineData("K1", " ", null)]
    [InlineData(null, "d", null)]
    public void Goreli_KacisliGoreliAdresGorselYoksaNull(string? kod, string? damga, string? beklenen)
    {
        Assert.Equal(beklenen, StokResimYolu.Goreli(kod, damga));

        var satir = new FaturaSatir("g", 1, kod!, "Ürün", 1, "AD", 1, 1, 0, 1, 1, 0, 0, 0, 0, 20, 0, "", damga);
        Assert.Equal(beklenen is not null, satir.ResimVar);
    }
}
