/*
 * Holds the company's own address, tax and contact details as an immutable record and derives
 * display strings from them, dropping blank fields; PaylasilacakMetin reuses IlceIl as its third
 * line.
 */
namespace ValbeLia.Core.Models;

/// <summary>
/// Bağlı bulunduğum firmanın kendisi — adres, vergi ve iletişim bilgileri.
/// </summary>
public sealed record FirmaBilgisi(
    string? Kod,
    string? Unvan,
    string? Adres,
    string? Ilce,
    string? Il,
    string? VergiDairesi,
    string? VergiNo,
    string? Telefon,
    string? EPosta,
    bool Duzenlenebilir = true)
{
    public string? IlceIl
    {
        get
        {
            // Blank or whitespace-only parts are dropped, so Ilce "Kadıköy" with Il null gives
            // "Kadıköy" alone, and both blank give null rather than an empty string.
            var parcalar = new[] { Ilce, Il }.Where(p => !string.IsNullOrWhiteSpace(p)).ToArray();
            return parcalar.Length != 0 ? string.Join(" / ", parcalar) : null;
        }
    }

    /// <summary>Paylaşım için satırlara bölünmüş metin.</summary>
    public string? PaylasilacakMetin => string.Join(
        Environment.NewLine,
        new[]
            {
                Unvan, Adres, IlceIl,
                VergiDairesi is null ? null : "Vergi Dairesi: " + VergiDairesi,
                VergiNo is null ? null : "Vergi No: " + VergiNo,
                Telefon is null ? null : "Tel: " + Telefon,
                EPosta,
            }
            .Where(x => !string.IsNullOrWhiteSpace(x)));
}
