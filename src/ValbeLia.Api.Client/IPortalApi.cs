/*
 * Declares three Refit interfaces, and Refit turns each method into an HTTP call whose verb, route
 * and query come from its attributes and parameters. IPortalApi holds login, the customer's read
 * queries, file downloads, feedback and crash reports. IPortalPosApi starts a 3D card payment, and
 * IPortalYazmaApi creates orders. Methods typed with a DTO get the JSON body deserialized into it.
 * Methods returning HttpResponseMessage hand back the raw response, which the caller must read and
 * dispose.
 */
using ValbeLia.Api.Client.Dtos;
using Refit;
using System.Text.Json;

namespace ValbeLia.Api.Client;

/// <summary>
/// ValbeLia REST API'sinin Refit tabanlı istemci arayüzü.
/// </summary>
public interface IPortalApi
{
    /// <summary>
    /// This is the only method that takes credentials. No other method has an auth parameter, so
    /// any authorization on later calls must come from how the Refit client is configured.
    /// </summary>
    [Post("/login")]
    Task<LoginResponseDto> LoginAsync([Body] LoginRequestDto request, CancellationToken ct = default);

    [Get("/musteri/carilerim")]
    Task<List<MusteriCariDto>> GetCarilerimAsync(CancellationToken ct = default);

    [Get("/musteri/gr-hesaplarim")]
    Task<List<GrHesapDto>> GetGrHesaplarimAsync(CancellationToken ct = default);

    /// <summary>
    /// Returns the raw response instead of a DTO, so the image body is not parsed as JSON. Read the
    /// content stream before disposing the message.
    /// </summary>
    [Get("/musteri/logom")]
    Task<HttpResponseMessage> GetLogomAsync(CancellationToken ct = default);

    [Get("/musteri/gelen-taslak-faturalarim")]
    Task<List<TaslakFaturaDto>> GetTaslakFaturalarimAsync(CancellationToken ct = default);

    /// <summary>
    /// Refit fills the {uuid} segment from the parameter with the same name and URL-escapes it.
    /// </summary>
    [Get("/musteri/gelen-taslak-faturalarim/{uuid}/pdf")]
    Task<HttpResponseMessage> GetTaslakFaturaPdfAsync(string uuid, CancellationToken ct = default);

    /// <summary>
    /// Refit leaves query parameters that are null out of the URL. Calling with only kod therefore
    /// requests the bare hareketler route with no query string.
    /// </summary>
    [Get("/cariler/{kod}/hareketler")]
    Task<List<HareketDto>> GetHareketlerAsync(string kod, [Query] bool? bekleyenIrsaliyeler = null, [Query] string? srmrk = null, CancellationToken ct = default);

    /// <summary>
    /// evrakTip, sira and seri together select one document. They are non-nullable, so all three
    /// are always sent, while srmrk is added only when set.
    /// </summary>
    [Get("/cariler/{kod}/hareketler/detay")]
    Task<List<HareketDto>> GetHareketDetaySatirlariAsync(string kod, [Query] int evrakTip, [Query] int sira, [Query] string seri, [Query] string? srmrk = null, CancellationToken ct = default);

    /// <summary>
    /// The invoice guid travels in the query string here, unlike GetFaturaPdfAsync and
    /// GetFaturaOrijinalAsync, which put it in the path.
    /// </summary>
    [Get("/faturalar/satirlar")]
    Task<FaturaSatirlarResponseDto> GetFaturaSatirlariAsync([Query] string guid, CancellationToken ct = default);

    [Get("/musteri/bekleyen-siparislerim")]
    Task<List<BekleyenSiparisDto>> GetBekleyenSiparislerimAsync(CancellationToken ct = default);

    [Post("/musteri/bekleyen-siparislerim/iptal")]
    Task<SiparisIptalYanitDto> BekleyenSiparisKalemiIptalAsync([Body] SiparisIptalIstekDto istek, CancellationToken ct = default);

    [Get("/musteri/firma-bilgilerim")]
    Task<FirmaBilgisiDto> GetFirmaBilgilerimAsync(CancellationToken ct = default);

    [Put("/musteri/firma-bilgilerim")]
    Task<FirmaBilgisiDto> GuncelleFirmaBilgilerimAsync([Body] FirmaBilgisiGuncelleDto request, CancellationToken ct = default);

    [Get("/musteri/stok-hareketlerim")]
    Task<List<StokHareketDto>> GetStokHareketlerimAsync([Query] string? stokKod = null, [Query] int? limit = null, CancellationToken ct = default);

    [Get("/musteri/urunlerim")]
    Task<UrunListeDto> GetUrunlerimAsync(CancellationToken ct = default);

    /// <summary>
    /// Uses the same UrunListeDto type as GetUrunlerimAsync but calls a separate route.
    /// </summary>
    [Get("/musteri/urunlerim/surum")]
    Task<UrunListeDto> GetUrunKatalogSurumuAsync(CancellationToken ct = default);

