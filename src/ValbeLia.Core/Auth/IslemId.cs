/*
 * Fourteen members with implicit values zero through thirteen. Inserting one mid-list shifts the
 * values of all later members.
 */
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Core.Auth;

public enum IslemId
{
    Cari,
    Gr,
    Siparis,
    StokHareket,
    BekleyenSiparis,
    BekleyenIrsaliye,
    KartTahsilat,
    Katalog,
    Valormatik,
    Iskonto,
    FaturaBilgi,
    Iban,
    Konum,
    GeriBildirim,
}
