using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Data;

/// <summary>
/// Uygulama ömrü boyunca tek örnek (singleton).
/// Bekleyen son kart ödeme isteğini yalnızca bellekte tutar. Al çağrısında istek
/// her durumda silinir; yalnızca POS ayarı ve tutar eşleşirse geri döndürülür.
/// </summary>
public sealed class KartOdemeGecici : IKartOdemeGecici
{
    private KartOdemeIstegi? _bekleyen;

    /// <summary>
    /// A new request replaces any pending one without notice.
    /// </summary>
    public void Koy(KartOdemeIstegi istek)
        => Interlocked.Exchange(ref _bekleyen, istek);

    public KartOdemeIstegi? Al(int bankaPosAyarId, decimal tutar)
    {
        // The request is taken out before the checks, so it is single-use. If the POS setting or
        // the amount differs it is still discarded, and a second Al returns null.
        var istek = Interlocked.Exchange(ref _bekleyen, null);
        if (istek is null) return null;
        if (istek.BankaPosAyarId != bankaPosAyarId) return null;
        if (istek.Tutar != tutar) return null;
        return istek;
    }

    public void Temizle() => Interlocked.Exchange(ref _bekleyen, null);
}
