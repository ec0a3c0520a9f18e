using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using Microsoft.Extensions.Options;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Api.Client;

/// <summary>
/// Portal istemcilerinin hepsinde ortak istek hattı: uygulama başlıkları ve Bearer token'ı basar,
/// 426'yı zorunlu güncelleme kanalına, token'lı isteğe gelen 401'i oturum düştü kanalına bildirir,
/// ağ hatasını <see cref="LorrelinAgHatasiException"/>'a çevirir. Yanıtı değiştirmez; yeniden denemez
/// (yazma etkili çağrılar tekrarlanmamalı).
/// </summary>
internal sealed class LorrelinApiHandler : DelegatingHandler
{
    /// <summary>
    /// This text is passed to the session channel and can be shown to the user as is.
    /// </summary>
    public const string OturumDustuSebebi = "Oturumunuzun süresi doldu. Lütfen yeniden giriş yapın.";

    private readonly LorrelinApiOptions _opts;
    private readonly ITokenProvider _token;
    private readonly IForceUpdateBus _guncelleme;
    private readonly IOturumDustuBus _oturumDustu;

    public LorrelinApiHandler(
        IOptions<LorrelinApiOptions> opts,
        ITokenProvider token,
        IForceUpdateBus guncelleme,
        IOturumDustuBus oturumDustu)
    {
        _opts = opts.Value;
        _token = token;
        _guncelleme = guncelleme;
        _oturumDustu = oturumDustu;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage istek, CancellationToken ct)
    {
        // Çağrının kendi başlığı varsa ezilmez: çökme raporu bilerek 99.0.0 gönderir (426'ya takılmasın).
        BasligiYoksaEkle(istek, "X-Api-Key", _opts.ApiKey);
        BasligiYoksaEkle(istek, "X-App-Version", _opts.AppVersion);
        BasligiYoksaEkle(istek, "X-App-Id", _opts.AppId);

        var token = _token.Token;
        if (!string.IsNullOrWhiteSpace(token))
            istek.Headers.Authorization ??= new AuthenticationHeaderValue("Bearer", token);
        // Read after the token step, so a caller-set Authorization header also counts. A 401 on a
        // request with no Authorization header never raises the session-dropped signal.
        var tokenli = istek.Headers.Authorization is not null;

        HttpResponseMessage yanit;
        try
        {
            yanit = await base.SendAsync(istek, ct).ConfigureAwait(false);
        }
        catch (HttpRequestException ex) when (ex is not LorrelinAgHatasiException)
        {
            throw new LorrelinAgHatasiException(ex);
        }

        // Both signals fire before the response is returned. The caller still receives the same
        // 426 or 401 response.
        if (yanit.StatusCode == HttpStatusCode.UpgradeRequired)
            _guncelleme.Publish(await GuncellemeBilgisiAsync(yanit, ct).ConfigureAwait(false));
        else if (yanit.StatusCode == HttpStatusCode.Unauthorized && tokenli)
            _oturumDustu.Tetikle(OturumDustuSebebi);

        return yanit;
    }

    private static void BasligiYoksaEkle(HttpRequestMessage istek, string ad, string deger)
    {
        // The header is checked first because TryAddWithoutValidation would add a second value to
        // an existing header instead of replacing it.
        if (!istek.Headers.Contains(ad))
            istek.Headers.TryAddWithoutValidation(ad, deger);
    }

    // 426 gövdesi: { "mesaj", "guncellemeUrl", "minSurum" }. Okunamazsa boş bilgiyle yine bildirilir;
    // gövde tamponlandığı için çağıran (Refit) onu yeniden okuyabilir.
    private static async Task<ForceUpdateInfo> GuncellemeBilgisiAsync(HttpResponseMessage yanit, CancellationToken ct)
    {
        // Only JsonException is swallowed. Read errors and cancellation still propagate.
        try
        {
            var govde = await yanit.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
            var bilgi = JsonSerializer.Deserialize<ForceUpdateInfo>(govde, JsonSerializerOptions.Web);
            if (bilgi is not null)
                return bilgi;
        }
        catch (JsonException)
        {
        }
        // Also reached when the body deserializes to null, for example a literal JSON null.
        return new ForceUpdateInfo(string.Empty, string.Empty, string.Empty);
    }
}
