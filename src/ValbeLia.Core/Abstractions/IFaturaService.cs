/*
 * Async contract that looks up an invoice's kalemler and PDF bytes by a string faturaGuid. Each
 * call is cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IFaturaService
{
    Task<FaturaKalemleri> GetKalemlerAsync(string faturaGuid, CancellationToken ct = default);
    /// <summary>
    /// Returns raw bytes; the caller decides how to store or display them.
    /// </summary>
    Task<byte[]> GetPdfAsync(string faturaGuid, CancellationToken ct = default);

    /// <summary>İşletmenin faturaya gömdüğü orijinal PDF (e-fatura yasal standardı).</summary>
    Task<byte[]> GetOrijinalAsync(string faturaGuid, CancellationToken ct = default);
}
