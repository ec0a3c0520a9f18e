// Portal API sunucusunun yerine geçen stand-in: oturum jetonu. Jeton durumsuzdur (kullanıcı + son kullanma
// üzerine HMAC-SHA256), sunucu yeniden başlasa da aynı anahtarla doğrulanır.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ValbeLia.PortalApi;

public sealed class Jeton(string anahtar)
{
    private readonly byte[] _anahtar = Encoding.UTF8.GetBytes(anahtar);

    /// <summary>Biçim: <c>{kullaniciId}.{sonKullanmaUnix}.{imza}</c>.</summary>
    public string Uret(int kullaniciId, DateTime sonKullanmaUtc)
    {
        var govde = $"{kullaniciId}.{new DateTimeOffset(sonKullanmaUtc, TimeSpan.Zero).ToUnixTimeSeconds()}";
        return govde + "." + Imza(govde);
    }

    /// <summary>Geçerli ve süresi dolmamış jetonun kullanıcı kimliği; değilse null.</summary>
    public int? Dogrula(string? jeton)
    {
        var parca = jeton?.Split('.');
        if (parca is not { Length: 3 }) return null;
        var govde = parca[0] + "." + parca[1];
        if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(Imza(govde)), Encoding.ASCII.GetBytes(parca[2])))
            return null;
        if (!long.TryParse(parca[1], NumberStyles.None, CultureInfo.InvariantCulture, out var bitis)
            || DateTimeOffset.FromUnixTimeSeconds(bitis) <= DateTimeOffset.UtcNow)
            return null;
        return int.TryParse(parca[0], NumberStyles.None, CultureInfo.InvariantCulture, out var id) ? id : null;
    }

    private string Imza(string govde) =>
        Convert.ToBase64String(HMACSHA256.HashData(_anahtar, Encoding.UTF8.GetBytes(govde)))
            .TrimEnd('=').Replace('+', '-').Replace('/', '_');
}
