using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Bir fatura ya da fiş kalemi.
/// </summary>
public sealed record FaturaSatir(
    string SatirGuid,
    int EvrakTip,
    string StokKodu,
    string Isim,
    decimal Miktar,
    string Birim,
    decimal BirimFiyat,
    decimal BrutTutar,
    decimal IskontoToplamTutar,
    decimal NetTutar,
    decimal GenelTutar,
    decimal Iskonto1Oran,
    decimal Iskonto2Oran,
    decimal Iskonto3Oran,
    decimal Iskonto4Oran,
    decimal KdvOrani,
    decimal KdvTutar,
    string Aciklama,
    string? ResimDamga = null)
{
    /// <summary>
    /// EvrakTip 1 veya 4 olan kalemler cariyi borçlandırır.
    /// </summary>
    public bool CariBorcMu => EvrakTip is 1 or 4;

    /// <summary>
    /// This is recomputed on every read and not cached. A null ResimDamga is passed straight to
    /// StokResimYolu.Goreli, and any non-null relative path counts as having an image.
    /// </summary>
    public bool ResimVar => StokResimYolu.Goreli(StokKodu, ResimDamga) is not null;

    /// <summary>Yalnız oranı dolu olan iskontolar (1-4 arası).</summary>
    public IReadOnlyList<decimal> IskontoOranlari =>
        new decimal[] { Iskonto1Oran, Iskonto2Oran, Iskonto3Oran, Iskonto4Oran }
            .Where(o => o > 0)
            .ToList();

    /// <summary>Ekranda gösterilecek iskonto özeti; oranlar "+" ile birleşir, başa "%" gelir.</summary>
    public string IskontoOzeti => IskontoOranlari.Count == 0
        ? string.Empty
        : "%" + string.Join("+", IskontoOranlari.Select(FaturaKalemleri.OranMetni));

    /// <summary>Eşleştirme için normalize edilmiş birleşik metin; <see cref="TaslakFatura.AramaIndeksi"/> ile aynı rolde.</summary>
    public string AramaIndeksi { get; } = TurkceArama.Normalize(string.Join(" ",
        new[] { Isim, StokKodu, Aciklama }.Where(p => !string.IsNullOrWhiteSpace(p))));
}
