using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Portaldaki bir ürün kataloğu (PDF). <see cref="Versiyon"/> değişince yerel kopya güncel sayılmaz.
/// </summary>
public sealed record Katalog(
    string Id,
    string Ad,
    string Kategori,
    string Versiyon,
    string DosyaUrl,
    long BoyutByte,
    string? OnizlemeUrl)
{
    /// <summary>Dosya boyutu etiketi ("12,5 MB" gibi).</summary>
    public string BoyutMetni
    {
        get
        {
            // Thresholds are strictly greater-than, so exactly 1048576 bytes shows as "1024 KB".
            // Example: 1572864 bytes gives "1,5 MB". The comma comes from Turkish formatting.
            if (BoyutByte > 1073741824L)
            {
                return $"{(BoyutByte / 1073741824.0).ToString("0.#", Bicimler.Tr)} GB";
            }
            return BoyutByte > 1024 * 1024
                ? $"{(BoyutByte / (1024.0 * 1024)).ToString("0.#", Bicimler.Tr)} MB"
                : $"{(BoyutByte / 1024.0).ToString("0.#", Bicimler.Tr)} KB";
        }
    }
}
