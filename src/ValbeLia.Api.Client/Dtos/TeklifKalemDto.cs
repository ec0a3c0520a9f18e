/*
 * Every parameter defaults to null; SatirToplam is stored as passed, never computed from Miktar or
 * BirimFiyat.
 */
namespace ValbeLia.Api.Client.Dtos;

public sealed record TeklifKalemDto(
    string StokKod = null,
    string StokIsim = null,
    decimal? Miktar = null,
    string Birim = null,
    decimal? BirimFiyat = null,
    decimal? SatirToplam = null
);
