namespace ValbeLia.Core.Util;

/// <summary>Stok görselinin sunucudaki göreli adresi; aynı zamanda önbellek anahtarıdır.</summary>
public static class StokResimYolu
{
    private const string Onek = "stok-resim/";

    /// <summary>
    /// "stok-resim/{kod}?v={damga}"; damga görsel değiştikçe değişir. Kod ya da damga boşsa
    /// (ürünün görseli yok) null.
    /// </summary>
    public static string? Goreli(string? stokKodu, string? resimDamga)
    {
        if (string.IsNullOrWhiteSpace(stokKodu) || string.IsNullOrWhiteSpace(resimDamga)) return null;
        // Both parts are trimmed and escaped, so " A1" and "A1" give one cache key, and a '/' or
        // '?' inside the code stays within its own segment.
        return $"{Onek}{Uri.EscapeDataString(stokKodu.Trim())}?v={Uri.EscapeDataString(resimDamga.Trim())}";
    }
}
