/*
 * Wraps a list of MusteriKartOdemeDto rows with a nullable count and total; record equality
 * compares that list by reference.
 */
using System.Collections.Generic;

namespace ValbeLia.Api.Client.Dtos;

public sealed record MusteriKartOdemeListeDto(
    int? ToplamSayi,
    decimal? GenelToplam,
    List<MusteriKartOdemeDto> Kayitlar
);
