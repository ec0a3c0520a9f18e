/*
 * Checks invoice totals from FaturaKalemleri.Hesapla: gross subtotal, VAT base, discount, shown
 * VAT and a per-rate VAT summary. It also checks which output type is chosen and which display
 * name the account gets. Line items come from the Satir helper, and each case asserts on the
 * returned object.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

public class FaturaKalemleriTests
{
    /// <summary>
    /// Builds a line whose gross amount fills several amount slots and whose line total is gross
    /// plus VAT; only gross, VAT and rate vary between calls.
    /// </summary>
    private static FaturaSatir Satir(decimal brut, decimal kdv, decimal oran) =>
        new("g", 0, "K1", "Ürün", 1, "AD", brut, brut, 0, brut, brut + kdv, 0, 0, 0, 0, oran, kdv, "");

    [Fact]
    public void Hesapla_IskontoluFaturadaKurusDogruToplamlarVeKdvSatirlari()
    {
        // The expected figures fit together: gross 100 + 100 + 50 = 250, VAT 18.004 + 10.004 =
        // 28.008 shown as 28.01, base 268 − 28.01 = 239.99, discount 250 − 239.99 = 10.01.
        var f = FaturaKalemleri.Hesapla(null, null, null, 268m,
            [Satir(100m, 18.004m, 20), Satir(100m, 10.004m, 10), Satir(50m, 0m, 0)]);

        Assert.Equal(3, f.SatirSayisi);
        Assert.True(f.GercekIskontoVar);
        Assert.Equal(250.00m, f.AraToplam);
        Assert.Equal(239.99m, f.KdvMatrahi);
        Assert.Equal(10.01m, f.IskontoToplam);
        // The per-rate rows round to 18.00 and 10.00, one cent short of 28.01, so the 20% row gets
        // 18.01; rows are expected in ascending rate order.
        Assert.Equal(28.01m, f.ToplamKdvGosterim);
        // Sıfır oranlı satır düşer; kuruş artığı en büyük satıra eklenir.
        Assert.Equal([new KdvOzetSatiri("KDV %10", 10.00m), new KdvOzetSatiri("KDV %20", 18.01m)], f.KdvOzetSatirlari);
    }

    [Fact]
    public void Hesapla_IskontosuzFaturadaAraToplamMatrahtir()
    {
        // With no invoice total passed, no discount is detected and the subtotal equals the single
        // line's base.
        var f = FaturaKalemleri.Hesapla(null, null, null, null, [Satir(100m, 20m, 20)]);

        Assert.False(f.GercekIskontoVar);
        Assert.Equal(100m, f.AraToplam);
        Assert.Equal(0m, f.IskontoToplam);
        Assert.Equal([new KdvOzetSatiri("KDV %20", 20m)], f.KdvOzetSatirlari);
    }

    [Theory]
    [InlineData(true, true, FaturaCiktisi.Orijinal)]
    [InlineData(false, true, FaturaCiktisi.KendiPdf)]
    [InlineData(false, false, FaturaCiktisi.Yok)]
    [InlineData(null, null, FaturaCiktisi.KendiPdf)]
    public void CiktiTuru_OrijinalOnceGelir(bool? orijinal, bool? kendiPdf, FaturaCiktisi beklenen)
        => Assert.Equal(beklenen, FaturaKalemleri.Hesapla(0, 0, 0, 0, [], orijinal, kendiPdf).CiktiTuru);

    [Theory]
    [InlineData(" 120.20.0001.5 ", "M1", "Şube 1", "Şube 1")]
    [InlineData(" 120.20.0001.5 ", "  ", "Şube 1", "Ana Firma")]
    [InlineData("120.01.0001", "M1", "Şube 1", "Ana Firma")]
    public void CariGosterimAdi_GrBelgesindeMerkezAdi(string cari, string srmrk, string srmrkIsim, string beklenen)
    {
        // Codes and title carry padding the expected names lack, so trimming is checked too; a
        // blank center code or the 120.01 account code falls back to the title.
        var f = FaturaKalemleri.Hesapla(0, 0, 0, 0, [], cariKodu: cari, cariUnvan: " Ana Firma ",
            srmrkKodu: srmrk, srmrkIsim: srmrkIsim);

        Assert.Equal(beklenen, f.CariGosterimAdi);
    }
}
