/*
 * Builds an A4 account statement as a PDF with QuestPDF and returns it as bytes. Uret scans the
 * movements once to find the earliest date and the opening balance. It passes the movements and
 * any pending invoices to EkstrePdfZinciri, which returns the ordered rows with running balances,
 * then lays out a header, a seven-column table and a footer. The table always opens with an
 * opening-balance row, then adds one row per chained item, with separate branches for pending
 * invoices and posted movements. Footer notes appear only when their flag was found in the data;
 * DosyaAdi separately builds a file name from the account code.
 */
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services;

/// <summary>Mikro'nun cari ekstre formatına benzeyen A4 rapor.
/// Devir satırıyla başlar, hareketler bakiyeli listelenir. Muhasebeye henüz
/// işlenmemiş bekleyen faturalar "İŞLENMEDİ" etiketiyle hareketlerin
/// arasında yer alır.</summary>
public static class CariEkstrePdf
{
    /// <summary>
    /// Bg/Fg pairs are the background and text colours passed to Rozet for badges; the Borc, Alacak
    /// and Sifir colours are used by the amount and balance cells.
    /// </summary>
    private const string HeaderBg = "#F0F0F0";
    private const string CizgiColor = "#CCCCCC";
    private const string AltColor = "#888888";
    private const string BorcKirmizi = "#EF4444";
    private const string AlacakYesil = "#1F9D3A";
    private const string SifirGri = "#9CA3AF";
    private const string TaslakBg = "#FEF3C7";
    private const string TaslakFg = "#92400E";
    private const string IrsaliyeBg = "#DBEAFE";
    private const string IrsaliyeFg = "#1E40AF";
    private const string IadeBg = "#DCFCE7";
    private const string IadeFg = "#166534";
    private const string FiyatFarkiBg = "#EDE9FE";
    private const string FiyatFarkiFg = "#5B21B6";

    /// <summary>
    /// QuestPDF needs a license type before it generates anything; the static constructor runs
    /// before the class is first used, so it is set before Uret calls GeneratePdf.
    /// </summary>
    static CariEkstrePdf()
    {
        global::QuestPDF.Settings.License = LicenseType.Community;
    }

    /// <summary>Bakiye/Borç/Alacak tutarı — tam sayı, binlik ayraçlı,
    /// küsuratsız.</summary>
    private static string Tutar(decimal v) => v.ToString("#,##0", Bicimler.Tr);

