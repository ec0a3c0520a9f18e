/*
 * Immutable record for a single entry whose properties are all nullable, so an absent value stays
 * null.
 */
using System;

namespace ValbeLia.Api.Client.Dtos;

public sealed record MusteriKartOdemeDto(
    string? Seri,
    int? Sira,
    DateTime? Tarih,
    string? CariKod,
    string? BankaAdi,
    decimal? Tutar,
    int? Taksit,
    string? Aciklama,
    int? KalemSayisi,
    bool? AppMakbuzu,
    string? KartSon4
);
