/*
 * Async contract for GeriBildirim requests: a summary list, an unread count, detail lookup,
 * creation and adding messages.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IGeriBildirimService
{
    Task<IReadOnlyList<GeriBildirimOzet>> GetTaleplerimAsync(CancellationToken ct = default);

    /// <summary>Okunmamış cevap olan talep sayısı.</summary>
    Task<int> GetOkunmamisAsync(CancellationToken ct = default);

    /// <summary>
    /// Takes the same long id type that OlusturAsync returns, as MesajEkleAsync does. A newly
    /// created id can therefore be passed straight to both.
    /// </summary>
    Task<GeriBildirimDetay> GetDetayAsync(long id, CancellationToken ct = default);

    /// <summary>Yeni talebi açar.</summary>
    Task<long> OlusturAsync(
        GeriBildirimKategori kategori, string icerik, CancellationToken ct = default);

    Task MesajEkleAsync(long id, string icerik, CancellationToken ct = default);
}
