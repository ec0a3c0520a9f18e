/*
 * Async contract for stock movements. stokKod and limit both default to null, so a bare call
 * passes null for each.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IStokService
{
    Task<IReadOnlyList<StokHareket>> GetStokHareketlerimAsync(
        string? stokKod = null,
        int? limit = null,
        CancellationToken ct = default);
}
