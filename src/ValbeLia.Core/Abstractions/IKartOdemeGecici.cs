using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IKartOdemeGecici
{
    /// <summary>
    /// Al matches on a decimal tutar, so amounts are compared exactly, without binary rounding.
    /// </summary>
    void Koy(KartOdemeIstegi istek);

    /// <summary>Eşleşen istek varsa döner; yoksa null.</summary>
    KartOdemeIstegi? Al(int bankaPosAyarId, decimal tutar);

    /// <summary>
    /// Temizle takes no key, so it is not scoped to a single request.
    /// </summary>
    void Temizle();
}
