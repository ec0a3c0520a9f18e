namespace ValbeLia.Core.Util;

/// <summary>Uzun firma unvanını başlıkta gösterilebilir uzunluğa indirir.</summary>
public static class UnvanKisalt
{
    // Unvanlarda sık geçen uzun ekler ve yaygın kısaltmaları; sırayla denenir.
    private static readonly (string Uzun, string Kisa)[] Kisaltmalar =
    [
        ("ANONİM ŞİRKETİ", "A.Ş."),
        ("LİMİTED ŞİRKETİ", "LTD. ŞTİ."),
        ("SANAYİ", "SAN."),
        ("TİCARET", "TİC."),
    ];

    /// <summary>
    /// Boşluklar sadeleşir; <paramref name="max"/> karakteri aşan unvanda önce yaygın ekler kısaltılır,
    /// yine sığmazsa kelime sınırından kesilip "…" eklenir.
    /// </summary>
    public static string Kisalt(string unvan, int max)
    {
        var sonuc = string.Join(' ', (unvan ?? string.Empty).Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));
        foreach (var (uzun, kisa) in Kisaltmalar)
        {
            // Length is checked before each replacement, so a title that already fits keeps its
            // long forms.
            if (sonuc.Length <= max) return sonuc;
            sonuc = sonuc.Replace(uzun, kisa, ignoreCase: true, Bicimler.Tr);
        }
        if (sonuc.Length <= max) return sonuc;

        // max - 1 characters leave room for the one-character ellipsis. max must be at least 1
        // whenever the title is longer than max.
        var kesik = sonuc[..(max - 1)];
        var bosluk = kesik.LastIndexOf(' ');
        // A space right at the cut means the word ended there. Otherwise the cut backs up to the
        // last space, and a single long word is cut mid-word.
        if (sonuc[max - 1] != ' ' && bosluk > 0) kesik = kesik[..bosluk];
        return kesik.TrimEnd(' ', ',', '-') + "…";
    }
}