    /// <param name="hareketler">Ekstreye girecek cari hareket listesi; devir
    /// ve bakiyeli satırlar <see cref="EkstrePdfZinciri"/> ile bu listeden
    /// üretilir.</param>
    public static byte[] Uret(string cariKod, string? cariUnvan,
        IReadOnlyList<CariHareket> hareketler,
        IReadOnlyList<TaslakFatura>? taslaklar = null,
        (byte[] Bayt, LogoOlcu.Olcu Olcu)? musteriLogo = null)
    {
        // Both stamps come from TrZaman, so the date range and the footer creation time use the
        // same clock.
        string bugun = TrZaman.Bugun.ToString("dd.MM.yyyy", Bicimler.Tr);
        string olusturma = TrZaman.Simdi.ToString("dd.MM.yyyy HH:mm", Bicimler.Tr);
        // Null dates are filtered out; if nothing is left, Min on nullable values returns null and
        // the range falls back to the "until today" wording.
        DateTime? ilkTarih = hareketler.Select(h => h.Tarih).Where(t => t.HasValue).Min();
        string aralik = ilkTarih.HasValue
            ? ilkTarih.Value.ToString("dd.MM.yyyy", Bicimler.Tr) + " - " + bugun
            : bugun + " tarihine kadar";
        // Positive opening balance is treated as debit and negative as credit; the opening row
        // below splits it into the Borç and Alacak columns by sign.
        decimal devir = EkstrePdfZinciri.Devir(hareketler);
        IReadOnlyList<EkstrePdfSatiri> satirlar =
            EkstrePdfZinciri.Olustur(hareketler, taslaklar, devir);

        // The badge flags are read from the raw movements, but the pending flag and uncounted
        // count come from the chained rows, because only those rows carry BekleyenMi and
        // BakiyeyeGirdi.
        bool taslakVar = hareketler.Any(h => h.TaslakMi);
        bool irsaliyeVar = hareketler.Any(h => h.IrsaliyeMi);
        bool iadeVar = hareketler.Any(h => h.IadeIrsaliyeMi);
        bool fiyatFarkiVar = hareketler.Any(h => h.FiyatFarkiMi);
        bool bekleyenVar = satirlar.Any(s => s.BekleyenMi);
        int hesaplanamayanBekleyen = satirlar.Count(s => s.BekleyenMi && !s.BakiyeyeGirdi);
        // May be null, in which case the left logo layer is simply not added.
        byte[]? logo = BekleyenSiparisPdf.MarkaLogoBaytlari();

        var belge = Document.Create(doc =>
        {
            doc.Page(page =>
            {
                page.Size(PageSizes.A4);
                page.MarginVertical(25);
                page.MarginHorizontal(15);
                page.DefaultTextStyle(t => t.FontSize(8.5f).FontFamily("Calibri"));

                page.Header().Column(col =>
                {
                    // Başlık ortada; marka logosu solda, müşteri logosu sağda
                    // ayrı katmanlarda, dikey ortalı.
                    col.Item().Layers(layers =>
                    {
                        // The primary layer's fixed height sets the header band height; the logos
                        // are extra layers drawn over it, so they do not push the title aside.
                        layers.PrimaryLayer().Height(26).AlignCenter().AlignMiddle().Text("CARİ HAREKET FÖYÜ").FontSize(14).Bold();
                        if (logo != null)
                        {
                            layers.Layer().AlignLeft().AlignMiddle().MaxWidth(130).Height(24).Image(logo);
                        }
                        // The customer logo box is sized from the supplied measurements, and
                        // FitArea scales the image to fit inside that box.
                        if (musteriLogo is { } ml)
                        {
                            layers.Layer().AlignRight().AlignMiddle()
                                .Width(ml.Olcu.Genislik).Height(ml.Olcu.Yukseklik).Image(ml.Bayt).FitArea();
                        }
                    });
                    // Bos swaps in a dash when the code or title is null or blank.
                    col.Item().PaddingTop(4).AlignCenter().Text($"( {Bos(cariKod, "—")} - {Bos(cariUnvan, "—")} )").FontSize(11).Bold();
                    col.Item().AlignCenter().Text("( " + aralik + " )").FontSize(10);
                    // Empty item whose bottom padding only adds a gap before the table.
                    col.Item().PaddingBottom(6);
                });

                page.Content().Table(t =>
                {
                    // Six fixed widths in points; the document-type column takes whatever width
                    // remains.
                    t.ColumnsDefinition(c =>
                    {
                        c.ConstantColumn(60); // Tarih
                        c.ConstantColumn(55); // Seri
                        c.ConstantColumn(40); // Sıra
                        c.RelativeColumn();   // Evrak Tipi
                        c.ConstantColumn(70); // Borç
                        c.ConstantColumn(70); // Alacak
                        c.ConstantColumn(75); // Bakiye
                    });
                    t.Header(n =>
                    {
                        n.Cell().Element(BaslikHucre).Text("TARİH");
                        n.Cell().Element(BaslikHucre).Text("SERİ");
                        n.Cell().Element(BaslikHucre).AlignRight().Text("SIRA");
                        n.Cell().Element(BaslikHucre).Text("EVRAK TİPİ");
                        n.Cell().Element(BaslikHucre).AlignRight().Text("BORÇ");
                        n.Cell().Element(BaslikHucre).AlignRight().Text("ALACAK");
                        n.Cell().Element(BaslikHucre).AlignRight().Text("BAKİYE");
                    });

                    // The opening row uses the earliest movement date, or stays blank when no
                    // movement has a date.
                    t.Cell().Element(Hucre).Text(ilkTarih.HasValue ? ilkTarih.Value.ToString("dd.MM.yyyy", Bicimler.Tr) : string.Empty);
                    t.Cell().Element(Hucre).Text(string.Empty);
                    t.Cell().Element(Hucre).AlignRight().Text("0");
                    t.Cell().Element(Hucre).Text("_DEVİR_");
                    // Example: devir 500 gives Borç 500 and Alacak 0; devir -200 gives Borç 0 and
                    // Alacak 200, and the balance cell shows -200 in the credit colour.
                    TutarHucresi(t, devir > 0 ? devir : 0, BorcKirmizi);
                    TutarHucresi(t, devir < 0 ? -devir : 0, AlacakYesil);
                    BakiyeHucresi(t, devir);

                    foreach (var k in satirlar)
                    {
                        // Each row carries either a pending invoice or a movement; the else branch
                        // assumes Hareket is set.
                        if (k.Bekleyen is { } fatura)
                        {
                            var (belgeNoSeri, belgeNoNumara) = EkstrePdfZinciri.GibBelgeNoParcala(fatura.BelgeNo);
                            t.Cell().Element(Hucre).Text(Bicim.Tarih(fatura.Tarih));
                            t.Cell().Element(Hucre).Text(belgeNoSeri);
                            t.Cell().Element(Hucre).AlignRight().Text(belgeNoNumara);
                            t.Cell().Element(Hucre).Text(tt =>
                            {
                                tt.Span(fatura.Baslik);
                                Rozet(tt, "İŞLENMEDİ", FiyatFarkiFg, FiyatFarkiBg);
                            });
                            // For a pending invoice the Borç column is always a grey "0", and the
                            // invoice amount goes in the Alacak column, matching the footer note
                            // that these amounts reduce the balance.
                            t.Cell().Element(Hucre).AlignRight().Text("0").FontColor(SifirGri);
                            // Example: counted with Tutar 1200 gives "1.200" in green. Not counted
                            // with Tutar 300 and DovizKodu "USD" gives "300 USD" in grey. A null
                            // currency leaves a trailing space that Trim removes. A null Tutar
                            // gives "—".
                            string borcMetin = k.BakiyeyeGirdi
                                ? Tutar(fatura.Tutar ?? 0)
                                : (fatura.Tutar is { } p ? (Tutar(p) + " " + fatura.DovizKodu).Trim() : "—");
                            t.Cell().Element(Hucre).AlignRight().Text(borcMetin).Bold().FontColor(k.BakiyeyeGirdi ? AlacakYesil : SifirGri);
                            BakiyeHucresi(t, k.Bakiye);
                        }
                        else
                        {
                            var h = k.Hareket!;
                            t.Cell().Element(Hucre).Text(Bicim.Tarih(h.Tarih));
                            t.Cell().Element(Hucre).Text(h.Seri.Trim());
                            // A zero sequence number is shown as an empty cell rather than "0".
                            t.Cell().Element(Hucre).AlignRight().Text(h.Sira != 0 ? h.Sira.ToString(Bicimler.Tr) : string.Empty);
                            t.Cell().Element(Hucre).Text(tt =>
                            {
                                tt.Span(h.EvrakTipAdi);
                                // Several badges can appear together, always in this order after
                                // the type name.
                                if (h.FiyatFarkiMi) Rozet(tt, "FİYAT FARKI", FiyatFarkiFg, FiyatFarkiBg);
                                if (h.TaslakMi) Rozet(tt, "TASLAK", TaslakFg, TaslakBg);
                                if (h.IrsaliyeMi) Rozet(tt, "İRSALİYE", IrsaliyeFg, IrsaliyeBg);
                                if (h.IadeIrsaliyeMi) Rozet(tt, "İADE", IadeFg, IadeBg);
                            });
                            TutarHucresi(t, h.Borc, BorcKirmizi);
                            TutarHucresi(t, h.Alacak, AlacakYesil);
                            BakiyeHucresi(t, k.Bakiye);
                        }
                    }
                });

                page.Footer().Column(col =>
                {
                    // Each legend line is printed only when at least one row used that badge.
                    if (irsaliyeVar)
                        col.Item().Text("İRSALİYE: Faturaya dönüşmemiş satış irsaliyesi, bakiyeye dahil edilmiştir.")
                            .FontSize(7.5f).Bold().FontColor(IrsaliyeFg);
                    if (iadeVar)
                        col.Item().Text("İADE: Faturaya dönüşmemiş iade irsaliyesi, bakiyeden düşülmüştür. Tutar KDV hariçtir — iade faturanızı kestiğinizde KDV'si de bakiyenizden düşülür.")
                            .FontSize(7.5f).Bold().FontColor(IadeFg);
                    if (taslakVar)
                        col.Item().Text("TASLAK: e-fatura/e-arşiv sistemine henüz iletilmemiş, resmi geçerliliği yoktur.")
                            .FontSize(7.5f).Bold().FontColor(TaslakFg);
                    // With, for example, 2 uncounted invoices, the sentence about amounts left out
                    // of the balance is appended with that count.
                    if (bekleyenVar)
                        col.Item().Text("İŞLENMEDİ: Kestiğiniz bu faturalar muhasebeye henüz işlenmemiştir; Mikro kayıtlarında YER ALMAZ. Tutarları bakiyeden düşülmüştür." +
                            (hesaplanamayanBekleyen > 0 ? $" {hesaplanamayanBekleyen} tanesinin tutarı (dövizli ya da henüz " + "hazırlanıyor) bakiyeye KATILMAMIŞTIR." : string.Empty))
                            .FontSize(7.5f).Bold().FontColor(FiyatFarkiFg);
                    if (fiyatFarkiVar)
                        col.Item().Text("FİYAT FARKI: Daha önce sevk edilmiş malın fiyat düzeltmesidir; stok miktarını değiştirmez.")
                            .FontSize(7.5f).Bold().FontColor(FiyatFarkiFg);
                    col.Item().PaddingTop(2).Row(r =>
                    {
                        r.RelativeItem().Text("Oluşturma: " + olusturma).FontSize(8.5f).FontColor(AltColor);
                        r.RelativeItem().AlignRight().Text(tt =>
                        {
                            tt.Span("Sayfa ").FontSize(8.5f).FontColor(AltColor);
                            // Only the current page number is printed, with no total page count.
                            tt.CurrentPageNumber().FontSize(8.5f).FontColor(AltColor);
                        });
                    });
                });
            });
        });

        // Renders the whole document in memory and returns the PDF bytes.
        return belge.GeneratePdf();
    }

