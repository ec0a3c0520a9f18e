namespace ValbeLia.Core.Models;

/// <summary>
/// Bir teklif/sipariş belgesindeki satır (ürün, miktar, fiyat).
/// </summary>
/// <param name="StokKod">Stok kodu.</param>
/// <param name="StokIsim">Ürün adı.</param>
/// <param name="Miktar">Satır miktarı.</param>
/// <param name="Birim">Birim adı.</param>
/// <param name="BirimFiyat">Birim fiyat.</param>
/// <param name="SatirToplam">Satır toplamı.</param>
public sealed record TeklifKalemi(
    string StokKod,
    string StokIsim,
    decimal Miktar,
    string Birim,
    decimal BirimFiyat,
    decimal SatirToplam);
