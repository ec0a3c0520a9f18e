/*
 * Every parameter defaults to null, so callers can set any subset by name.
 */
using System;

namespace ValbeLia.Api.Client.Dtos;

public sealed record TeklifDto(
    string Seri = null,
    int? Sira = null,
    DateTime? Tarih = null,
    int? SatirSayisi = null,
    decimal? GenelToplam = null,
    string Durum = null
);
