/*
 * Exercises the statement pipeline: grouping movement lines into documents, merging draft invoices
 * in date order, the running balance used for the PDF, draft totals and the search filter. Helpers
 * H and T build movements and drafts from date strings, with null meaning undated.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

/// <summary>Ekstre hattı: gruplama, taslak harmanı, PDF bakiye zinciri, arama.</summary>
public class EkstreTests
{
    private static CariHareket H(string? tarih, decimal borc = 0, decimal alacak = 0, decimal? bakiye = null,
        int evrakTip = 0, string seri = "", int sira = 0, string? belgeNo = null, string? aciklama = null) =>
        new(tarih is null ? null : DateTime.Parse(tarih), evrakTip, seri, sira, belgeNo, aciklama,
            borc, alacak, bakiye, null, null, null, null);

    private static TaslakFatura T(string? tarih, decimal tutar, string? doviz = null, string belgeNo = "T") =>
        new("C1", null, belgeNo, tarih is null ? null : DateTime.Parse(tarih), null, tutar, doviz);

    [Fact]
    public void HareketGrubu_AyniBelgeninSatirlariTekGruptaIlkGorulmeSirasiylaTutarlarToplanirBakiyeSonSatirin()
    {
        var gruplar = HareketGrubu.Hesapla(
        [
            H("2024-01-01", alacak: 20000m, bakiye: 92710.30m, evrakTip: 0, seri: "A", sira: 1),
            H("2024-01-01", evrakTip: 1, belgeNo: " B-7 "),
            H("2024-01-01", alacak: 18500m, bakiye: 74210.30m, evrakTip: 0, seri: " A ", sira: 1),
            H("2024-01-02", evrakTip: 1),
        ]);

        // Rows with type 0, series A and number 1 match after trimming " A ", giving "0-A-1". The
        // trimmed document number gives "belge-B-7". The last row has neither, so it falls back to
        // its index 3. Credits add up to 20000 + 18500 = 38500, and the balance is the last row's
        // 74210.30.
        Assert.Equal(["0-A-1", "belge-B-7", "satir-3"], gruplar.Select(g => g.Id));
        Assert.Equal([2, 1, 1], gruplar.Select(g => g.Satirlar.Count));
        Assert.Equal("A-1", gruplar[0].BelgeReferansi);
        Assert.Equal((0m, 38500m, 74210.30m), (gruplar[0].Borc, gruplar[0].Alacak, gruplar[0].Bakiye ?? 0));
    }

    [Fact]
    public void EkstreHarmani_TaslakKendiGununHareketlerindenSonraTarihsizTaslakEnSonda()
    {
        var hareketler = new[] { H("2024-01-01"), H("2024-01-03"), H("2024-01-05"), H("2024-01-06") };
        var taslakTarihsiz = T(null, 5, belgeNo: "T2");
        var taslak = T("2024-01-03", 10, belgeNo: "T1");

        var satirlar = EkstreHarmani.Olustur(hareketler, h => h.Tarih, [taslakTarihsiz, taslak]);

        // The draft dated the 3rd comes after that day's movement and before the 5th. The undated
        // draft is last even though it was passed first.
        Assert.Equal(
            [hareketler[0], hareketler[1], null, hareketler[2], hareketler[3], null],
            satirlar.Select(s => s.Hareket));
        Assert.Same(taslak, satirlar[2].Taslak);
        Assert.Same(taslakTarihsiz, satirlar[5].Taslak);
    }

    [Theory]
    [InlineData(1100.0, 100, 0, 1000)]
    [InlineData(500.0, 0, 200, 700)]
    [InlineData(null, 100, 0, 0)]
    public void EkstrePdfZinciri_DevirIlkHareketinEtkisiGeriAlinarak(double? bakiye, double borc, double alacak, double beklenen)
    {
        var hareketler = new[] { H("2024-01-01", (decimal)borc, (decimal)alacak, (decimal?)bakiye) };

        Assert.Equal((decimal)beklenen, EkstrePdfZinciri.Devir(hareketler));
        Assert.Equal(0m, EkstrePdfZinciri.Devir([]));
    }

    [Fact]
    public void EkstrePdfZinciri_ErpBakiyesindenDevamEderTlTaslaklariDuser()
    {
        var hareketler = new[]
        {
            H("2024-01-01", borc: 100),
            H("2024-01-02", borc: 50, bakiye: 150),
            H("2024-01-03", alacak: 30, bakiye: 120),
            H("2024-01-04", alacak: 10),
        };
        var taslaklar = new[] { T("2024-01-02", 20, "TRY"), T(null, 50, "USD") };

        var satirlar = EkstrePdfZinciri.Olustur(hareketler, taslaklar, 0m);

        // The chain starts at 0 and adds the first debit to get 100, then takes the ERP balance
        // 150. The 20 TRY draft lowers it to 130 and keeps counting, so the ERP 120 shows as 100
        // and the last credit gives 90. The undated USD draft stays pending, at the end, without
        // changing the balance.
        Assert.Equal([100m, 150m, 130m, 100m, 90m, 90m], satirlar.Select(s => s.Bakiye));
        Assert.Equal([false, false, true, false, false, true], satirlar.Select(s => s.BekleyenMi));
        Assert.False(satirlar[5].BakiyeyeGirdi);
        Assert.True(satirlar[2].BakiyeyeGirdi);
    }

    [Fact]
    public void TaslakOzeti_YalnizTlSayilanlariToplar()
    {
        var ozet = TaslakOzeti.Hesapla([T("2024-01-01", 20), T("2024-01-02", 5, "USD"), T(null, 7, "TRY")]);

        // 20 with no currency plus 7 TRY gives 27 over 2 drafts. The USD draft is left out, and a
        // null list gives an empty summary.
        Assert.Equal(new TaslakOzeti(27m, 2), ozet);
        Assert.True(TaslakOzeti.Hesapla(null).BosMu);
    }

    [Theory]
    [InlineData("sirket odeme", true)]
    [InlineData("ŞİRKET", true)]
    [InlineData("şirket fatura", false)]
    [InlineData("   ", true)]
    public void EkstreSuzgeci_TurkceHarfFarkiniYokSayarTumParcalarAranir(string arama, bool eslesir)
    {
        var grup = HareketGrubu.Hesapla([H("2024-01-01", aciklama: "Şirket Ödemesi", evrakTip: 1, seri: "A", sira: 3)])[0];

        var olcut = EkstreSuzgeci.Olcut(arama);

        // The search ignores case and Turkish letter forms, so "sirket odeme" matches "Şirket
        // Ödemesi". Every word must match, which is why "fatura" fails. Blank input gives no
        // filter at all.
        Assert.Equal(eslesir, olcut is null || olcut(grup));
        Assert.Equal(string.IsNullOrWhiteSpace(arama), olcut is null);
    }
}
