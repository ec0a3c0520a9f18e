/*
 * Maps an exception to a title and message pair for display. The checks run in a fixed order:
 * cancellation and timeouts first, then Refit ApiException by HTTP status, then a network error
 * anywhere in the inner-exception chain, and finally a generic fallback. Reordering the checks
 * would change which message a wrapped exception produces.
 */
using System.Net.Http;
using Refit;
using ValbeLia.Api.Client;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Kart ödemesi yanıt istisnalarını bayi mesajına (başlık, ileti) çevirir.
/// Çağıran politikayı seçer; bu sınıf yalnız metin haritasıdır.
/// </summary>
public static class PosHataMesaji
{
    public static (string Baslik, string Ileti) Cevir(Exception ex)
    {
        // HttpClient timeouts surface as TaskCanceledException, so both timeouts and cancellations
        // are shown as a timeout. The message sends the user to the receipts tab because the
        // payment may still have gone through.
        if (ex is TaskCanceledException or TimeoutException)
            return (
                "Zaman Aşımı",
                "Banka zamanında yanıt vermedi. İşlemin geçip geçmediğini "
                + "\"Makbuzlarım\" sekmesinden kontrol edin.");

        if (ex is ApiException ae)
        {
            var status = (int)ae.StatusCode;
            // Every 5xx status gets the same fixed text, and the response body is ignored.
            if (status >= 500 && status <= 599)
                return (
                    "Sunucuya Ulaşılamadı",
                    "Ödeme sistemine şu anda ulaşılamıyor. Lütfen birazdan "
                    + "tekrar deneyin.");

            // Only 400 and 409 show the server's own text through ApiHata.Mesaj. Any unlisted
            // status, such as 422, becomes "İşlem tamamlanamadı (422)."
            var m = status switch
            {
                400 or 409 => ApiHata.Mesaj(ex),
                401 => "Oturumunuz sona ermiş. Lütfen çıkıp yeniden giriş yapın.",
                403 => "Kart ile ödeme bu hesap için henüz kullanıma açılmamış.",
                404 => "Kayıt bulunamadı.",
                426 => "Uygulamanın yeni sürümü gerekli. Lütfen güncelleyin.",
                _ => $"İşlem tamamlanamadı ({status})."
            };
            // Only 401 and 403 get the session/authorization title; all other non-5xx statuses
            // share the generic title.
            var baslik = status is 401 or 403 ? "Oturum / Yetki" : "İşlem Tamamlanamadı";
            return (baslik, m);
        }

        // This check runs after the ApiException branch, so a response that carries an HTTP status
        // is never labelled as a connection error.
        if (LorrelinAgHatasiException.ZincirdeVarMi(ex))
            return ("Bağlantı Hatası", AgMesaji(ex));

        return ("İşlem Tamamlanamadı", ApiHata.Mesaj(ex));
    }

    private static string AgMesaji(Exception ex)
    {
        // Walks the InnerException chain and uses the message of the first
        // LorrelinAgHatasiException found. If none is found, it falls back to the outer
        // exception's message.
        for (var e = ex; e != null; e = e.InnerException)
            if (e is LorrelinAgHatasiException a)
                return a.Message;
        return ex.Message;
    }
}
