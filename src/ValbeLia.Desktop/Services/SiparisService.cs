using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

public sealed class SiparisService : ISiparisService
{
    private readonly IPortalApi _api;
    private readonly IPortalYazmaApi _yazma;

    public SiparisService(IPortalApi api, IPortalYazmaApi yazma)
    {
        _api = api;
        _yazma = yazma;
    }

    public async Task<IReadOnlyList<BekleyenSiparis>> GetBekleyenSiparislerimAsync(CancellationToken ct = default)
    {
        var t = await _api.GetBekleyenSiparislerimAsync(ct).ConfigureAwait(false);
        // Rows without a Sira map to null, and OfType<BekleyenSiparis> removes them from the
        // returned list.
        return t.Select(ToDomain).OfType<BekleyenSiparis>().ToList();
    }

    public async Task<int> BekleyenKalemleriIptalEtAsync(
        IReadOnlyList<BekleyenSiparis> satirlar, CancellationToken ct = default)
    {
        if (satirlar.Count == 0)
        {
            throw new ArgumentException("İptal satırı yok — boş istek sunucuya gönderilmez.", nameof(satirlar));
        }
        if (satirlar.Any(s => s.Sira <= 0 || s.SatirNo < 0))
        {
            throw new ArgumentException(
                "Satır referansı eksik (sıra/satır no) — sunucu bu satırı reddederdi.",
                nameof(satirlar));
        }

        var istek = new SiparisIptalIstekDto(
            satirlar.Select(s => new SiparisIptalSatirDto(s.Seri, s.Sira, s.SatirNo, s.Uid)).ToList());
        var yanit = await _api.BekleyenSiparisKalemiIptalAsync(istek, ct).ConfigureAwait(false);
        // Returns the count the server reports, or 0 when it is absent. This can differ from
        // satirlar.Count.
        return yanit.IptalEdilen ?? 0;
    }

    public async Task<UrunKatalogu> GetUrunlerimAsync(CancellationToken ct = default)
    {
        var dto = await _api.GetUrunlerimAsync(ct).ConfigureAwait(false);
        var urunler = (dto.Items ?? new List<UrunDto>())
            .Select(ToDomain).OfType<Urun>().ToList();
        // A blank version string becomes null, the same rule GetUrunKatalogSurumuAsync applies.
        var surum = string.IsNullOrWhiteSpace(dto.Version) ? null : dto.Version;
        return new UrunKatalogu(surum, urunler);
    }

