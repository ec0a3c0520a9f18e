using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>Client SDK'da stok bazlı indirimli fiyat sorgusu sonucu.</summary>
public sealed record UrunFiyatDto(
    string StokKod,
    string StokIsim,
    string BirimAdi,
    decimal? BirimFiyat,
    decimal? KdvOrani,
    decimal? BrutFiyat = null,
    List<decimal>? IskontoOranlari = null,
    string? Birim2Ad = null,
    decimal? Birim2Carpan = null,
    string? Birim3Ad = null,
    decimal? Birim3Carpan = null);
