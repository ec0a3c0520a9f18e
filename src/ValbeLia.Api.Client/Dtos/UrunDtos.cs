using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>Client SDK'da tip-güvenli tüketim için tam boy ürün DTO'su.</summary>
public sealed record UrunDto(
    string Kod,
    string Isim,
    string Birim,
    string? Birim2Ad = null,
    decimal? Birim2Carpan = null,
    string? Birim3Ad = null,
    decimal? Birim3Carpan = null);

/// <summary>
/// Version and Items both default to null, so a missing list stays null rather than empty.
/// </summary>
public sealed record UrunListeDto(
    string? Version = null,
    List<UrunDto>? Items = null);
