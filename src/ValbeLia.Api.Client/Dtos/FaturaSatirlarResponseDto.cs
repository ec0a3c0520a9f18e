/*
 * Immutable response record pairing a list of FaturaSatirDto rows with nullable count and total
 * fields.
 */
using System.Collections.Generic;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>
/// Satirlar is the only non-nullable parameter; the last six default to null, so callers may omit
/// them.
/// </summary>
public sealed record FaturaSatirlarResponseDto(
    int? SatirSayisi,
    decimal? ToplamTutar,
    decimal? ToplamKdv,
    decimal? GenelToplam,
    List<FaturaSatirDto> Satirlar,
    bool? OrijinalVar = null,
    bool? KendiPdfVar = null,
    string? CariKodu = null,
    string? CariUnvan = null,
    string? SrmrkKodu = null,
    string? SrmrkIsim = null);
