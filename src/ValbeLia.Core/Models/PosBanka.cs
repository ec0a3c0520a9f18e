namespace ValbeLia.Core.Models;

/// <summary>
/// 3DS kart POS ile çekim yapılan bankanın vitrin meta verisi (logo, maksimum taksit).
/// </summary>
/// <param name="Id">Satır benzersiz Id'si.</param>
/// <param name="BankaKodu">Banka kodu.</param>
/// <param name="BankaAdi">Ad.</param>
/// <param name="Aktif">Aktif mi.</param>
/// <param name="MaxTaksit">Çekime izin verilen maksimum taksit sayısı.</param>
/// <param name="LogoUrl">Vitrin logo yolu.</param>
/// <param name="TekCekimVarsayilan">Tek çekim varsayılan mı.</param>
/// <param name="TaksitNotu">Vitrinde taksitli çekim satırına eklenen açıklama notu.</param>
public sealed record PosBanka(
    int Id,
    string BankaKodu,
    string BankaAdi,
    bool Aktif,
    int MaxTaksit,
    string LogoUrl,
    bool TekCekimVarsayilan,
    string? TaksitNotu = null);

/// <summary>
/// Taksit politikasının tek noktası: taksit, kart taksitlendirilebiliyorsa taksidin istendiği
/// acquirer'ın tavanına göre atanır; aksi halde "Tek çekim" (1).
/// </summary>
public static class PosTaksit
{
    /// <summary>Taksit tavanı <paramref name="taksitAcquirer"/>'dan gelir; bilinmiyorsa 1.</summary>
    public static int EtkinTavan(PosBanka? taksitAcquirer, bool kartTaksitYapilabilir) =>
        kartTaksitYapilabilir ? Math.Max(taksitAcquirer?.MaxTaksit ?? 1, 1) : 1;

    /// <summary>Banka nedeni; taksitli yol uygulanmıyorsa boş.</summary>
    public static string? Not(PosBanka? taksitAcquirer, bool kartTaksitYapilabilir) =>
        kartTaksitYapilabilir ? taksitAcquirer?.TaksitNotu : null;
}
