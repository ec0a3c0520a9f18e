namespace ValbeLia.Core.Auth;

using System.Net;
using ValbeLia.Core.Models;

/// <summary>
/// HTTP kodu üzerinden <see cref="GirisHatasiKarari"/> üreten saf fonksiyon.
/// Aynı karar matrisi birden fazla yerde kullanılacağı için tek bir kaynağa toplandı.
/// </summary>
public static class GirisHatasi
{
    /// <summary>
    /// 401 / 403 → kimlik geçersiz ayrı sınıf (sessiz retry asla denenmez).
    /// 429 → rate limit, otomatik deneme fren basar.
    /// Diğer her şey → bekleyip tekrar dener (network/sunucu).
    /// </summary>
    public static GirisHatasiKarari Siniflandir(HttpStatusCode? httpKodu) => httpKodu switch
    {
        HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden => GirisHatasiKarari.KimlikGecersiz,
        HttpStatusCode.TooManyRequests => GirisHatasiKarari.ElleTekrarDene,
        _ => GirisHatasiKarari.TekrarDene,
    };
}