    /// <summary>
    /// Returns a name without an extension. Blank codes become "cari", and each invalid file-name
    /// character becomes '_', so "AB/12" gives "Ekstre AB_12".
    /// </summary>
    public static string DosyaAdi(string cariKod)
    {
        var temiz = string.IsNullOrWhiteSpace(cariKod) ? "cari" : cariKod.Trim();
        foreach (var k in Path.GetInvalidFileNameChars()) temiz = temiz.Replace(k, '_');
        return "Ekstre " + temiz;
    }

    private static string Bos(string? s, string yedek) =>
        string.IsNullOrWhiteSpace(s) ? yedek : s.Trim();

    /// <summary>
    /// The leading spaces separate the badge from the preceding text, and the background colour
    /// covers those spaces as well.
    /// </summary>
    private static void Rozet(TextDescriptor tt, string etiket, string yazi, string zemin) =>
        tt.Span("  " + etiket + " ").Bold().FontSize(7).FontColor(yazi).BackgroundColor(zemin);

    /// <summary>
    /// Values of zero or below print as a grey "0", so this cell never shows a sign.
    /// </summary>
    private static void TutarHucresi(TableDescriptor t, decimal deger, string renk)
    {
        if (deger > 0) t.Cell().Element(Hucre).AlignRight().Text(Tutar(deger)).Bold().FontColor(renk);
        else t.Cell().Element(Hucre).AlignRight().Text("0").FontColor(SifirGri);
    }

