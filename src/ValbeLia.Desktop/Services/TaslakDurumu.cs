using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

/// <summary>Taslak sonuc — Faturalar null iken sonuc henuz gelmedi;
/// Sonuclandi true iken sonuc (basarili ya da hatali) gelmistir.</summary>
public sealed record TaslakDurumu(
    IReadOnlyList<TaslakFatura> Faturalar,
    bool Sonuclandi)
{
    /// <summary>
    /// Shared initial state with no invoices and no result; Temizle returns to it.
    /// </summary>
    public static readonly TaslakDurumu Baslangic = new(null, false);
}
