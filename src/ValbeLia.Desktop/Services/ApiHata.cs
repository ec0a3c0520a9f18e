using System.Net;
using System.Text.Json;
using Refit;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// API istemcisinin hatalarını ekrana gösterilebilir metne çeviren ortak yardımcı.
/// <c>ex.Message</c> doğrudan ekrana verildiğinde Refit'in "Response status code does not
/// indicate success..." içeren ham metnini kullanıcı görüyordu; bunun yerine sunucunun döndürdüğü
/// <c>{ "mesaj": "..." }</c> gövdesi okunur, yoksa duruma göre sade bir metin üretilir.
/// </summary>
public static class ApiHata
{
    /// <summary>İstek iptal edildiğinde ya da zaman aşımına uğradığında gösterilen metin.</summary>
    public const string ZamanAsimiMesaji =
        "Sunucu zamanında yanıt vermedi. Bağlantınızı kontrol edip tekrar deneyin.";

    /// <summary>
    /// Taksit tavanı kuralının <c>kod</c> alanındaki kimliği.
    /// </summary>
    public const string TaksitTavaniKodu = "taksit_tavani";

    /// <summary>
    /// Verilen iptal belirteci iptal edilmişse <c>true</c> döner.
    /// </summary>
    public static bool SayfaKapandiMi(CancellationToken ct)
    {
        return ct.IsCancellationRequested;
    }

    public static string Mesaj(Exception ex)
    {
        // This also covers TaskCanceledException, which HttpClient throws on timeout, so
        // cancellation and timeout show the same text.
        if (ex is OperationCanceledException)
        {
            return ZamanAsimiMesaji;
        }

        if (ex is ApiException api)
        {
            var govde = api.Content;
            if (!string.IsNullOrWhiteSpace(govde))
            {
                try
                {
                    // `using` ile dispose edilmeli: bu yardımcı sık çağrılıyor, unutulan doküman
                    // GC'ye kalırdı.
                    using var dokuman = JsonDocument.Parse(govde);
                    if (dokuman.RootElement.ValueKind == JsonValueKind.Object
                        && dokuman.RootElement.TryGetProperty("mesaj", out var mesaj)
                        && mesaj.ValueKind == JsonValueKind.String)
                    {
                        var m = mesaj.GetString();
                        // An empty or missing mesaj falls through to the status text below.
                        if (!string.IsNullOrEmpty(m))
                        {
                            return m;
                        }
                    }
                }
                catch (JsonException)
                {
                    // Gövde JSON değilse aşağıdaki sade metne düş.
                }
            }

            return DurumMetni(api.StatusCode);
        }

        // Bağlantı, zaman aşımı, bozuk adres gibi pek çok durumda Message İngilizce ama kısa ve okunaklı
        // oluyor; burada sunucu cevabı değil istemci tarafı hatası söz konusu.
        return ex.Message;
    }

    /// <summary>
    /// Hatanın HTTP durum kodu; <c>ApiException</c> ve <c>LorrelinApiHataException</c> için okunur,
    /// diğer hatalarda <c>null</c>.
    /// </summary>
    public static HttpStatusCode? Kod(Exception ex)
    {
        return ex switch
        {
            ApiException api => api.StatusCode,
            LorrelinApiHataException lorrelin => lorrelin.StatusCode,
            _ => null,
        };
    }

