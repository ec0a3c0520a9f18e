/*
 * Describes one POS bank option; every member is nullable, and TaksitNotu defaults to null.
 */
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

public sealed record PosBankaDto(
    int? Id,
    string? BankaKodu,
    string? BankaAdi,
    string? Altyapi,
    bool? Aktif,
    int? MaxTaksit,
    string? LogoUrl,
    bool? TekCekimVarsayilan,
    string? TaksitNotu = null);
