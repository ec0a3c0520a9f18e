/*
 * Async contract that returns read-only lists of MusteriCari, GrHesap, TaslakFatura and
 * CariHareket records, and raw PDF bytes. Each call takes an optional CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface ICariService
{
    Task<IReadOnlyList<MusteriCari>> GetCarilerimAsync(CancellationToken ct = default);
    Task<IReadOnlyList<GrHesap>> GetGrHesaplarimAsync(CancellationToken ct = default);

    Task<IReadOnlyList<TaslakFatura>> GetTaslakFaturalarimAsync(CancellationToken ct = default);
    Task<byte[]> GetTaslakFaturaPdfAsync(string uuid, CancellationToken ct = default);

    /// <summary>
    /// srmrkKodu defaults to null, so callers may omit it. The detail-row query takes the same
    /// optional code after its HareketDetaySorgusu.
    /// </summary>
    Task<IReadOnlyList<CariHareket>> GetHareketlerAsync(
        string cariKod,
        string? srmrkKodu = null,
        CancellationToken ct = default);

    Task<IReadOnlyList<CariHareket>> GetHareketDetaySatirlariAsync(
        string cariKod,
        HareketDetaySorgusu sorgu,
        string? srmrkKodu = null,
        CancellationToken ct = default);

    /// <summary>
    /// This PDF is addressed by evrakTip, seri and sira together, not by one key.
    /// </summary>
    Task<byte[]> GetMakbuzPdfAsync(int evrakTip, string seri, int sira, CancellationToken ct = default);
}
