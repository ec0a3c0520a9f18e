/*
 * Wraps the two portal API clients and turns their DTOs into domain records. Text fields are
 * trimmed, blanks become null and missing numbers or flags get fixed defaults. When a required
 * field is missing, the method returns null or drops that record instead of passing on a partial
 * one. Relative logo paths are made absolute against the configured BaseUrl. Apart from the
 * injected clients and options, the class keeps no state, so its methods can be called in any
 * order.
 */
using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using Microsoft.Extensions.Options;

namespace ValbeLia.Desktop.Services;

public sealed class PosService : IPosService
{
    public const int SayfaBoyutu = 50;
    /// <summary>
    /// Only this many leading characters of the cleaned card number are sent for the BIN lookup.
    /// </summary>
    private const int BinOnEkUzunlugu = 8;

    private readonly IPortalApi _api;
    private readonly IPortalPosApi _posApi;
    private readonly IOptions<LorrelinApiOptions> _opts;

    public PosService(IPortalApi api, IPortalPosApi posApi, IOptions<LorrelinApiOptions> opts)
    {
        _api = api;
        _posApi = posApi;
        _opts = opts;
    }

    public async Task<IReadOnlyList<PosBanka>> GetBankalarAsync(CancellationToken ct = default)
    {
        var d = await _api.GetPosBankalarAsync(ct).ConfigureAwait(false);
        return d
            .Select(ToDomain)
            .Where(b => b is not null && b.Aktif)
            .Select(b => b!)
            .ToList();
    }

    public async Task<PosBinSonuc?> GetBinAsync(string onEk, CancellationToken ct = default)
    {
        var kart = KartNo.Temiz(onEk);
        // Short input returns null and makes no request. For example, a 6-character cleaned prefix
        // yields null, while a 16-character number sends only its first 8 characters.
        if (kart.Length < BinOnEkUzunlugu)
        {
            return null;
        }

        var d = await _api.GetPosBinAsync(kart[..BinOnEkUzunlugu], ct).ConfigureAwait(false);
        // Missing flags become false, blank text becomes null through Kirp, and the logo path is
        // made absolute.
        return new PosBinSonuc(
            d.Taninan ?? false,
            Kirp(d.BankaKod),
            Kirp(d.BankaAd),
            Kirp(d.KartTipi),
            Kirp(d.Marka),
            d.TaksitYapilabilir ?? false,
            TamLogoUrl(d.LogoUrl));
    }

    public async Task<PosOdeme3dBaslatYaniti?> Odeme3dBaslatAsync(
        KartOdemeIstegi istek,
        CancellationToken ct = default)
    {
        // A blank CariKod is sent as null and a non-blank one is trimmed; the other request fields
        // are passed through unchanged.
        var body = new PosOdemeBaslatIstekDto(
            istek.BankaPosAyarId,
            string.IsNullOrWhiteSpace(istek.CariKod) ? null : istek.CariKod.Trim(),
            istek.Tutar,
            istek.Taksit,
            istek.KartSahibi,
            istek.Pan,
            istek.Expiry,
            istek.Cvv2);

        var d = await _posApi.Odeme3dBaslatAsync(body, ct).ConfigureAwait(false);
        // If any of the four fields is blank, the start counts as unusable and the caller gets
        // null.
        if (string.IsNullOrWhiteSpace(d.OrderId)
            || string.IsNullOrWhiteSpace(d.Html3dForm)
            || string.IsNullOrWhiteSpace(d.BasariUrl)
            || string.IsNullOrWhiteSpace(d.HataUrl))
        {
            return null;
        }

        return new PosOdeme3dBaslatYaniti(
            d.OrderId,
            d.Html3dForm,
            d.BasariUrl,
            d.HataUrl);
    }

    public async Task<PosOdemeDurumSorgu?> OdemeDurumSorgulaAsync(string orderId, CancellationToken ct = default)
    {
        var d = await _api.GetPosOdemeDurumAsync(orderId, ct).ConfigureAwait(false);
        // OrderId and Durum are required. Otherwise Mesaj defaults to a trimmed empty string,
        // Tutar to 0 and Taksit to 1.
        if (string.IsNullOrWhiteSpace(d.OrderId) || string.IsNullOrWhiteSpace(d.Durum))
        {
            return null;
        }

        return new PosOdemeDurumSorgu(
            d.OrderId,
            d.Durum,
            (d.Mesaj ?? string.Empty).Trim(),
            d.Tutar ?? 0m,
            d.Taksit ?? 1,
            Kirp(d.KartSon4),
            Kirp(d.BankaAuthCode));
    }

