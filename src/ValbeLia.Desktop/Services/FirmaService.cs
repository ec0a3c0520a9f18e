using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

public sealed class FirmaService : IFirmaService
{
    private readonly IPortalApi _api;

    public FirmaService(IPortalApi api) => _api = api;

    public async Task<FirmaBilgisi?> GetFirmaBilgilerimAsync(CancellationToken ct = default)
    {
        var d = await _api.GetFirmaBilgilerimAsync(ct).ConfigureAwait(false);
        return ToDomain(d);
    }

    public async Task<FirmaBilgisi?> GuncelleFirmaBilgilerimAsync(string adres, string ilce, string telefon, CancellationToken ct = default)
    {
        var d = await _api.GuncelleFirmaBilgilerimAsync(new FirmaBilgisiGuncelleDto(adres, ilce, telefon), ct).ConfigureAwait(false);
        return ToDomain(d);
    }

    /// <summary>
    /// Every text field is trimmed through DtoMetin.Kirp. A missing title makes the whole result
    /// null, so callers must handle null even after a successful update. Duzenlenebilir is treated
    /// as true when the server omits it.
    /// </summary>
    private static FirmaBilgisi? ToDomain(FirmaBilgisiDto d)
    {
        var unvan = DtoMetin.Kirp(d.Unvan);
        if (unvan is null) return null;
        return new FirmaBilgisi(
            DtoMetin.Kirp(d.Kod), unvan, DtoMetin.Kirp(d.Adres), DtoMetin.Kirp(d.Ilce), DtoMetin.Kirp(d.Il),
            DtoMetin.Kirp(d.VergiDairesi), DtoMetin.Kirp(d.VergiNo), DtoMetin.Kirp(d.Telefon), DtoMetin.Kirp(d.EPosta),
            d.Duzenlenebilir ?? true);
    }
}
