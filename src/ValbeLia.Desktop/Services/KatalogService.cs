/*
 * Fetches catalog records from the portal API on each call and returns a new list of Katalog
 * models in the API's order.
 */
using ValbeLia.Api.Client;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

/// <summary>API katalog kayitlarini Core modeline cevirir; Id'si bos olanlari atar, eksik alanlara varsayilan verir.</summary>
public sealed class KatalogService : IKatalogService
{
    private readonly IPortalApi _api;

    public KatalogService(IPortalApi api)
    {
        _api = api;
    }

    public async Task<IReadOnlyList<Katalog>> GetKataloglarAsync(CancellationToken ct = default)
    {
        var dto = await _api.GetKataloglarAsync(ct).ConfigureAwait(false);
        // Ids made only of whitespace are dropped too; for example, a record with Id "k1", Ad "  "
        // and no Kategori becomes Katalog("k1", "k1", "firma", ...), and a blank OnizlemeUrl
        // becomes null instead of an empty string.
        return dto
            .Where(d => !string.IsNullOrWhiteSpace(d.Id))
            .Select(d => new Katalog(
                d.Id,
                string.IsNullOrWhiteSpace(d.Ad) ? d.Id : d.Ad,
                string.IsNullOrWhiteSpace(d.Kategori) ? "firma" : d.Kategori,
                d.Versiyon ?? string.Empty,
                d.DosyaUrl ?? string.Empty,
                d.BoyutByte ?? 0,
                string.IsNullOrWhiteSpace(d.OnizlemeUrl) ? null : d.OnizlemeUrl))
            .ToList();
    }
}
