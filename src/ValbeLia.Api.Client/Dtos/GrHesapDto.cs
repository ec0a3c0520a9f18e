/*
 * Record whose three nullable amounts keep missing values as null, not zero.
 */
namespace ValbeLia.Api.Client.Dtos;

public sealed record GrHesapDto(
    string GrCariKod,
    string SrmrkKodu,
    string GosterimAdi,
    decimal? Borc,
    decimal? Alacak,
    decimal? Bakiye);