    public async Task<KartOdemelerim> GetKartlarimAsync(
        MakbuzTuru tur, int sayfa, int sayfaBoyut, CancellationToken ct = default)
    {
        var yanit = await _api.GetPosKartlarimAsync(
                sayfa, sayfaBoyut, MakbuzTurleri.ApiDegeri(tur), ct)
            .ConfigureAwait(false);

        // A null Kayitlar is treated as an empty list, and records without a positive Sira are
        // dropped.
        var kayitlar = (yanit.Kayitlar ?? [])
            .Select(d => ToDomain(d, tur))
            .Where(k => k is not null)
            .Select(k => k!)
            .ToList();

        // Without ToplamSayi, the total is only the number of records kept on this page.
        return new KartOdemelerim(yanit.ToplamSayi ?? kayitlar.Count, kayitlar);
    }

    public async Task<byte[]?> MakbuzPdfAsync(string cariKod, int sira, string? seri, CancellationToken ct = default)
    {
        // A null seri is sent as an empty string.
        var yanit = await _api.GetPosMakbuzPdfAsync(cariKod, sira, seri ?? string.Empty, ct)
            .ConfigureAwait(false);
        return await ApiHata.IcerikVeyaHataAsync(yanit, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns null when Id is missing or the trimmed code is blank. The name falls back to the
    /// code, MaxTaksit defaults to 1 and a blank TaksitNotu becomes null.
    /// </summary>
    private PosBanka? ToDomain(PosBankaDto d)
    {
        if (d.Id is not { } id)
        {
            return null;
        }

        var kod = d.BankaKodu?.Trim();
        if (string.IsNullOrEmpty(kod))
        {
            return null;
        }

        var ad = d.BankaAdi?.Trim();
        return new PosBanka(
            id,
            kod,
            string.IsNullOrEmpty(ad) ? kod : ad,
            d.Aktif ?? false,
            d.MaxTaksit ?? 1,
            TamLogoUrl(d.LogoUrl),
            d.TekCekimVarsayilan ?? false,
            d.TaksitNotu?.Trim() is { Length: > 0 } taksitNotu ? taksitNotu : null);
    }

    /// <summary>
    /// Sira must be positive. A missing or non-positive Taksit or KalemSayisi becomes 1, so a
    /// Taksit of 0 maps to 1.
    /// </summary>
    private static KartOdemem? ToDomain(MusteriKartOdemeDto d, MakbuzTuru tur)
    {
        if (d.Sira is not { } sira || sira <= 0)
        {
            return null;
        }

        return new KartOdemem(
            tur,
            d.Seri?.Trim() ?? string.Empty,
            sira,
            Bicim.Tarih(d.Tarih),
            d.CariKod?.Trim() ?? string.Empty,
            d.BankaAdi?.Trim() ?? string.Empty,
            d.Tutar ?? 0m,
            d.Taksit is { } t and > 0 ? t : 1,
            d.Aciklama?.Trim() ?? string.Empty,
            d.KalemSayisi is { } k and > 0 ? k : 1,
            d.AppMakbuzu ?? false,
            Kirp(d.KartSon4));
    }

    /// <summary>
    /// Whitespace-only or null input gives null, and " 1234 " gives "1234".
    /// </summary>
    private static string? Kirp(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    private string? TamLogoUrl(string? yol)
    {
        var y = yol?.Trim();
        if (string.IsNullOrEmpty(y))
        {
            return null;
        }

        // Absolute http or https addresses are returned as-is, with case ignored in the scheme.
        if (y.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
            || y.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            return y;
        }

        // Joins with exactly one slash: a base "B/" and a path "/x.png" give "B/x.png".
        return $"{_opts.Value.BaseUrl.TrimEnd('/')}/{y.TrimStart('/')}";
    }
}
