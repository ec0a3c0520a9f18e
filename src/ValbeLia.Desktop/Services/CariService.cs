using ValbeLia.Api.Client;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Api.Client.Dtos;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Cari hesapları, GR hesaplarını, taslak faturaları, cari hareketleri ve belge PDF'lerini
/// API'den alıp domain modellerine çevirir.
/// </summary>
public sealed class CariService : ICariService
{
    private readonly IPortalApi _api;

    public CariService(IPortalApi api)
    {
        _api = api;
    }

    public async Task<IReadOnlyList<MusteriCari>> GetCarilerimAsync(CancellationToken ct = default)
    {
        var dtolar = await _api.GetCarilerimAsync(ct).ConfigureAwait(false);
        // Rows with a blank Kod are dropped. A missing Unvan becomes an empty string, a missing
        // Bakiye becomes 0, and the fourth value is always 0m. Kod is not trimmed here.
        return dtolar
            .Where(d => !string.IsNullOrWhiteSpace(d.Kod))
            .Select(d => new MusteriCari(d.Kod!, d.Unvan ?? string.Empty, d.Bakiye.GetValueOrDefault(), 0m))
            .ToList();
    }

    public async Task<IReadOnlyList<GrHesap>> GetGrHesaplarimAsync(CancellationToken ct = default)
    {
        var dtolar = await _api.GetGrHesaplarimAsync(ct).ConfigureAwait(false);
        // Both GrCariKod and SrmrkKodu must be non-blank. The display name falls back to the
        // trimmed SrmrkKodu, so " A1 " with a blank GosterimAdi gives "A1". Missing amounts become
        // 0.
        return dtolar
            .Where(d => !string.IsNullOrWhiteSpace(d.GrCariKod) && !string.IsNullOrWhiteSpace(d.SrmrkKodu))
            .Select(d => new GrHesap(
                d.GrCariKod!.Trim(),
                d.SrmrkKodu!.Trim(),
                string.IsNullOrWhiteSpace(d.GosterimAdi) ? d.SrmrkKodu!.Trim() : d.GosterimAdi.Trim(),
                d.Borc.GetValueOrDefault(),
                d.Alacak.GetValueOrDefault(),
                d.Bakiye.GetValueOrDefault()))
            .ToList();
    }

    public async Task<IReadOnlyList<TaslakFatura>> GetTaslakFaturalarimAsync(CancellationToken ct = default)
    {
        var dtolar = await _api.GetTaslakFaturalarimAsync(ct).ConfigureAwait(false);
        // Only CariKod is required. The other text fields pass through Kirp, so blank values
        // arrive as null rather than as empty strings.
        return dtolar
            .Where(d => !string.IsNullOrWhiteSpace(d.CariKod))
            .Select(d => new TaslakFatura(
                d.CariKod!.Trim(),
                Kirp(d.Uuid),
                Kirp(d.BelgeNo),
                d.BelgeTarihi,
                Kirp(d.FaturaTuru),
                d.Tutar,
                Kirp(d.DovizKodu)))
            .ToList();
    }

    public async Task<IReadOnlyList<CariHareket>> GetHareketlerAsync(string cariKod, string? srmrkKodu = null, CancellationToken ct = default)
    {
        // srmrkKodu is passed through MerkezReddi.Temizle before it reaches the API.
        var dtolar = await _api.GetHareketlerAsync(cariKod, true, MerkezReddi.Temizle(srmrkKodu), ct).ConfigureAwait(false);
        return dtolar.Select(ToDomain).ToList();
    }

    public async Task<IReadOnlyList<CariHareket>> GetHareketDetaySatirlariAsync(string cariKod, HareketDetaySorgusu sorgu, string? srmrkKodu = null, CancellationToken ct = default)
    {
        var dtolar = await _api.GetHareketDetaySatirlariAsync(cariKod, sorgu.EvrakTip, sorgu.Sira, sorgu.Seri, MerkezReddi.Temizle(srmrkKodu), ct).ConfigureAwait(false);
        return dtolar.Select(ToDomain).ToList();
    }

    public async Task<byte[]> GetMakbuzPdfAsync(int evrakTip, string? seri, int sira, CancellationToken ct = default)
    {
        // A null series is sent as an empty string, and surrounding spaces are removed.
        var temizSeri = seri?.Trim() ?? string.Empty;
        var yanit = await _api.GetMakbuzPdfAsync(evrakTip, temizSeri, sira, ct).ConfigureAwait(false);
        // The raw response is handed to ApiHata.IcerikVeyaHataAsync, and the bytes it returns go
        // to the caller.
        return await ApiHata.IcerikVeyaHataAsync(yanit, ct).ConfigureAwait(false);
    }

    public async Task<byte[]> GetTaslakFaturaPdfAsync(string? uuid, CancellationToken ct = default)
    {
        var temizUuid = uuid?.Trim() ?? string.Empty;
        var yanit = await _api.GetTaslakFaturaPdfAsync(temizUuid, ct).ConfigureAwait(false);
        return await ApiHata.IcerikVeyaHataAsync(yanit, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Borç/alacak ayrı gelmediyse tek tutar (Meblag) tipine göre tarafına yazılır:
    /// Tip 1 = alacak, diğerleri borç.
    /// </summary>
    private static CariHareket ToDomain(HareketDto d)
    {
        // Both sides are taken as absolute values, so -50 becomes 50.
        decimal borc = Math.Abs(d.Borc.GetValueOrDefault());
        decimal alacak = Math.Abs(d.Alacak.GetValueOrDefault());
        // Meblag is used only when both sides are zero, and its sign is kept. For example, null
        // Borc and Alacak with Meblag 120 and Tip 1 gives alacak 120; with Tip 2 or a null Tip it
        // gives borc 120.
        if (borc == 0m && alacak == 0m && d.Meblag is decimal meblag && meblag != 0m)
        {
            if (d.Tip.GetValueOrDefault() == 1)
                alacak = meblag;
            else
                borc = meblag;
        }

        // A missing EvrakTip becomes EvrakTipBilinmiyor and a missing Sira becomes 0. Seri and
        // Aciklama default to empty strings, while Bakiye and the later fields stay nullable.
        return new CariHareket(
            d.Tarih,
            d.EvrakTip.GetValueOrDefault(CariHareket.EvrakTipBilinmiyor),
            d.Seri ?? string.Empty,
            d.Sira.GetValueOrDefault(),
            d.BelgeNo,
            d.Aciklama ?? string.Empty,
            borc,
            alacak,
            d.Bakiye,
            d.Tip,
            d.Cinsi,
            d.FaturaGuid,
            d.EBelgeGonderildi,
            d.CekSenetBorclu,
            d.CekSenetVade);
    }

    /// <summary>
    /// Null or whitespace text becomes null; any other text is trimmed.
    /// </summary>
    internal static string? Kirp(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();
}
