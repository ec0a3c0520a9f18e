using System;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>Gelen taslak (henüz kesinleşmemiş) fatura satırı.</summary>
public sealed record TaslakFaturaDto(
    string? CariKod,
    string? Uuid,
    string? BelgeNo,
    DateTime? BelgeTarihi,
    string? FaturaTuru,
    decimal? Tutar,
    string? DovizKodu);
