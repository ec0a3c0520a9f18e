using System.Globalization;

namespace ValbeLia.Core.Models;

/// <summary>
/// Sipariş gönderiminden dönen tek satırlık sonuç.
/// </summary>
public sealed record SiparisSonucu(
    string Seri,
    int Sira,
    int SatirSayisi,
    decimal GenelToplam)
{
    /// <summary>"{Seri}-{Sira}"; Seri boşsa yalnız Sira.</summary>
    public string BelgeNo => Seri.Length <= 0 ? Sira.ToString(CultureInfo.InvariantCulture) : $"{Seri}-{Sira}";
}
