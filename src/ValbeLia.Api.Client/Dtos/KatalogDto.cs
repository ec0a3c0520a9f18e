/*
 * Describes one catalog entry in JSON, with JsonPropertyName mapping each positional parameter to
 * a lower-camel-case wire name.
 */
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>
/// BoyutByte may be null, and OnizlemeUrl falls back to null when omitted.
/// </summary>
public sealed record KatalogDto(
    [property: JsonPropertyName("id")] string Id,
    [property: JsonPropertyName("ad")] string Ad,
    [property: JsonPropertyName("kategori")] string Kategori,
    [property: JsonPropertyName("versiyon")] string Versiyon,
    [property: JsonPropertyName("dosyaUrl")] string DosyaUrl,
    [property: JsonPropertyName("boyutByte")] long? BoyutByte,
    [property: JsonPropertyName("onizlemeUrl")] string? OnizlemeUrl = null);
