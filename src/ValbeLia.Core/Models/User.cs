namespace ValbeLia.Core.Models;

using System.Collections.Generic;

/// <summary>
/// /api/auth/login response'undan düşen kullanıcı. Şifre, hash, DB
/// connection string yok. Engelleme işlem bazlı (iskonto, valormatik, gr, katalog…).
/// </summary>
public sealed record User(
    int Id,
    string KullaniciAdi,
    string AdSoyad,
    string Rol,
    string CariKod)
{
    /// <summary>
    /// Defaults to an empty set, so Engelli returns false rather than throwing when no value was
    /// given.
    /// </summary>
    public IReadOnlySet<string> EngellenenIslemler { get; init; } = new HashSet<string>();

    /// <summary>
    /// Ignores case, so "Musteri" also matches.
    /// </summary>
    public bool IsMusteri => string.Equals(Rol, "musteri", System.StringComparison.OrdinalIgnoreCase);
    public bool Engelli(string islemKey) => EngellenenIslemler.Contains(islemKey);
}
