/*
 * Immutable positional record holding one row of data with every property nullable, so a missing
 * value stays null instead of taking a default.
 */
using System;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>
/// Only Uid has a default, so callers can leave it out; every other argument must be passed in
/// order.
/// </summary>
public sealed record BekleyenSiparisDto(
    string? Seri,
    int? Sira,
    int? SatirNo,
    DateTime? Tarih,
    string? BelgeNo,
    string? CariKodu,
    string? CariUnvan,
    string? StokKodu,
    string? StokIsim,
    string? BirimAdi,
    decimal? Miktar,
    decimal? TeslimMiktar,
    decimal? AcikMiktar,
    decimal? BirimFiyat,
    decimal? KdvOrani,
    decimal? AcikTutar,
    Guid? Uid = null
);
