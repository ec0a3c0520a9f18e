namespace ValbeLia.Core.Auth;

using System;
using ValbeLia.Core.Models;

/// <summary>
/// Cihaz üzerinde saklanan + cold start'ta geri yüklenen giriş kaydı. Bearer token
/// (sunucudan dönen) + son kullanma anı + bağlı <see cref="ValbeLia.Core.Models.User"/>.
/// </summary>
/// <param name="Token">Login response'tan dönen plaintext bearer token.</param>
/// <param name="TokenSonKullanma">Token'ın son geçerlilik anı (UTC) — client-side proaktif yenileme için.</param>
/// <param name="User">/login response'tan düşen kullanıcı.</param>
public sealed record StoredSession(string? Token, DateTimeOffset? TokenSonKullanma, User User)
{
    /// <summary>Token dolmadan önceki pay (1 dk) — proaktif refresh erkenden tetikler.</summary>
    public bool TokenGecerli =>
        !string.IsNullOrWhiteSpace(Token) && TokenSonKullanma is { } t && t > System.DateTimeOffset.UtcNow.AddMinutes(1);
}