    /// <summary>
    /// Gövdedeki <c>kod</c>, <c>mesaj</c> ve <c>etkinTavan</c> alanlarını okur;
    /// gövde hiç yoksa ya da JSON nesnesi değilse <c>null</c>.
    /// </summary>
    public static SunucuHatasi? Govde(Exception ex)
    {
        // Only ApiException carries a body here. For LorrelinApiHataException and any other
        // exception the result is null.
        var ham = (ex as ApiException)?.Content;
        if (string.IsNullOrWhiteSpace(ham))
        {
            return null;
        }

        // Parse either throws, leaving nothing to dispose, or returns a document that the using
        // block below releases on every return path.
        JsonDocument dokuman;
        JsonElement kok;
        try
        {
            dokuman = JsonDocument.Parse(ham);
            kok = dokuman.RootElement;
        }
        catch (JsonException)
        {
            return null;
        }

        using (dokuman)
        {
            if (kok.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var kod = Oku(kok, "kod");
            var mesaj = Oku(kok, "mesaj");

            int? etkinTavan = null;
            // For example, "12" and 12 both give 12. A value of 12.5, a non-numeric string, or a
            // missing field gives null.
            if (kok.TryGetProperty("etkinTavan", out var tavanAlani))
            {
                // Değer yazı ya da sayı olarak gelebilir; ikisi de okunur.
                etkinTavan = tavanAlani.ValueKind switch
                {
                    JsonValueKind.String => int.TryParse(tavanAlani.GetString(), out var s) ? s : null,
                    JsonValueKind.Number => tavanAlani.TryGetInt32(out var n) ? n : null,
                    _ => null,
                };
            }

            return new SunucuHatasi(kod, mesaj, etkinTavan);
        }
    }

    /// <summary>
    /// Alan boş olmayan bir yazıysa onu döndürür; değilse <c>null</c>.
    /// </summary>
    internal static string? Oku(JsonElement kok, string ad)
    {
        // An empty string counts as missing, so callers never receive "".
        if (kok.TryGetProperty(ad, out var alan)
            && alan.ValueKind == JsonValueKind.String
            && alan.GetString() is { Length: > 0 } yazi)
        {
            return yazi;
        }

        return null;
    }

    /// <summary>
    /// ValbeLia API'sinin hata gövdesindeki alanlar.
    /// </summary>
    /// <param name="Kod">Sunucunun döndürdüğü <c>kod</c> alanı.</param>
    /// <param name="Mesaj">Sunucunun döndürdüğü <c>mesaj</c> alanı.</param>
    /// <param name="EtkinTavan">Gövdedeki <c>etkinTavan</c> değeri; okunamazsa <c>null</c>.</param>
    public sealed record SunucuHatasi(string? Kod, string? Mesaj, int? EtkinTavan);

    #region IcerikOkuyucu

    /// <summary>
    /// İkili içerik bekleyen bir çağrının yanıtını okur: başarılıysa tam içeriği döndürür,
    /// değilse sunucunun JSON gövdesindeki <c>mesaj</c> ya da duruma göre sade bir metinle
    /// <c>LorrelinApiHataException</c> fırlatır.
    /// </summary>
    public static async Task<byte[]> IcerikVeyaHataAsync(
        HttpResponseMessage yanit,
        CancellationToken ct = default)
    {
        if (yanit.IsSuccessStatusCode)
        {
            return await yanit.Content.ReadAsByteArrayAsync(ct).ConfigureAwait(false);
        }

        string? mesaj = null;
        try
        {
            // Yalnızca gövdeyi okuma/ayrıştırma hatasıysa düşülür; asıl iptal durumu da aldırmadan
            // fırlatılsın diye `catch (Exception)` değil hedefli.
            var govde = await yanit.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
            if (!string.IsNullOrWhiteSpace(govde))
            {
                using var dokuman = JsonDocument.Parse(govde);
                if (dokuman.RootElement.ValueKind == JsonValueKind.Object
                    && dokuman.RootElement.TryGetProperty("mesaj", out var alan)
                    && alan.ValueKind == JsonValueKind.String
                    && alan.GetString() is { Length: > 0 } yazi)
                {
                    mesaj = yazi;
                }
            }
        }
        catch (JsonException)
        {
            // Gövde JSON değilse (proxy hatası vb.) aşağıdaki sade metin kullanılır.
        }
        catch (HttpRequestException)
        {
            // Gövde akışı yarım kaldıysa (bağlantı kopması vb.) de aynı sade metne düşülür.
        }

        // Reached on every non-success status, so this method never returns for a failed response.
        throw new LorrelinApiHataException(mesaj ?? DurumMetni(yanit.StatusCode), yanit.StatusCode);
    }
    #endregion

    #region DurumMetni

    private static string DurumMetni(HttpStatusCode kod)
    {
        // The 5xx guard matches 500-599 only, so the UpgradeRequired (426) and RequestTimeout
        // (408) arms after it still match. For example, 503 and 408 share the same text, while 418
        // gives "Sunucu hatası (HTTP 418)".
        return kod switch
        {
            HttpStatusCode.Unauthorized =>
                "Sunucu isteği kimliksiz reddetti. Oturumunuz sona ermiş ya da uygulama anahtarı geçersiz olabilir.",
            HttpStatusCode.Forbidden =>
                "Bu işlem için yetkiniz yok.",
            HttpStatusCode.NotFound =>
                "Kayıt bulunamadı.",
            HttpStatusCode.Conflict =>
                "Kayıt bu sırada değişmiş. Ekranı tazeleyip tekrar deneyin.",
            HttpStatusCode.BadRequest =>
                "Sunucu bu isteği kabul etmedi. Sorun sürerse bizimle iletişime geçin.",
            HttpStatusCode.TooManyRequests =>
                "Çok fazla deneme yapıldı. Birkaç dakika sonra tekrar deneyin.",
            _ when (int)kod is >= 500 and <= 599 =>
                "Sunucuya şu anda ulaşılamıyor. Birazdan tekrar deneyin.",
            HttpStatusCode.UpgradeRequired =>
                "Uygulamanın yeni sürümü gerekli. Lütfen güncelleyin.",
            HttpStatusCode.RequestTimeout =>
                "Sunucuya şu anda ulaşılamıyor. Birazdan tekrar deneyin.",
            _ => $"Sunucu hatası (HTTP {(int)kod}).",
        };
    }
    #endregion
}
