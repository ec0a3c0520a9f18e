/*
 * Fetches invoice files and invoice line items from the portal API, each keyed by the invoice GUID
 * string. The PDF and original-document methods pass the raw API response to
 * ApiHata.IcerikVeyaHataAsync, which turns it into the returned bytes. The line-items method maps
 * each DTO row into a FaturaSatir and passes those rows, together with the header totals and
 * account fields, to FaturaKalemleri.Hesapla.
 */
using ValbeLia.Api.Client;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

public sealed class FaturaService : IFaturaService
{
    private readonly IPortalApi _api;

    public FaturaService(IPortalApi api) => _api = api;

    public async Task<byte[]> GetPdfAsync(string faturaGuid, CancellationToken ct = default)
    {
        var resp = await _api.GetFaturaPdfAsync(faturaGuid, ct).ConfigureAwait(false);
        return await ApiHata.IcerikVeyaHataAsync(resp, ct).ConfigureAwait(false);
    }

    public async Task<byte[]> GetOrijinalAsync(string faturaGuid, CancellationToken ct = default)
    {
        var resp = await _api.GetFaturaOrijinalAsync(faturaGuid, ct).ConfigureAwait(false);
        return await ApiHata.IcerikVeyaHataAsync(resp, ct).ConfigureAwait(false);
    }

    public async Task<FaturaKalemleri> GetKalemlerAsync(string faturaGuid, CancellationToken ct = default)
    {
        var dto = await _api.GetFaturaSatirlariAsync(faturaGuid, ct).ConfigureAwait(false);
        // A null row list becomes an empty list rather than throwing. Missing numbers become 0, a
        // missing stock code shows as "-", and a missing name or unit becomes an empty string. A
        // blank or whitespace-only ResimDamga becomes null, so consumers see only a non-empty
        // value or null.
        var satirlar = (dto.Satirlar ?? new()).Select(s => new FaturaSatir(
            s.SatirGuid, s.EvrakTip ?? 0, s.StokKodu ?? "-", s.Isim ?? string.Empty,
            s.Miktar ?? 0m, s.Birim ?? string.Empty, s.BirimFiyat ?? 0m, s.BrutTutar ?? 0m,
            s.IskontoToplamTutar ?? 0m, s.NetTutar ?? 0m, s.GenelTutar ?? 0m,
            s.Iskonto1Oran ?? 0m, s.Iskonto2Oran ?? 0m, s.Iskonto3Oran ?? 0m, s.Iskonto4Oran ?? 0m,
            s.KdvOrani ?? 0m, s.KdvTutar ?? 0m,
            s.Aciklama,
            string.IsNullOrWhiteSpace(s.ResimDamga) ? null : s.ResimDamga)).ToList();
        // Header totals and flags are passed exactly as the server sent them; they are not
        // recomputed from the mapped rows here.
        return FaturaKalemleri.Hesapla(dto.SatirSayisi, dto.ToplamTutar, dto.ToplamKdv, dto.GenelToplam,
            satirlar, dto.OrijinalVar, dto.KendiPdfVar,
            dto.CariKodu, dto.CariUnvan, dto.SrmrkKodu, dto.SrmrkIsim);
    }
}
