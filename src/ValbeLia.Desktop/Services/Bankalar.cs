using System.Collections.Generic;
using System.Linq;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// IBAN eklerken önerilen banka adları; yazılan metne göre Türkçe harf
/// farkı gözetmeden süzülür.
/// </summary>
public static class Bankalar
{
    public static IReadOnlyList<string> Liste { get; } =
    [
        "AKBANK",
        "ALBARAKA",
        "ANADOLUBANK",
        "DENİZBANK",
        "EMLAK KATILIM",
        "FİBABANK",
        "FİNANSBANK",
        "GARANTİ",
        "HALKBANK",
        "İŞ BANKASI",
        "KUVEYTTÜRK",
        "ŞEKERBANK",
        "TEB",
        "VAKIFBANK",
        "YAPIKREDİ",
        "ZİRAAT",
        "ZİRAAT KATILIM",
    ];

    /// <summary>Metnin bütün parçalarını içeren bankalar; metin boşsa liste.</summary>
    public static IReadOnlyList<string> Ara(string? metin)
    {
        var parcalar = TurkceArama.Parcala(metin);
        // Null, empty or whitespace-only text yields no parts and returns the full list instance
        // itself.
        if (parcalar.Length == 0) return Liste;
        // Each bank name is normalized so Turkish letters compare alike. A bank must contain every
        // part: "ziraat" keeps both ZİRAAT entries, and "ziraat kat" keeps only ZİRAAT KATILIM.
        return Liste.Where(b => TurkceArama.IcerirHepsi(TurkceArama.Normalize(b), parcalar)).ToList();
    }
}
