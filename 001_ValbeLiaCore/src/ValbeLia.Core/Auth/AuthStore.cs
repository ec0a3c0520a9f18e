using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Cache;
using ValbeLia.Core.Services;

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
