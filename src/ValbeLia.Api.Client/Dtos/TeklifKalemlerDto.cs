/*
 * Holds an optional quote header and its line items; both default to null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

public sealed record TeklifKalemlerDto(
    TeklifDto? Baslik = null,
    List<TeklifKalemDto>? Satirlar = null);
