using System.Globalization;
using System.Text;

namespace ValbeLia.Core.Util;

/// <summary>
/// Türkçe harf farklarını yok sayan bellek içi arama: metin Türkçe kurala göre küçültülür,
/// aksanlar atılır (ç→c, ğ→g, ı/İ→i, ö→o, ş→s, ü→u, â→a …). Eşleşme parça içerme ile yapılır.
/// </summary>
public static class TurkceArama
{
    /// <summary>Arama için normalize edilmiş metin; null → "".</summary>
    public static string Normalize(string? s)
    {
        if (string.IsNullOrEmpty(s)) return string.Empty;
        // Decomposition splits a letter like ç into a base letter plus a non-spacing mark, and the
        // loop below drops the mark.
        var ayrik = s.ToLower(Bicimler.Tr).Normalize(NormalizationForm.FormD);
        var sb = new StringBuilder(ayrik.Length);
        foreach (var c in ayrik)
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark) continue;
            // Dotless ı has no decomposition, so the mark filter can't reach it and it is mapped
            // by hand.
            sb.Append(c == 'ı' ? 'i' : c);
        }
        return sb.ToString().Normalize(NormalizationForm.FormC);
    }

    /// <summary>Arama metnini normalize edip boşluklardan böler; boş metinde boş dizi.</summary>
    public static string[] Parcala(string? arama)
        => Normalize(arama).Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>Her parça normalize edilmiş indeksin içinde geçiyor mu?</summary>
    public static bool IcerirHepsi(string indeks, string[] parcalar)
    {
        foreach (var p in parcalar)
        {
            // Ordinal comparison is enough only because the index and every part both come from
            // Normalize. An empty part list matches every index.
            if (!indeks.Contains(p, StringComparison.Ordinal)) return false;
        }
        return true;
    }
}