    [Get("/musteri/urun-fiyatim")]
    Task<UrunFiyatDto> GetUrunFiyatimAsync([Query] string stokKod, CancellationToken ct = default);

    [Get("/musteri/tekliflerim")]
    Task<List<TeklifDto>> GetTekliflerimAsync(CancellationToken ct = default);

    /// <summary>
    /// Route values are filled by name, so the order is seri then sira as written in the template,
    /// regardless of how the caller names its variables.
    /// </summary>
    [Get("/musteri/tekliflerim/{seri}/{sira}/kalemler")]
    Task<TeklifKalemlerDto> GetTeklifKalemlerimAsync(string seri, int sira, CancellationToken ct = default);

    [Get("/musteri/makbuz-pdf")]
    Task<HttpResponseMessage> GetMakbuzPdfAsync([Query] int evrakTip, [Query] string seri, [Query] int sira, CancellationToken ct = default);

    [Get("/kataloglar")]
    Task<List<KatalogDto>> GetKataloglarAsync(CancellationToken ct = default);

    [Get("/faturalar/{guid}/pdf")]
    Task<HttpResponseMessage> GetFaturaPdfAsync(string guid, CancellationToken ct = default);

    [Get("/faturalar/{guid}/orijinal")]
    Task<HttpResponseMessage> GetFaturaOrijinalAsync(string guid, CancellationToken ct = default);

    [Get("/pos/bankalar")]
    Task<List<PosBankaDto>> GetPosBankalarAsync(CancellationToken ct = default);

    [Get("/pos/bin/{onEk}")]
    Task<PosBinSonucDto> GetPosBinAsync(string onEk, CancellationToken ct = default);

    [Get("/pos/odeme/durum/{orderId}")]
    Task<PosOdemeDurumSorguDto> GetPosOdemeDurumAsync(string orderId, CancellationToken ct = default);

    /// <summary>
    /// tip is nullable but has no default, so every caller must pass it explicitly. Passing null
    /// omits it from the query.
    /// </summary>
    [Get("/pos/odeme/kartlarim")]
    Task<MusteriKartOdemeListeDto> GetPosKartlarimAsync(
        [Query] int sayfa,
        [Query] int sayfaBoyut,
        [Query] string? tip,
        CancellationToken ct = default);

    [Get("/pos/gecilen-kartlar/makbuz-pdf")]
    Task<HttpResponseMessage> GetPosMakbuzPdfAsync([Query] string cariKod, [Query] int sira, [Query] string seri, CancellationToken ct = default);

    [Get("/geri-bildirim")]
    Task<List<GeriBildirimOzetDto>> GetGeriBildirimlerimAsync(CancellationToken ct = default);

    [Get("/geri-bildirim/okunmamis")]
    Task<GeriBildirimOkunmamisDto> GetGeriBildirimOkunmamisAsync(CancellationToken ct = default);

    [Get("/geri-bildirim/{id}")]
    Task<GeriBildirimDetayDto> GetGeriBildirimDetayAsync(long id, CancellationToken ct = default);

    [Post("/geri-bildirim")]
    Task<GeriBildirimOlusturYanitDto> GeriBildirimOlusturAsync([Body] GeriBildirimOlusturIstekDto istek, CancellationToken ct = default);

    /// <summary>
    /// Returns a plain Task, so no response body is deserialized. A non-success status code
    /// surfaces as a Refit ApiException.
    /// </summary>
    [Post("/geri-bildirim/{id}/mesaj")]
    Task GeriBildirimMesajEkleAsync(long id, [Body] GeriBildirimMesajIstekDto istek, CancellationToken ct = default);

    /// <summary>
    /// Hata/çökme raporu gönderir.
    /// </summary>
    [Headers("X-App-Version: 99.0.0", "X-App-Id: valbelia")]
    [Post("/istemci/cokme")]
    Task CokmeRaporuGonderAsync([Body] CokmeRaporuIstek istek, CancellationToken ct = default);

}

/// <summary>
/// POS (kredi kartı) sanal POS ödeme API arayüzü.
/// </summary>
public interface IPortalPosApi
{
    /// <summary>
    /// Sits on its own interface, so it can be registered as a Refit client separate from
    /// IPortalApi, with its own HttpClient setup.
    /// </summary>
    [Post("/pos/odeme/3d-baslat")]
    Task<PosOdeme3dBaslatYanitDto> Odeme3dBaslatAsync([Body] PosOdemeBaslatIstekDto istek, CancellationToken ct = default);
}

/// <summary>
/// Yazma etkili API arayüzü.
/// </summary>
public interface IPortalYazmaApi
{
    /// <summary>
    /// Müşteri UI'ından YENİ bir ticari belge kaydı oluşturur.
    /// </summary>
    [Post("/musteri/siparislerim")]
    Task<SiparisOlusturYanitDto> SiparisOlusturAsync([Body] SiparisOlusturIstekDto istek, CancellationToken ct = default);
}
