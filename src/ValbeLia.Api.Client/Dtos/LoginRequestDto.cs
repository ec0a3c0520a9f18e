/*
 * Login request body whose attributes fix the PascalCase JSON names regardless of naming policy;
 * AppId is optional.
 */
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

public sealed record LoginRequestDto(
    [property: JsonPropertyName("KullaniciAdi")] string KullaniciAdi,
    [property: JsonPropertyName("Sifre")] string Sifre,
    [property: JsonPropertyName("AppId")] string? AppId = null);
