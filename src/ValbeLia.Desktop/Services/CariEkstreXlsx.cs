/*
 * Builds a cari ledger statement as .xlsx bytes on one worksheet. EkstrePdfZinciri supplies the
 * carry-forward amount and the row chain with running balances, and those balances are written as
 * they are, not recomputed here. The sheet has a header row, then a carry-forward row, then one
 * row per chain entry: either a posted movement or a pending invoice. Tarih and Tutar set a cell's
 * value and its display format together. DosyaAdi only builds the name suggested in the save
 * dialog.
 */
using ClosedXML.Excel;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

/// <summary>Cari ekstrenin Excel (.xlsx) kopyası; muhasebeci doğrudan açar.
/// Satırlar PDF ile aynı zincirden (<see cref="EkstrePdfZinciri"/>) üretilir: devir
/// satırıyla başlar, bekleyen (İŞLENMEDİ) faturalar da satır olarak girer; böylece son
/// bakiye ekrandaki ve <see cref="CariEkstrePdf"/>'teki ile aynı çıkar. Tutarlar sayı
/// hücresidir.</summary>
public static class CariEkstreXlsx
{
    /// <summary>
    /// These are Excel format codes. In a date code, "mm" right after "dd" is read as month, so a
    /// date shows as, for example, 05.03.2024.
    /// </summary>
    private const string TarihBicimi = "dd.mm.yyyy";
    private const string TutarBicimi = "#,##0.00";

    /// <summary>Kaydetme penceresine önerilen ad; uzantı dahil (noktalı cari kodları
    /// uzantı sanılmasın diye).</summary>
    public static string DosyaAdi(string? cariKod)
    {
        var temiz = string.IsNullOrWhiteSpace(cariKod) ? "cari" : cariKod.Trim();
        // Each character that is invalid in a file name becomes an underscore, so "A/B.1" yields
        // "Ekstre A_B.1.xlsx".
        foreach (var k in Path.GetInvalidFileNameChars()) temiz = temiz.Replace(k, '_');
        return "Ekstre " + temiz + ".xlsx";
    }

