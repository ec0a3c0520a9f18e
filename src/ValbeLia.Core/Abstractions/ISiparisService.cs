/*
 * Async order contract covering pending orders and their cancellation, UrunKatalogu retrieval and
 * its version string, per-stock price lookup, order creation and quotes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface ISiparisService
{
    Task<IReadOnlyList<BekleyenSiparis>> GetBekleyenSiparislerimAsync(CancellationToken ct = default);

    /// <summary>Seçilen bekleyen sipariş kayıtlarını iptal eder; silinen kayıt sayısını döner.</summary>
    Task<int> BekleyenKalemleriIptalEtAsync(
        IReadOnlyList<BekleyenSiparis> satirlar,
        CancellationToken ct = default);
    Task<UrunKatalogu> GetUrunlerimAsync(CancellationToken ct = default);

    Task<string> GetUrunKatalogSurumuAsync(CancellationToken ct = default);

    /// <summary>
    /// The result is nullable, so callers must handle a missing price for a stokKod.
    /// </summary>
    Task<UrunFiyat?> GetUrunFiyatimAsync(string stokKod, CancellationToken ct = default);

    /// <summary>
    /// istekKimligi is a separate string from aciklama. Each satirlar entry pairs a StokKodu with a
    /// decimal Miktar, so fractional quantities are allowed.
    /// </summary>
    Task<SiparisSonucu> SiparisOlusturAsync(
        string aciklama,
        string istekKimligi,
        IReadOnlyList<(string StokKodu, decimal Miktar)> satirlar,
        CancellationToken ct = default);

    Task<IReadOnlyList<Teklif>> GetTekliflerimAsync(CancellationToken ct = default);
    /// <summary>
    /// A quote's lines are addressed by the seri and sira pair rather than one key.
    /// </summary>
    Task<IReadOnlyList<TeklifKalemi>> GetTeklifKalemlerimAsync(string seri, int sira, CancellationToken ct = default);
}
