namespace ValbeLia.Core.Models;

/// <summary>
/// Bir kredi kartı çekimi için kart bilgilerini taşıyan istek. Metne
/// çevrilirken kart numarasının yalnızca son 4 hanesi gösterilir,
/// son kullanma tarihi ve CVV2 gizlenir.
/// </summary>
public sealed record KartOdemeIstegi(
    int BankaPosAyarId,
    string CariKod,
    decimal Tutar,
    int Taksit,
    string KartSahibi,
    string Pan,
    string Expiry,
    string Cvv2)
{
    /// <summary>
    /// Pan values that are null or shorter than 4 characters print as just "***", because Pan[^4..]
    /// would throw on them.
    /// </summary>
    public override string ToString() =>
        $"KartOdemeIstegi(BankaPosAyarId={BankaPosAyarId}, CariKod={CariKod}, " +
        $"Tutar={Tutar}, Taksit={Taksit}, KartSahibi={KartSahibi}, " +
        $"Pan=***{(Pan is { Length: >= 4 } ? Pan[^4..] : string.Empty)}, Expiry=***, Cvv2=***)";
}