    public async Task<string?> GetUrunKatalogSurumuAsync(CancellationToken ct = default)
    {
        // Any failure other than cancellation returns null, so callers cannot tell an error from a
        // missing version. OperationCanceledException also covers TaskCanceledException, so
        // HttpClient timeouts are rethrown here rather than swallowed.
        try
        {
            var dto = await _api.GetUrunKatalogSurumuAsync(ct).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(dto.Version) ? null : dto.Version;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public async Task<UrunFiyat?> GetUrunFiyatimAsync(string stokKod, CancellationToken ct = default)
    {
        // Returns null when the response has no stock code.
        return ToDomain(await _api.GetUrunFiyatimAsync(stokKod, ct).ConfigureAwait(false));
    }

    public async Task<SiparisSonucu?> SiparisOlusturAsync(
        string? aciklama,
        string istekKimligi,
        IReadOnlyList<(string StokKodu, decimal Miktar)> satirlar,
        CancellationToken ct = default)
    {
        if (satirlar.Count == 0)
            throw new ArgumentException("Sipariş satırı yok — boş sipariş sunucuya gönderilmez.", nameof(satirlar));
        if (satirlar.Any(s => string.IsNullOrWhiteSpace(s.StokKodu)))
            throw new ArgumentException("Stok kodu boş satır var — sunucu bu satırı sessizce elerdi.", nameof(satirlar));
        // Example: a line with quantity 0 or -2 is rejected here before anything is sent.
        if (satirlar.Any(s => s.Miktar <= 0))
            throw new ArgumentException("Miktarı sıfır ya da negatif satır var — negatif miktar iade satırı gibi yazılır.", nameof(satirlar));

        // The description is trimmed, or sent as null when blank. Stock codes are trimmed, and the
        // request identifier is passed unchanged.
        var istek = new SiparisOlusturIstekDto(
            string.IsNullOrWhiteSpace(aciklama) ? null : aciklama.Trim(),
            istekKimligi,
            satirlar.Select(s => new SiparisOlusturSatirDto(s.StokKodu.Trim(), s.Miktar)).ToList());

        var dto = await _yazma.SiparisOlusturAsync(istek, ct).ConfigureAwait(false);
        return ToDomain(dto);
    }

    public async Task<IReadOnlyList<Teklif>> GetTekliflerimAsync(CancellationToken ct = default)
    {
        var liste = await _api.GetTekliflerimAsync(ct).ConfigureAwait(false);
        return liste.Select(ToDomain).OfType<Teklif>().ToList();
    }

    public async Task<IReadOnlyList<TeklifKalemi>> GetTeklifKalemlerimAsync(string seri, int sira, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(seri))
            throw new ArgumentException("Teklif serisi boş — seri yol parametresi, boş geçilirse istek bozuk URL'e gider.", nameof(seri));
        var dto = await _api.GetTeklifKalemlerimAsync(seri.Trim(), sira, ct).ConfigureAwait(false);
        return (dto.Satirlar ?? new List<TeklifKalemDto>()).Select(ToDomain).ToList();
    }

    /// <summary>
    /// The code is required, and a missing name falls back to the code. A unit multiplier that is
    /// missing, zero or negative becomes 0, and that unit's name is then dropped. Example:
    /// Birim2Carpan -1 gives multiplier 0 and unit-2 name null.
    /// </summary>
    private static Urun? ToDomain(UrunDto d)
    {
        var kod = DtoMetin.Kirp(d.Kod);
        if (kod is null) return null;
        var birim2 = d.Birim2Carpan is > 0 ? d.Birim2Carpan.Value : 0m;
        var birim3 = d.Birim3Carpan is > 0 ? d.Birim3Carpan.Value : 0m;
        return new Urun(
            kod,
            DtoMetin.Kirp(d.Isim) ?? kod,
            DtoMetin.Kirp(d.Birim),
            birim2 > 0 ? DtoMetin.Kirp(d.Birim2Ad) : null,
            birim2,
            birim3 > 0 ? DtoMetin.Kirp(d.Birim3Ad) : null,
            birim3);
    }

    private static UrunFiyat? ToDomain(UrunFiyatDto d)
    {
        var kod = DtoMetin.Kirp(d.StokKod);
        if (kod is null) return null;
        var b2 = d.Birim2Carpan is > 0 ? d.Birim2Carpan.Value : 0m;
        var b3 = d.Birim3Carpan is > 0 ? d.Birim3Carpan.Value : 0m;
        var ham = d.BirimFiyat ?? 0m;
        // The net price and discount list come from SiparisSatirHesap.KirilimCoz, using the raw
        // unit price (0 when missing), the gross price and the discount rates. The raw price is
        // also kept separately as ham.
        var (net, iskontolar) = ValbeLia.Core.Util.SiparisSatirHesap
            .KirilimCoz(ham, d.BrutFiyat, d.IskontoOranlari);
        return new UrunFiyat(
            kod,
            DtoMetin.Kirp(d.StokIsim) ?? kod,
            DtoMetin.Kirp(d.BirimAdi),
            ham,
            net,
            iskontolar,
            d.KdvOrani ?? 0m,
            b2 > 0 ? DtoMetin.Kirp(d.Birim2Ad) : null,
            b2,
            b3 > 0 ? DtoMetin.Kirp(d.Birim3Ad) : null,
            b3);
    }

    /// <summary>
    /// Sira must be greater than 0; a null, zero or negative value yields null. A missing series
    /// becomes an empty string, and a missing line count or total becomes 0.
    /// </summary>
    private static SiparisSonucu? ToDomain(SiparisOlusturYanitDto d)
    {
        // Tutar 0 olsa bile sipariş kaydedildiyse sonucu dön.
        if (d.Sira is not > 0) return null;
        return new SiparisSonucu(
            DtoMetin.Kirp(d.Seri) ?? string.Empty,
            d.Sira.Value,
            d.SatirSayisi ?? 0,
            d.GenelToplam ?? 0m);
    }

    private static Teklif? ToDomain(TeklifDto d)
    {
        // Applies the same Sira rule as order results. The status is converted through its Cevir
        // extension.
        if (d.Sira is not > 0) return null;
        return new Teklif(
            DtoMetin.Kirp(d.Seri) ?? string.Empty,
            d.Sira.Value,
            d.Tarih,
            d.SatirSayisi ?? 0,
            d.GenelToplam ?? 0m,
            d.Durum.Cevir());
    }

    /// <summary>
    /// Never returns null. A missing stock code becomes an empty string, and the name falls back to
    /// that code.
    /// </summary>
    private static TeklifKalemi ToDomain(TeklifKalemDto d)
    {
        var kod = DtoMetin.Kirp(d.StokKod) ?? string.Empty;
        return new TeklifKalemi(
            kod,
            DtoMetin.Kirp(d.StokIsim) ?? kod,
            d.Miktar ?? 0m,
            DtoMetin.Kirp(d.Birim),
            d.BirimFiyat ?? 0m,
            d.SatirToplam ?? 0m);
    }

    private static BekleyenSiparis? ToDomain(BekleyenSiparisDto d)
    {
        // Only a missing Sira drops the row; zero or negative values are kept and later rejected
        // by BekleyenKalemleriIptalEtAsync. When the server omits AcikMiktar, the open quantity is
        // Miktar minus TeslimMiktar, floored at 0. For example, 10 and 4 give 6, while 10 and 12
        // give 0. A Guid.Empty uid becomes null.
        if (d.Sira is not { } sira) return null;
        var miktar = d.Miktar ?? 0m;
        var teslim = d.TeslimMiktar ?? 0m;
        return new BekleyenSiparis(
            DtoMetin.Kirp(d.Seri),
            sira,
            d.SatirNo ?? 0,
            d.Tarih,
            DtoMetin.Kirp(d.BelgeNo),
            DtoMetin.Kirp(d.CariKodu),
            DtoMetin.Kirp(d.CariUnvan),
            DtoMetin.Kirp(d.StokKodu),
            DtoMetin.Kirp(d.StokIsim),
            DtoMetin.Kirp(d.BirimAdi),
            miktar,
            teslim,
            d.AcikMiktar ?? Math.Max(0m, miktar - teslim),
            d.BirimFiyat ?? 0m,
            d.KdvOrani ?? 0m,
            d.AcikTutar ?? 0m,
            d.Uid is { } uid && uid != Guid.Empty ? uid : null);
    }
}
