namespace ValbeLia.Core.Models;

/// <summary>
/// Bir ekstre satırı: ya resmi bir <see cref="CariHareket"/>, ya da henüz
/// faturalanmamış bir <see cref="TaslakFatura"/>; yanında o satırdaki bakiye.
/// </summary>
public readonly record struct EkstrePdfSatiri(CariHareket Hareket, TaslakFatura Bekleyen, decimal Bakiye, bool BakiyeyeGirdi)
{
    /// <summary>Bu satır henüz servis edilmemiş bir taslak mı.</summary>
    public bool BekleyenMi => Bekleyen is not null;
}
