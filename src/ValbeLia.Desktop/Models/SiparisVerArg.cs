using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Models;

/// <summary>
/// Sepetten “Sipariş ver” gezinim argümanı; siparişe dönüşecek kalemleri taşır.
/// </summary>
public sealed record SiparisVerArg(IReadOnlyList<SepetIstegi> Kalemler);