    /// <param name="hareketler">Tarihe göre artan sırada cari hareketler.</param>
    /// <param name="taslaklar">Carinin muhasebeye henüz işlenmemiş faturaları.</param>
    public static byte[] Uret(IReadOnlyList<CariHareket> hareketler, IReadOnlyList<TaslakFatura> taslaklar)
    {
        decimal devir = EkstrePdfZinciri.Devir(hareketler);
        IReadOnlyList<EkstrePdfSatiri> satirlar = EkstrePdfZinciri.Olustur(hareketler, taslaklar, devir);
        // This is the earliest non-null movement date. With no movements, or with every date null,
        // it is null, and the carry-forward row's date cell stays empty.
        DateTime? ilkTarih = hareketler.Select(h => h.Tarih).Where(t => t.HasValue).Min();

        using var kitap = new XLWorkbook();
        var sayfa = kitap.Worksheets.Add("Ekstre");

        string[] basliklar = ["TARİH", "SERİ", "SIRA", "EVRAK TİPİ", "BORÇ", "ALACAK", "BAKİYE"];
        for (int i = 0; i < basliklar.Length; i++)
            sayfa.Cell(1, i + 1).Value = basliklar[i];
        var baslik = sayfa.Range(1, 1, 1, basliklar.Length);
        baslik.Style.Font.Bold = true;
        baslik.Style.Fill.BackgroundColor = XLColor.FromHtml("#F0F0F0");

        // Row 2 is the carry-forward row with SIRA 0. A positive amount goes to BORÇ and a
        // negative one goes to ALACAK as its absolute value; for example, devir -250 gives BORÇ 0,
        // ALACAK 250 and BAKİYE -250.
        int r = 2;
        Tarih(sayfa.Cell(r, 1), ilkTarih);
        sayfa.Cell(r, 3).Value = 0;
        sayfa.Cell(r, 4).Value = "_DEVİR_";
        Tutar(sayfa.Cell(r, 5), devir > 0 ? devir : 0);
        Tutar(sayfa.Cell(r, 6), devir < 0 ? -devir : 0);
        Tutar(sayfa.Cell(r, 7), devir);

        foreach (var k in satirlar)
        {
            r++;
            if (k.Bekleyen is { } fatura)
            {
                var (belgeNoSeri, belgeNoNumara) = EkstrePdfZinciri.GibBelgeNoParcala(fatura.BelgeNo);
                Tarih(sayfa.Cell(r, 1), fatura.Tarih);
                sayfa.Cell(r, 2).Value = belgeNoSeri;
                // SIRA gets a number only when the parsed document-number part fits a long;
                // otherwise the cell stays empty.
                if (long.TryParse(belgeNoNumara, out var numara)) sayfa.Cell(r, 3).Value = numara;
                sayfa.Cell(r, 4).Value = fatura.Baslik + " (İŞLENMEDİ)";
                Tutar(sayfa.Cell(r, 5), 0);
                // Bakiyeye girmeyen (dövizli ya da tutarı belirsiz) fatura metin olarak yazılır,
                // sütun toplamına karışmaz.
                if (k.BakiyeyeGirdi) Tutar(sayfa.Cell(r, 6), fatura.Tutar ?? 0);
                else sayfa.Cell(r, 6).Value = fatura.Tutar is { } p ? (Bicim.Tutar(p) + " " + fatura.DovizKodu).Trim() : "—";
                // The balance is the chain's running value, so it only changes when the invoice
                // entered the balance.
                Tutar(sayfa.Cell(r, 7), k.Bakiye);
            }
            else
            {
                var h = k.Hareket;
                Tarih(sayfa.Cell(r, 1), h.Tarih);
                sayfa.Cell(r, 2).Value = h.Seri?.Trim() ?? string.Empty;
                // A Sira of 0 leaves the SIRA cell empty rather than showing 0.
                if (h.Sira != 0) sayfa.Cell(r, 3).Value = h.Sira;
                sayfa.Cell(r, 4).Value = EvrakTipi(h);
                // A zero or negative Borc or Alacak is written as 0.
                Tutar(sayfa.Cell(r, 5), h.Borc > 0 ? h.Borc : 0);
                Tutar(sayfa.Cell(r, 6), h.Alacak > 0 ? h.Alacak : 0);
                Tutar(sayfa.Cell(r, 7), k.Bakiye);
            }
        }

        // Right-aligns the three amount columns from the carry-forward row down to the last
        // written row r.
        sayfa.Range(2, 5, r, 7).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
        sayfa.Column(1).Width = 12;
        sayfa.Column(2).Width = 10;
        sayfa.Column(3).Width = 10;
        sayfa.Column(4).Width = 44;
        sayfa.Columns(5, 7).Width = 16;
        // Freezing row 1 keeps the headers visible while scrolling.
        sayfa.SheetView.FreezeRows(1);

        using var akis = new MemoryStream();
        // The workbook is saved to memory while it is still open; it is disposed only when the
        // method returns.
        kitap.SaveAs(akis);
        return akis.ToArray();
    }

    /// <summary>Evrak adı ve PDF'teki rozetler.</summary>
    private static string EvrakTipi(CariHareket h)
    {
        var rozetler = new List<string>();
        if (h.FiyatFarkiMi) rozetler.Add("FİYAT FARKI");
        if (h.TaslakMi) rozetler.Add("TASLAK");
        if (h.IrsaliyeMi) rozetler.Add("İRSALİYE");
        if (h.IadeIrsaliyeMi) rozetler.Add("İADE");
        // For example, a movement with FiyatFarkiMi and TaslakMi set gives "<EvrakTipAdi> (FİYAT
        // FARKI, TASLAK)". With no flags set, the plain name is returned.
        return rozetler.Count == 0 ? h.EvrakTipAdi : h.EvrakTipAdi + " (" + string.Join(", ", rozetler) + ")";
    }

    private static void Tarih(IXLCell hucre, DateTime? tarih)
    {
        // A null date leaves the cell blank and unformatted.
        if (tarih is not { } t) return;
        hucre.Value = t;
        hucre.Style.DateFormat.Format = TarihBicimi;
    }

    private static void Tutar(IXLCell hucre, decimal deger)
    {
        hucre.Value = deger;
        hucre.Style.NumberFormat.Format = TutarBicimi;
    }
}
