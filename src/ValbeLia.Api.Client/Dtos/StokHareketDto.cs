/*
 * Immutable positional record with value equality, holding strings, a nullable date and nullable
 * numbers; StokKod, StokIsim, KaynakSiparisUid and NormalIade default to null, so callers may omit
 * them.
 */
using System;

namespace ValbeLia.Api.Client.Dtos;

public sealed record StokHareketDto(
    string Guid,
    DateTime? Tarih,
    int? EvrakTip,
    int? Tip,
    string Seri,
    int? Sira,
    string BelgeNo,
    string Aciklama,
    decimal? Miktar,
    string Birim,
    decimal? Tutar,
    decimal? BirimFiyat,
    decimal? Iskonto1Oran,
    decimal? Iskonto2Oran,
    decimal? Iskonto3Oran,
    decimal? GenelTutar,
    string StokKod = null,
    string StokIsim = null,
    string KaynakSiparisUid = null,
    bool? NormalIade = null
);
