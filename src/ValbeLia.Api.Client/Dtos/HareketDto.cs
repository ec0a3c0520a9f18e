/*
 * Record without JsonPropertyName attributes, so JSON keys follow its property names under the
 * serializer's naming policy; every value-typed field is nullable.
 */
using System;

namespace ValbeLia.Api.Client.Dtos;

public sealed record HareketDto(
    DateTime? Tarih,
    int? EvrakTip,
    string Seri,
    int? Sira,
    string BelgeNo,
    string Aciklama,
    decimal? Meblag,
    int? Tip,
    string FaturaGuid,
    int? Cinsi,
    decimal? Borc,
    decimal? Alacak,
    decimal? Bakiye,
    bool? EBelgeGonderildi,
    string CekSenetBorclu,
    DateTime? CekSenetVade);
