/*
 * Immutable record of six strings and two nullable booleans that can stay unset.
 */
namespace ValbeLia.Api.Client.Dtos;

public sealed record PosBinSonucDto(
    string Bin,
    bool? Taninan,
    string BankaKod,
    string BankaAd,
    string KartTipi,
    string Marka,
    bool? TaksitYapilabilir,
    string LogoUrl);
