/*
 * Customer account row from the API; every field may be null.
 */
namespace ValbeLia.Api.Client.Dtos;

public sealed record MusteriCariDto(
    string? Kod,
    string? Unvan,
    decimal? Bakiye);
