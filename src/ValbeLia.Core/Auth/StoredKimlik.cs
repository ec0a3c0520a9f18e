namespace ValbeLia.Core.Auth;

/// <summary>
/// Cihaz üzerinde saklanan kalıcı kullanıcı adı + şifre. Sessiz giriş için kullanılır:
/// bu kimlik varsa otomatik login denenir, sunucudan taze bir bearer token alınır.
/// </summary>
/// <param name="KullaniciAdi">Login DTO ile aynı hâlde duruyor.</param>
/// <param name="Sifre">Plain text.</param>
public sealed record StoredKimlik(string KullaniciAdi, string Sifre)
{
    /// <summary>
    /// Both fields must hold text other than whitespace; null, empty or blank values make the
    /// stored credentials unusable.
    /// </summary>
    public bool Kullanilabilir =>
        !string.IsNullOrWhiteSpace(KullaniciAdi) && !string.IsNullOrWhiteSpace(Sifre);

    /// <summary>Şifre metne dökülmez.</summary>
    public override string ToString() => "StoredKimlik { KullaniciAdi = " + KullaniciAdi + " }";
}
