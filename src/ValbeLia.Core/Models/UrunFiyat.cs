namespace ValbeLia.Core.Models;

using System.Collections.Generic;
using ValbeLia.Core.Util;

/// <summary>
/// Fiyat listesinde bir stoğun o seviyedeki fiyatı + KDV + 3 birim seçeneği tek satırda.
/// <see cref="IskontoOranlari"/> ile ISK-1-ISK-2 sırasındaki indirim zincirini okuyoruz.
/// </summary>
public sealed record UrunFiyat(
    string StokKod,
    string StokIsim,
    string BirimAdi,
    decimal BirimFiyat,
    decimal BrutFiyat,
    IReadOnlyList<decimal> IskontoOranlari,
    decimal KdvOrani,
    string Birim2Ad,
    decimal Birim2Carpan,
    string Birim3Ad,
    decimal Birim3Carpan)
{
    /// <summary>En az bir indirim var mı? UI'da "ISK-1-ISK-2" kolonunu göster/gizle için.</summary>
    public bool IskontoVar => SiparisSatirHesap.IskontoVar(IskontoOranlari);

    /// <summary>KDV dahil birim fiyat — yalnızca okuma için.</summary>
    public decimal KdvliBirimFiyat => BirimFiyat * (1m + KdvOrani / 100m);
}
