/*
 * Async POS contract covering bank lists, BIN lookup by prefix, 3D payment start and status, paged
 * card payments, and receipt PDF bytes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IPosService
{
    Task<IReadOnlyList<PosBanka>> GetBankalarAsync(CancellationToken ct = default);
    Task<PosBinSonuc> GetBinAsync(string onEk, CancellationToken ct = default);
    Task<PosOdeme3dBaslatYaniti> Odeme3dBaslatAsync(KartOdemeIstegi istek, CancellationToken ct = default);
    /// <summary>
    /// Takes a string orderId rather than the KartOdemeIstegi that Odeme3dBaslatAsync receives.
    /// </summary>
    Task<PosOdemeDurumSorgu> OdemeDurumSorgulaAsync(string orderId, CancellationToken ct = default);
    /// <summary>
    /// Paging is driven by sayfa and sayfaBoyut together with a MakbuzTuru filter value.
    /// </summary>
    Task<KartOdemelerim> GetKartlarimAsync(MakbuzTuru tur, int sayfa, int sayfaBoyut, CancellationToken ct = default);
    Task<byte[]> MakbuzPdfAsync(string cariKod, int sira, string seri, CancellationToken ct = default);
}
