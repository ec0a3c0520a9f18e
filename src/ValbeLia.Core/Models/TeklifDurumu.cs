using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

// Teklif durumları; ekranda gösterilecek etiketler ve ham durum metninden
// çeviri.
public enum TeklifDurumu { Bekliyor, SiparisOldu, Tamamlandi, Kapandi, Diger }

public static class TeklifDurumuExtensions
{
    /// <summary>
    /// Diger and any value not listed show as "Bekliyor".
    /// </summary>
    public static string Etiket(this TeklifDurumu d) => d switch
    {
        TeklifDurumu.Bekliyor => "Bekliyor",
        TeklifDurumu.SiparisOldu => "Siparişe Dönüştü",
        TeklifDurumu.Tamamlandi => "Tamamlandı",
        TeklifDurumu.Kapandi => "Kapandı",
        _ => "Bekliyor",
    };

    // Ham durum metni Türkçe kurallarla normalize edilir ve yalnız harf/rakam
    // bırakılarak eşlenir; büyük/küçük harf ve noktalama farkı sonucu
    // değiştirmez. Tanınmayan değer Bekliyor sayılır.
    public static TeklifDurumu Cevir(this string? ham)
    {
        // Only letters and digits survive, so spacing and punctuation differences collapse to one
        // key. Cevir never returns Diger. Anything unmatched becomes Bekliyor.
        var s = new string(TurkceArama.Normalize(ham)
            .Where(char.IsLetterOrDigit).ToArray());
        return s switch
        {
            "bekliyor" => TeklifDurumu.Bekliyor,
            "siparisoldu" or "siparisedondu" or "siparis" => TeklifDurumu.SiparisOldu,
            "tamamlandi" => TeklifDurumu.Tamamlandi,
            "kapandi" or "kapali" => TeklifDurumu.Kapandi,
            _ => TeklifDurumu.Bekliyor,
        };
    }
}
