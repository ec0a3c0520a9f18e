/*
 * Async contract to read FirmaBilgisi and to update it from three plain strings. The update
 * returns a FirmaBilgisi as its result.
 */
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IFirmaService
{
    Task<FirmaBilgisi> GetFirmaBilgilerimAsync(CancellationToken ct = default);

    /// <summary>Adres/ilçe/telefonu günceller.</summary>
    Task<FirmaBilgisi> GuncelleFirmaBilgilerimAsync(
        string adres, string ilce, string telefon, CancellationToken ct = default);
}