    /// <summary>
    /// Keeps the sign: positive balances use the debit colour, negative ones use the credit colour
    /// with a minus, and zero is printed unstyled.
    /// </summary>
    private static void BakiyeHucresi(TableDescriptor t, decimal bakiye)
    {
        var cont = t.Cell().Element(Hucre).AlignRight();
        var metin = Tutar(bakiye);
        if (bakiye > 0) cont.Text(metin).Bold().FontColor(BorcKirmizi);
        else if (bakiye < 0) cont.Text(metin).Bold().FontColor(AlacakYesil);
        else cont.Text(metin);
    }

    /// <summary>
    /// Styles header cells, adding a background, a thin bottom rule, padding and bold text.
    /// </summary>
    private static IContainer BaslikHucre(IContainer c) =>
        c.Background(HeaderBg).BorderBottom(0.5f).BorderColor(CizgiColor)
            .PaddingVertical(3).PaddingHorizontal(4)
            .DefaultTextStyle(x => x.Bold());

    /// <summary>
    /// Body cells get the same thin bottom rule with slightly less vertical padding than the
    /// header.
    /// </summary>
    private static IContainer Hucre(IContainer c) =>
        c.BorderBottom(0.5f).BorderColor(CizgiColor).PaddingVertical(2).PaddingHorizontal(4);
}
