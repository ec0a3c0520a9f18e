using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Stok kartı (ürün).
/// </summary>
/// <param name="Kod">Stok kodu.</param>
/// <param name="Isim">Ürün adı.</param>
/// <param name="Birim">Baz birim.</param>
/// <param name="Birim2Ad">İkinci birimin adı; yoksa null.</param>
/// <param name="Birim2Carpan">İkinci birimin çarpanı.</param>
/// <param name="Birim3Ad">Üçüncü birimin adı; yoksa null.</param>
/// <param name="Birim3Carpan">Üçüncü birimin çarpanı.</param>
public sealed record Urun(
    string Kod,
    string Isim,
    string Birim,
    string? Birim2Ad,
    decimal Birim2Carpan,
    string? Birim3Ad,
    decimal Birim3Carpan)
{
    // AramaIndeksi — bellek içi arama için kod ve ismin normalize edilmiş,
    // boşlukla birleştirilmiş hâli; nesne oluşturulurken bir kez hesaplanır.
    public string AramaIndeksi { get; } = AramaIndeksiKur(Kod, Isim);

    /// <summary>
    /// Unlike StokHareket, empty parts are not skipped. The space is always added, so an empty code
    /// still leaves a leading space before the name.
    /// </summary>
    private static string AramaIndeksiKur(string kod, string isim)
    {
        var sb = new System.Text.StringBuilder();
        sb.Append(ValbeLia.Core.Util.TurkceArama.Normalize(kod));
        sb.Append(' ');
        sb.Append(ValbeLia.Core.Util.TurkceArama.Normalize(isim));
        return sb.ToString();
    }

    /// <summary>Bu üründe ikinci veya üçüncü birim var mı?</summary>
    public bool CokluBirimVar => Birim2Ad != null || Birim3Ad != null;
}
