namespace ValbeLia.Core.Models;

/// <summary>
/// Acquirer'da tutulan bir ödemenin sanal pos durum sorgusunun normalize sonucu.
/// Koda dağıtılmış string kıyasları yerine tipli okunur. <see cref="Durum"/> salt-okunur seviyedir;
/// <c>BASARILI</c> ödemenin tamamlandığını gösterir.
/// </summary>
public sealed record PosOdemeDurumSorgu(
    string OrderId,
    string Durum,
    string? Mesaj,
    // dönen ödenen tutar
    decimal Tutar,
    // dönen taksit sayısı
    int Taksit,
    // dönen kart son 4 hanesi
    string? KartSon4,
    // dönen banka provizyon kodu
    string? BankaAuthCode)
{
    /// <summary>Ödeme tamamlandı mı (<c>Durum == BASARILI</c>)?</summary>
    public bool BasariliMi => Durum == PosDurum.Basarili;
}
