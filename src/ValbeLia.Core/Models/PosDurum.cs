namespace ValbeLia.Core.Models;

/// <summary>
/// POS ödeme durum kodları (BASARILI / BEKLIYOR_3D / HATA / …).
/// </summary>
public static class PosDurum
{
    /// <summary>
    /// BasarisizBaslik matches these values exactly and case-sensitively. Lowercase codes, null,
    /// Hazirlandi, Bekliyor3D, Basarili and Iade all get the generic "Ödeme Tamamlanamadı" title.
    /// </summary>
    public const string Hazirlandi = "HAZIRLANDI";
    public const string Bekliyor3D = "BEKLIYOR_3D";
    public const string Basarili = "BASARILI";
    public const string Hata = "HATA";
    public const string Reddedildi = "REDDEDILDI";
    public const string Iptal = "IPTAL";
    public const string Iade = "IADE";
    public const string Timeout = "TIMEOUT";

    /// <summary>
    /// Başarısız bir ödemenin sonucu gösterilirken kullanılan insan dostu
    /// Türkçe başlık (<see cref="Reddedildi"/>, <see cref="Iptal"/>,
    /// <see cref="Timeout"/> ve <see cref="Hata"/> ayrı ayrı, bilinmeyen her
    /// şey tek bir jenerik başlıkla gösterilir).
    /// </summary>
    public static string BasarisizBaslik(string? durum) => durum switch
    {
        Reddedildi => "Ödeme Reddedildi",
        Iptal => "Ödeme İptal Edildi",
        Timeout => "Süre Aşımı",
        Hata => "Ödeme Alınamadı",
        _ => "Ödeme Tamamlanamadı"
    };
}
