/*
 * Builds a PDF of an account's open (undelivered) order lines and returns it as bytes. Rows are
 * grouped into orders by series and number, and each order gets a coloured band followed by its
 * numbered item rows. Below the table come the grand total of all open amounts and two explanatory
 * notes, with a repeating header and footer on each page. The brand logo is read from disk once
 * and cached in static fields. The optional customer logo is passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services;

/// <summary>"Henüz teslim edilmemiş mi?" cari sorusunun cevabı — açık (teslim edilmemiş) kalem bakiyesini gösteren PDF.</summary>
public static class BekleyenSiparisPdf
{
    /// <summary>
    /// HeaderBg fills the header cells in BaslikHucre, and CizgiColor draws the thin bottom border
    /// of both header and data cells.
    /// </summary>
    private const string HeaderBg      = "#F0F0F0";
    private const string CizgiColor    = "#E5E7EB";
    /// <summary>Logo altı ve aralık bilgisi gri tonu.</summary>
    private const string AltColor      = "#888888";
    /// <summary>
    /// FirmaYesil is used both for the left border of each order band and for the grand total
    /// amount.
    /// </summary>
    private const string FirmaYesil    = "#1F9D3A";
    /// <summary>"Bekleyen" miktar vurgusu — kâğıt istifinin rengi (BekleyenIsArtiklarindaMiktar ile aynı).</summary>
    private const string BekleyenAmber = "#B45309";
    /// <summary>
    /// AcikTutarKoyu colours the document label in the band and each row's open amount.
    /// </summary>
    private const string AcikTutarKoyu = "#1F2937";
    /// <summary>Sipariş grup bandı (ekran Border ile aynı).</summary>
    private const string GrupBandBg    = "#EAF3EC";
    private const string GrupBilgiGri  = "#6B7280";
    private const string UrunKodGri    = "#9CA3AF";

    /// <summary>
    /// The static constructor runs before Uret first touches the class, so the QuestPDF license is
    /// already set when GeneratePdf is called.
    /// </summary>
    static BekleyenSiparisPdf()
    {
        QuestPDF.Settings.License = LicenseType.Community;
    }

    /// <summary>Sayı biçimi — Tr kültürü değişmezi; CA1304/CA1305 susturması <see cref="ValbeLia.Core.Util.Bicimler"/>'de (makinenin SİSTEM kültürüne bağımlı olmaz).</summary>
    private static string FmtTutar(decimal v) => v.ToString("#,##0.00", Bicim.Tr);
    /// <summary>
    /// Quantities keep up to three decimals and drop trailing zeros, so 12.5 prints as "12,5", 3 as
    /// "3" and 1234.5678 as "1.234,568".
    /// </summary>
    private static string FmtMiktar(decimal v) => v.ToString("#,##0.###", Bicim.Tr);
    /// <summary>
    /// The price format matches the amount format, with two fixed decimals.
    /// </summary>
    private static string FmtFiyat(decimal v) => v.ToString("#,##0.00", Bicim.Tr);

    /// <summary>
    /// Group order follows the first appearance of each order in satirlar, and rows keep their
    /// input order within a group. musteriLogo is drawn on the right at the size its Olcu gives.
    /// </summary>
    public static byte[] Uret(string cariUnvan, IReadOnlyList<BekleyenSiparis> satirlar,
        (byte[] Bytes, LogoOlcu.Olcu Olcu)? musteriLogo = null)
    {
        // The header shows the date only, while the footer creation stamp includes the time, both
        // formatted with the Tr culture.
        var bugun        = TrZaman.Bugun.ToString("dd.MM.yyyy", Bicim.Tr);
        var olusturma    = TrZaman.Simdi.ToString("dd.MM.yyyy HH:mm", Bicim.Tr);
        // An empty list gives 0, which prints as "₺0,00".
        var toplam       = satirlar.Sum(s => s.AcikTutar);
        var logo         = MarkaLogoBaytlari();
        /// <summary>Siparişe göre grupla — OpenAPI <c>seri+sira</c> = sipariş.</summary>
        var gruplar      = satirlar.GroupBy(s => $"{s.Seri}|{s.Sira}").ToList();

        // This only composes the layout; measuring and rendering happen later in GeneratePdf.
        var doc = Document.Create(container =>
        {
            container.Page(page =>
            {
                page.Size(PageSizes.A4);
                page.MarginVertical(25);
                page.MarginHorizontal(15);

                // Data cells override this 8.5 size with 10.5 in StokHucre.
                page.DefaultTextStyle(x => x.FontSize(8.5f).FontFamily("Calibri"));

                page.Header().Column(col =>
                {
                    /// <summary>Logo solda + başlık ortada (katmanlar — sütun başlığı <see cref="CariEkstrePdf"/> ile aynı ölçü).</summary>
                    col.Item().Layers(layers =>
                    {
                        // The primary layer sets the header height at 26, and both logos are drawn
                        // over it with heights that fit inside.
                        layers.PrimaryLayer().Height(26).AlignCenter().AlignMiddle().Text("BEKLEYEN SİPARİŞLER")
                              .Bold().FontSize(14);
                        // The brand logo is null when Assets/LogoBrand.png is missing or
                        // unreadable, and then only the title is drawn.
                        if (logo is not null)
                        {
                            layers.Layer().AlignLeft().AlignMiddle()
                                .MaxWidth(130).Height(24).Image(logo);
                        }
                        /// <summary>Müşteri logosu SAĞDA.</summary>
                        if (musteriLogo is { } ml)
                        {
                            // FitArea scales the customer image into the given box while keeping
                            // its aspect ratio.
                            layers.Layer().AlignRight().AlignMiddle()
                                .Height(ml.Olcu.Yukseklik).Width(ml.Olcu.Genislik)
                                .Image(ml.Bytes).FitArea();
                        }
                    });
                    col.Item().PaddingTop(4).AlignCenter().Text("Sayın  " + cariUnvan)
                       .Bold().FontSize(11);
                    col.Item().AlignCenter().Text("Düzenleme Tarihi: " + bugun).FontSize(10);
                    // This empty item only adds spacing below the header block.
                    col.Item().PaddingBottom(6);
                });

                page.Content().Column(col =>
                {
                    col.Item().Table(t =>
                    {
                        // The fixed columns total 254 points. On A4 (about 595 points wide) with
                        // 15-point side margins, the product column gets roughly 311 points.
                        t.ColumnsDefinition(c =>
                        {
                            c.ConstantColumn(20);  /// <summary>#</summary>
                            c.RelativeColumn();     /// <summary>Ürün</summary>
                            c.ConstantColumn(62);   /// <summary>Bekleyen</summary>
                            c.ConstantColumn(58);   /// <summary>Birim fiyat — Luca satırla değişebildiği için birim bazında, PDF'te miktardan ayrı</summary>
                            c.ConstantColumn(38);   /// <summary>İskonto</summary>
                            c.ConstantColumn(76);   /// <summary>Açık tutar</summary>
                        });
                        /// <summary>Başlık hizası: sayılar sağa.</summary>
                        t.Header(h =>
                        {
                            // These six header cells match the six columns defined above, and
                            // QuestPDF repeats the table header on each page.
                            h.Cell().Element(BaslikHucre).AlignRight().Text("#");
                            h.Cell().Element(BaslikHucre).Text("ÜRÜN");
                            h.Cell().Element(BaslikHucre).AlignRight().Text("BEKLEYEN");
                            h.Cell().Element(BaslikHucre).AlignRight().Text("B.FİYAT");
                            h.Cell().Element(BaslikHucre).AlignRight().Text("İSK%");
                            h.Cell().Element(BaslikHucre).AlignRight().Text("AÇIK TUTAR");
                        });

                        foreach (var grup in gruplar)
                        {
                            // The band's label and date come from the group's first row only.
                            var ilk      = grup.First();
                            var tarihStr = Bicim.Tarih(ilk.Tarih);
                            // With a date, the info reads like "   •  dd.MM.yyyy     3 kalem";
                            // with a null Tarih, Bicim.Tarih returns "" and only the item count
                            // remains.
                            var bilgi    = (tarihStr.Length == 0 ? "" : "   •  " + tarihStr)
                                           + $"     {grup.Count()} kalem";

                            // ColumnSpan(6) must equal the column count, or the band would not
                            // fill a full table row.
                            t.Cell().ColumnSpan(6).Background(GrupBandBg)
                             .BorderLeft(3).BorderColor(FirmaYesil)
                             .PaddingVertical(3).PaddingHorizontal(6)
                             .Text(tt =>
                             {
                                 tt.Span(ilk.BelgeGosterimi).FontSize(9.5f).Bold().FontColor(AcikTutarKoyu);
                                 tt.Span(bilgi).FontSize(8).FontColor(GrupBilgiGri);
                             });

                            // Numbering restarts at 1 for each order, so it is not document-wide.
                            var sira = 0;
                            foreach (var s in grup)
                            {
                                sira++;
                                // With BirimAdi "kg" and AcikMiktar 12.5, the quantity cell reads
                                // "12,5 kg"; with no unit, only the number is shown.
                                var birimStr = s.BirimAdi is null ? "" : " " + s.BirimAdi;

                                // Each item adds exactly six cells in column order, and the table
                                // fills rows left to right from them.
                                t.Cell().Element(StokHucre).AlignRight().Text(sira.ToString(Bicim.Tr));
                                t.Cell().Element(StokHucre).Text(tt =>
                                {
                                    // If both name and code exist, the name is shown with the code
                                    // in smaller grey parentheses; otherwise whichever one exists
                                    // is shown, or a dash if neither does.
                                    if (s.StokIsim is not null && s.StokKodu is not null)
                                    {
                                        tt.Span(s.StokIsim);
                                        tt.Span("  (" + s.StokKodu + ")").FontSize(9).FontColor(UrunKodGri);
                                    }
                                    else tt.Span(s.StokIsim ?? s.StokKodu ?? "—");
                                });
                                /// <summary>Kâğıt istifi ikonunun rengiyle aynı amber — "Bekleyen".</summary>
                                t.Cell().Element(StokHucre).AlignRight().Text(FmtMiktar(s.AcikMiktar) + birimStr)
                                 .Bold().FontColor(BekleyenAmber);
                                /// <summary>Kalemin brüt birim fiyatı (KDV hariç).</summary>
                                t.Cell().Element(StokHucre).AlignRight().Text(FmtFiyat(s.BirimFiyat));
                                // The discount text arrives already formatted, so it is printed
                                // as-is.
                                t.Cell().Element(StokHucre).AlignRight().Text(s.EfektifIskontoGosterimi);
                                t.Cell().Element(StokHucre).AlignRight().Text(FmtTutar(s.AcikTutar))
                                 .Bold().FontColor(AcikTutarKoyu);
                            }
                        }
                    });

                    // The grand total sits right-aligned in a 120-point slot below the table.
                    col.Item().PaddingTop(6).Row(r =>
                    {
                        r.RelativeItem().AlignRight().PaddingRight(8)
                            .Text("TOPLAM (KDV Dahil)").Bold().FontSize(10);
                        r.ConstantItem(120).AlignRight()
                            .Text("₺" + FmtTutar(toplam)).Bold().FontSize(11).FontColor(FirmaYesil);
                    });

                    /// <summary>Son not — B.Fiyat ve Açık Tutar'ın nasıl hesaplandığı.</summary>
                    col.Item().PaddingTop(8).Text("• B.Fiyat: KDV hariç brüt birim fiyat. İSK%: satıra uygulanan toplam iskonto oranı.")
                       .FontSize(8).FontColor(AltColor);
                    col.Item().Text("• Açık Tutar: iskonto düşülüp KDV eklenerek hesaplanan, henüz teslim edilmemiş tutardır. Bilgilendirme amaçlıdır, fatura yerine geçmez.")
                       .FontSize(8).FontColor(AltColor);
                });

                // The footer repeats on each page, with the creation time on the left and the
                // current page number on the right.
                page.Footer().Row(r =>
                {
                    r.RelativeItem().Text("Oluşturma: " + olusturma).FontSize(8.5f).FontColor(AltColor);
                    r.RelativeItem().AlignRight().Text(t =>
                    {
                        t.Span("Sayfa ").FontSize(8.5f).FontColor(AltColor);
                        t.CurrentPageNumber().FontSize(8.5f).FontColor(AltColor);
                    });
                });
            });
        });

        // Layout and rendering run here, so anything thrown inside the compose lambdas surfaces
        // from this call.
        return doc.GeneratePdf();
    }

    /// <summary>
    /// These static fields cache the brand logo for the life of the process.
    /// </summary>
    private static bool _logoDenendi;
    private static byte[]? _logoBytes;

    /// <summary>Uygulama klasöründeki <c>Assets/LogoBrand.png</c> — şirkete özel özelleştirme yolu; yoksa logo basılmaz.</summary>
    internal static byte[]? MarkaLogoBaytlari()
    {
        // Later calls return the cached result, including null, so a logo file added after the
        // first call is not picked up until restart.
        if (_logoDenendi) return _logoBytes;
        // The flag is set before the read, so a failed or missing read also counts as tried and is
        // not retried.
        _logoDenendi = true;

        try
        {
            // The path is resolved from the application's base directory, not the current working
            // directory.
            var dosya = Path.Combine(AppContext.BaseDirectory, "Assets", "LogoBrand.png");
            if (File.Exists(dosya)) _logoBytes = File.ReadAllBytes(dosya);
        }
        catch (IOException) { _logoBytes = null; }
        catch (UnauthorizedAccessException) { _logoBytes = null; }
        return _logoBytes;
    }

    /// <summary>
    /// Header cells get a grey background, a thin bottom line and bold text.
    /// </summary>
    private static IContainer BaslikHucre(IContainer c) => c
        .Background(HeaderBg)
        .BorderBottom(0.5f).BorderColor(CizgiColor)
        .PaddingVertical(3).PaddingHorizontal(4)
        .DefaultTextStyle(x => x.Bold());

    /// <summary>
    /// Data cells use the same thin bottom line with tighter vertical padding and larger text.
    /// </summary>
    private static IContainer StokHucre(IContainer c) => c
        .BorderBottom(0.5f).BorderColor(CizgiColor)
        .PaddingVertical(2).PaddingHorizontal(4)
        .DefaultTextStyle(x => x.FontSize(10.5f));
}
