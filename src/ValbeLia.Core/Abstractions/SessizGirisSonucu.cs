namespace ValbeLia.Core.Abstractions;

using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;

/// <summary>
/// Sessiz giriş denemesinin sonucu. Üçlü: ya kullanıcı (başarılı), ya hata kararı,
/// ya da hiç denenmedi.
/// </summary>
public sealed record SessizGirisSonucu(User? User, GirisHatasiKarari? Karar, string? Mesaj)
{
    public static SessizGirisSonucu Basarili(User user) => new(user, null, null);

    public static SessizGirisSonucu Basarisiz(GirisHatasiKarari karar, string mesaj) => new(null, karar, mesaj);

    /// <summary>
    /// Shared instance with all three fields null; that is what tells "never tried" apart from
    /// success or failure.
    /// </summary>
    public static readonly SessizGirisSonucu Denenmedi = new(null, null, null);
}
