using System.Net.Http;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Banka ve kart şeması logoları (PNG). Yol göreli (<c>logo_banka/qnb.png</c>) ya da sunucunun
/// verdiği tam adrestir (PosService tamamlar). Göreli yol önce uygulama klasöründe aranır, yoksa
/// sunucudan (BaseUrl'e göre) indirilir. Alınamayan logo için null döner, hata fırlatmaz.
/// </summary>
public sealed class LogoDeposu
{
    private const string SemaKlasoru = "logo_sema";

    private readonly IHttpClientFactory _fabrika;
    /// <summary>
    /// Keys compare case-insensitively, so "Visa.png" and "visa.png" share an entry. Only decoded
    /// images are stored, and a failed path is tried again on the next call.
    /// </summary>
    private readonly Dictionary<string, ImageSource> _onbellek = new(StringComparer.OrdinalIgnoreCase);

    public LogoDeposu(IHttpClientFactory fabrika)
    {
        _fabrika = fabrika;
    }

    /// <summary>Banka logosu; <paramref name="onbellegeAl"/> ise görsel sonraki çağrılar için saklanır.</summary>
    public async Task<ImageSource?> BankaLogosuAsync(string yol, bool onbellegeAl)
    {
        if (string.IsNullOrWhiteSpace(yol)) return null;
        // The cache is checked first, so a cached path never touches the disk or the network.
        if (_onbellek.TryGetValue(yol, out var hazir)) return hazir;

        try
        {
            // A local file wins. The path is downloaded only when it is not on disk or is an
            // absolute URL.
            var bayt = DosyadanOku(yol) ?? await IndirAsync(yol);
            if (bayt is null || bayt.Length == 0) return null;

            var gorsel = await GorseleCevirAsync(bayt);
            if (gorsel is not null && onbellegeAl) _onbellek[yol] = gorsel;
            return gorsel;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Kart şeması logosu: VISA, MASTERCARD, TROY, AMEX → <c>logo_sema/visa.png</c> vb.</summary>
    public Task<ImageSource?> SemaLogosuAsync(string sema) =>
        string.IsNullOrWhiteSpace(sema)
            ? Task.FromResult<ImageSource?>(null)
            : BankaLogosuAsync($"{SemaKlasoru}/{sema.Trim().ToLowerInvariant()}.png", true);

    private async Task<byte[]?> IndirAsync(string adres)
    {
        var istemci = _fabrika.CreateClient("ValbeLiaDosyaIndirme");
        using var yanit = await istemci.GetAsync(adres);
        // A non-success status gives null instead of throwing.
        if (!yanit.IsSuccessStatusCode) return null;
        return await yanit.Content.ReadAsByteArrayAsync();
    }

    private static byte[]? DosyadanOku(string yol)
    {
        // Absolute URLs skip the disk lookup.
        if (Uri.IsWellFormedUriString(yol, UriKind.Absolute)) return null;
        // Forward slashes become the platform separator before joining with the app folder.
        var tam = Path.Combine(AppContext.BaseDirectory, yol.Replace('/', Path.DirectorySeparatorChar));
        return File.Exists(tam) ? File.ReadAllBytes(tam) : null;
    }

    private static async Task<ImageSource?> GorseleCevirAsync(byte[] bayt)
    {
        using var akis = new InMemoryRandomAccessStream();
        using (var yazici = new DataWriter(akis))
        {
            yazici.WriteBytes(bayt);
            await yazici.StoreAsync();
            await yazici.FlushAsync();
            // Detaching keeps the writer's dispose from closing akis, which the bitmap still
            // reads.
            yazici.DetachStream();
        }
        akis.Seek(0);
        var bmp = new BitmapImage();
        await bmp.SetSourceAsync(akis);
        // A zero width counts as an undecodable image.
        return bmp.PixelWidth > 0 ? bmp : null;
    }
}
