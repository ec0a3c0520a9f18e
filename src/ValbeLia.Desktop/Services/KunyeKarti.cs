/*
 * Renders a company identity card as a PNG image. Uret builds a QuestPDF document 540 points wide
 * whose height follows the content. The document holds an optional logo, the uppercased title, the
 * label/value rows from SatirlariHazirla and today's date. It is rasterized at 144 DPI, so each
 * point becomes two pixels and the card is 1080 pixels wide. Only the first generated image is
 * returned.
 */
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services;

public static class KunyeKarti
{
    private const float KartGenislikPt = 540f;

    private const int RasterDpi = 144;
    private const float Kenar = 36f;
    private const float LogoAlan = 37500f;
    private const float LogoMaxGenislik = 310f;
    private const float LogoMaxYukseklik = 130f;

    private readonly record struct Satir(string? Etiket, string Deger);

    /// <summary>
    /// Künye kartını PNG olarak üretir. Her satır (adres, il/ilçe, vergi dairesi,
    /// vergi no, telefon, e-posta) yalnız kendi değeri doluysa eklenir.
    ///
    /// Dönüş: PNG bayt dizisi, üretilemezse <see cref="Array.Empty{T}"/>.
    /// </summary>
    public static byte[] Uret(string unvan, FirmaBilgisi? bilgi,
        (byte[] Baytlar, LogoOlcu.Olcu Olcu)? musteriLogo = null)
    {
        // Runs before Document.Create, so the setup is in place before any document is built.
        QuestPdfLisans.Kur();
        var satirlar = SatirlariHazirla(bilgi);
        var tarih = TrZaman.Bugun.ToString("dd.MM.yyyy", Bicimler.Tr);

        var rapor = Document.Create(doc =>
        {
            doc.Page(page =>
            {
                // A continuous page grows to fit its content, so the whole card lands on one page
                // and one image.
                page.ContinuousSize(KartGenislikPt);
                page.Margin(Kenar);
                page.PageColor(Colors.White);
                page.DefaultTextStyle(t => t.FontFamily("Calibri").FontColor("#1F2937"));

                page.Content().Column(col =>
                {
                    if (musteriLogo is { } logo)
                    {
                        // The logo is boxed to its precomputed size. FitArea scales the image
                        // inside that box and keeps its aspect ratio.
                        col.Item().Width(logo.Olcu.Genislik)
                            .Height(logo.Olcu.Yukseklik)
                            .Image(logo.Baytlar).FitArea();
                        // An empty item with bottom padding adds 18 points of space below the
                        // logo.
                        col.Item().PaddingBottom(18);
                    }

                    // Upper-casing with the Turkish culture maps i to İ in the company title.
                    col.Item().Text(unvan.ToUpper(Bicimler.Tr)).FontSize(22)
                        .Bold().FontColor("#111827");

                    foreach (var satir in satirlar)
                    {
                        col.Item().PaddingTop(10).Column(blok =>
                        {
                            // Only the district/province row has no label, so it shows its value
                            // alone.
                            if (satir.Etiket is { } etiket)
                            {
                                blok.Item().Text(etiket).FontSize(13)
                                    .FontColor("#6B7280");
                            }

                            blok.Item().Text(satir.Deger).FontSize(16);
                        });
                    }

                    col.Item().PaddingTop(24).Text(tarih).FontSize(11)
                        .FontColor("#9CA3AF");
                });
            });
        });

        var ayarlar = new ImageGenerationSettings
        {
            ImageFormat = ImageFormat.Png,
            RasterDpi = RasterDpi,
        };
        // If no image is produced, this returns an empty array instead of null, so callers can
        // check the length.
        return rapor.GenerateImages(ayarlar).FirstOrDefault() ?? Array.Empty<byte>();
    }

    private static List<Satir> SatirlariHazirla(FirmaBilgisi? bilgi)
    {
        // The capacity of six matches the six fields that can become rows.
        var liste = new List<Satir>(6);
        if (bilgi is null)
        {
            return liste;
        }
        Ekle("Adres", bilgi.Adres);
        Ekle(null, bilgi.IlceIl);
        Ekle("Vergi Dairesi", bilgi.VergiDairesi);
        Ekle("Vergi No", bilgi.VergiNo);
        Ekle("Telefon", bilgi.Telefon);
        Ekle("E-Posta", bilgi.EPosta);
        return liste;

        void Ekle(string? etiket, string? deger)
        {
            // Blank or whitespace-only fields are left out, and kept values are trimmed.
            if (!string.IsNullOrWhiteSpace(deger))
            {
                liste.Add(new Satir(etiket, deger.Trim()));
            }
        }
    }
}
