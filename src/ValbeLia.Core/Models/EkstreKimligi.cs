namespace ValbeLia.Core.Models;

/// <summary>
/// Cari kodu ile temizlenmiş merkez kodundan oluşan ekstre anahtarı.
/// </summary>
public readonly record struct EkstreKimligi(string CariKod, string? MerkezKodu)
{
    /// <summary>
    /// A null cari kod becomes an empty string.
    /// </summary>
    public static EkstreKimligi Of(string? cariKod, string? merkezKodu)
        => new(cariKod?.Trim() ?? string.Empty, MerkezReddi.Temizle(merkezKodu));
}
