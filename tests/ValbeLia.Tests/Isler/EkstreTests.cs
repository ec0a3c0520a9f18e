/*
 * Checks that the PDF and Excel statement exports match the statement screen. Each test opens the
 * same account through CariTests.EkstreAcAsync, generates the file bytes and reads them back with
 * PdfPig or ClosedXML. It then compares the content with Gruplar, the draft rows and GuncelBakiye.
 */
using ClosedXML.Excel;
using UglyToad.PdfPig;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Ekstre çıktıları: CariHareketlerViewModel.EkstrePdfUret (CariEkstrePdf, QuestPDF yerine geçen çizim) ve
/// EkstreExcelUret (CariEkstreXlsx, ClosedXML) ekrandaki satırları ve son bakiyeyi taşır.</summary>
public sealed class EkstreTests(PortalOrtami ortam) : IClassFixture<PortalOrtami>
{
    [Fact]
    public async Task EkstrePdf_EkrandakiSatirlarVeSonBakiye()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = await CariTests.EkstreAcAsync(sp, "120.01.0042", "Yılmaz Yapı Malzemeleri Ltd. Şti.");

        var bayt = vm.EkstrePdfUret();

        using var pdf = PdfDocument.Open(bayt);
        var metin = string.Concat(pdf.GetPages().Select(s => s.Text)); // PdfPig sayfa metni boşluksuz birleşir
        // Everything before the first "İRSALİYE:" is the table, so the table ends with the last
        // row's balance.
        var tablo = metin[..metin.IndexOf("İRSALİYE:")];    // dipnotlardan önceki kısım
        // Spaces are stripped from expected text, because the extracted page text has none.
        static string Bitisik(string s) => s.Replace(" ", "");
        foreach (var grup in vm.Gruplar)
            Assert.Contains(Bitisik(grup.Tarih + grup.Kaynak.Seri + grup.Kaynak.Sira + grup.EvrakTipAdi), tablo);
        // TARİH sütunu tarihi tek satırda tutar: ölçülen genişlik çizilenle aynı.
        var kelimeler = pdf.GetPages().SelectMany(s => s.GetWords()).Select(k => k.Text).ToHashSet();
        // Each date must appear as one whole word, which fails if the date wrapped onto two lines.
        Assert.All(vm.Gruplar, g => Assert.Contains(g.Tarih, kelimeler));
        foreach (var taslak in vm.Satirlar.OfType<TaslakFaturaSatir>())
            Assert.Contains(Bitisik(taslak.Tarih + taslak.BelgeNo![..7] + taslak.BelgeNo[7..].TrimStart('0') + taslak.Baslik + "İŞLENMEDİ"), tablo);
        // Son satırın bakiyesi ekrandaki güncel bakiye (PDF kuruşsuz yazar).
        Assert.Equal("₺48.901,38", vm.GuncelBakiye);
        // The PDF prints 48.901,38 without kuruş, so the table text ends in "48.901".
        Assert.EndsWith("48.901", tablo);
    }

    [Fact]
    public async Task EkstreExcel_EkrandakiSatirlarVeSonBakiye()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = await CariTests.EkstreAcAsync(sp, "120.01.0042", "Yılmaz Yapı Malzemeleri Ltd. Şti.");

        using var kitap = new XLWorkbook(new MemoryStream(vm.EkstreExcelUret()));
        var sayfa = kitap.Worksheet("Ekstre");
        var son = sayfa.LastRowUsed()!.RowNumber();

        // Cell (2, 4) holds the opening balance marker "_DEVİR_".
        Assert.Equal("_DEVİR_", sayfa.Cell(2, 4).GetString());
        // The expected last used row is built as 1 + 1 + 15 + 2 = 19.
        Assert.Equal(1 + 1 + 15 + 2, son);
        // The balance in column 7 of the last row is read as a double and cast to decimal; it must
        // equal the screen's 48.901,38.
        Assert.Equal(48901.38m, (decimal)sayfa.Cell(son, 7).GetDouble());
        // Exactly two cells in column 4 end with "(İŞLENMEDİ)", one for each pending draft on the
        // screen.
        Assert.Equal(2, sayfa.Column(4).CellsUsed().Count(c => c.GetString().EndsWith("(İŞLENMEDİ)")));
    }
}
