/*
 * Checks how HesapSatiri.Dizi merges account and center lines into one list: accounts first by
 * balance descending, then lines from the second list keyed by code and center.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

public class HesapSatiriTests
{
    [Fact]
    public void Dizi_OnceCarilerSonraGrHatlariBakiyeAzalanVeBaslikSirasi()
    {
        var dizi = HesapSatiri.Dizi(
            [new MusteriCari("B", "Beta", 5, 0), new MusteriCari("Z", "Zeta", 10, 4), new MusteriCari("a", "Alfa", 5, 0)],
            [new GrHesap("120.20.0001", "M1", "Şube", 0, 0, -3)]);

        // a and B tie at 5 and come out Alfa before Beta, so ties follow the title rather than the
        // code; Z's 10 − 4 gives 6.
        Assert.Equal(["cari|Z", "cari|a", "cari|B", "gr|120.20.0001|M1"], dizi.Select(s => s.Anahtar));
        // Cari bakiyesinden bekleyen taslaklar düşülür.
        Assert.Equal(6m, dizi[0].Bakiye);
        Assert.Equal("Zeta", dizi[0].EkstreBasligi);
        Assert.Equal("Şube", dizi[3].EkstreBasligi);
        Assert.Equal("120.20.0001", dizi[3].OdemeKodu);
    }
}
