using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

public sealed class StokService : IStokService
{
    private readonly IPortalApi _api;

    public StokService(IPortalApi api) => _api = api;

    public async Task<IReadOnlyList<StokHareket>> GetStokHareketlerimAsync(
        string? stokKod = null, int? limit = null, CancellationToken ct = default)
    {
        var s = string.IsNullOrWhiteSpace(stokKod) ? null : stokKod.Trim();
        var liste = await _api.GetStokHareketlerimAsync(s, limit, ct).ConfigureAwait(false);
        return liste.Select(ToDomain).OfType<StokHareket>().ToList();
    }

    private static StokHareket? ToDomain(StokHareketDto d)
    {
        // Rows missing a Guid or a Tarih are dropped. In the rows that are kept, missing numbers
        // become 0 and NormalIade becomes false, while text fields, including KaynakSiparisUid,
        // are trimmed through DtoMetin.Kirp. The Guid itself is passed untrimmed.
        if (string.IsNullOrWhiteSpace(d.Guid)) return null;
        if (d.Tarih is null) return null;
        return new StokHareket(
            d.Guid,
            DtoMetin.Kirp(d.StokKod),
            DtoMetin.Kirp(d.StokIsim),
            d.Tarih,
            d.EvrakTip ?? 0,
            d.Tip ?? 0,
            d.NormalIade ?? false,
            DtoMetin.Kirp(d.Seri),
            d.Sira ?? 0,
            DtoMetin.Kirp(d.BelgeNo),
            DtoMetin.Kirp(d.Aciklama),
            d.Miktar ?? 0m,
            DtoMetin.Kirp(d.Birim),
            d.Tutar ?? 0m,
            d.BirimFiyat ?? 0m,
            d.Iskonto1Oran ?? 0m,
            d.Iskonto2Oran ?? 0m,
            d.Iskonto3Oran ?? 0m,
            d.GenelTutar ?? 0m,
            DtoMetin.Kirp(d.KaynakSiparisUid));
    }
}
