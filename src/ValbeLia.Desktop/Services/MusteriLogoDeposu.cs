/*
 * Fetches the customer's SVG logo from the portal API and renders it to PNG with QuestPDF so its
 * longer side comes out near 512 pixels. It trims transparent margins with Windows imaging, then
 * keeps the bytes and pixel size in memory and in a file under local app data. One semaphore
 * guards the cached bytes, the dimensions, the disk-read flag and the file. The first reader loads
 * the disk copy once, while refresh, clear and a 404 reply replace or drop the cache and raise
 * Degisti. Callers get a XAML preview image, or PNG bytes plus a LogoOlcu size for PDF documents.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using ValbeLia.Api.Client;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Müşterinin kendi logosu (SVG) — sunucudan indirilir, PNG'ye çevrilip diskte saklanır,
/// PDF'e gömülür ve görsel olarak önizlenir.
/// </summary>
public sealed class MusteriLogoDeposu
{
    /// <summary>
    /// Target pixel length of the raster's longer side; SvgdenPng turns it into a render DPI.
    /// </summary>
    private const int RasterUzunKenar = 512;

    public const double BelgeHedefAlan = 2100;
    public const double BelgeMaxGenislik = 120;
    public const double BelgeMaxYukseklik = 24;

    private static readonly string DiskKlasor = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "ValbeLia", "musteri-logo");

    private static readonly string DiskDosya = Path.Combine(DiskKlasor, "logom.png");

    /// <summary>
    /// Captures the quoted text of a viewBox attribute, whose third and fourth numbers SvgOlcusu
    /// reads as width and height.
    /// </summary>
    private static readonly Regex ViewBoxDeseni = new(@"viewBox\s*=\s*""([^""]*)""", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    /// <summary>
    /// Captures unitless or px width/height values; the lookbehind stops names such as stroke-width
    /// from matching, and values with other units (mm, %) never match.
    /// </summary>
    private static readonly Regex OlcuDeseni = new(@"(?<![\w-])(width|height)\s*=\s*""\s*([0-9.]+)\s*(px)?\s*""", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    private readonly IPortalApi _api;
    /// <summary>
    /// A single slot, so cache fields and the disk file are changed by one caller at a time.
    /// </summary>
    private readonly SemaphoreSlim _kilit = new(1, 1);

    private byte[]? _png;
    private int _genislik;
    private int _yukseklik;
    /// <summary>
    /// Set once the disk file has been tried, or once the cache was set or cleared, so later reads
    /// return _png without touching disk.
    /// </summary>
    private bool _diskOkundu;

    public MusteriLogoDeposu(IPortalApi api) { _api = api; }

    /// <summary>Değeri, değişiklik anının <c>DateTime.Ticks</c> değeridir; logo kaldırıldığında 0.</summary>
    public event EventHandler<long>? Degisti;

    /// <summary>
    /// Reflects only the in-memory cache, so it stays false until the disk copy is loaded through
    /// HazirlaAsync or a refresh succeeds.
    /// </summary>
    public bool Var => _png != null;

    /// <summary>
    /// A 404 clears the logo and its file, while other failing statuses keep whatever is cached.
    /// Every exception, cancellation included, is swallowed, so a failed refresh leaves the
    /// previous logo in place.
    /// </summary>
    public async Task YenileAsync(CancellationToken ct = default)
    {
        try
        {
            string? svg;
            using (var yanit = await _api.GetLogomAsync(ct).ConfigureAwait(false))
            {
                if (yanit.StatusCode == HttpStatusCode.NotFound)
                {
                    await BosaltAsync().ConfigureAwait(false);
                    return;
                }
                if (!yanit.IsSuccessStatusCode) return;
                svg = await yanit.Content.ReadAsStringAsync(ct).ConfigureAwait(false);

                // Rendering and cropping run on the thread pool; a blank, unsizeable or
                // unrenderable SVG yields null and clears the logo just as a 404 does.
                var raster = await Task.Run(() => SvgdenPng(svg), ct).ConfigureAwait(false);
                if (raster == null)
                {
                    await BosaltAsync().ConfigureAwait(false);
                    return;
                }

                await KilitliYaz(raster.Value.Png, raster.Value.Genislik, raster.Value.Yukseklik).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) { }
        catch { }
    }

    /// <summary>Arayüzdeki önizleme için logo görseli; logo yoksa ya da çözülemezse null.</summary>
    public async Task<ImageSource?> GorselAsync()
    {
        // Loads the disk copy on first use.
        var png = await BaytlarAsync();
        if (png == null) return null;

        try
        {
            // BitmapImage takes a random-access stream, so the bytes are copied into one;
            // DetachStream keeps the stream alive when the writer is disposed.
            using var akis = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            using (var yazici = new Windows.Storage.Streams.DataWriter(akis))
            {
                yazici.WriteBytes(png);
                await yazici.StoreAsync();
                await yazici.FlushAsync();
                yazici.DetachStream();
            }

            // Rewinds so the decoder starts at the PNG signature.
            akis.Seek(0);
            var gorsel = new BitmapImage();
            await gorsel.SetSourceAsync(akis);
            return gorsel;
        }
        catch { return null; }
    }

    /// <summary>
    /// Reads only the in-memory cache and never the disk, so HazirlaAsync must have completed for a
    /// stored logo to appear here.
    /// </summary>
    public byte[] BelgeBaytlari() => _png!;

    /// <summary>Belgedeki logo boyutunun, saklanan piksel ölçüleri üzerinden hesaplanması.</summary>
    public LogoOlcu.Olcu? Olc(double hedefAlan, double maxGenislik, double maxYukseklik)
        => _png == null ? null : LogoOlcu.Hesapla(_genislik, _yukseklik, hedefAlan, maxGenislik, maxYukseklik);

    /// <summary>Disk okumasının önceden tamamlanması.</summary>
    public async Task HazirlaAsync() => await BaytlarAsync().ConfigureAwait(false);

    /// <summary>
    /// Loads the disk copy first, then pairs the bytes with the computed size; null when there is
    /// no logo or LogoOlcu returns no size.
    /// </summary>
    public async Task<(byte[] Png, LogoOlcu.Olcu Boyut)?> BelgeLogosuAsync(
        double hedefAlan, double maxGenislik, double maxYukseklik)
    {
        await HazirlaAsync();
        var png = BelgeBaytlari();
        if (png == null) return null;

        var boyut = Olc(hedefAlan, maxGenislik, maxYukseklik);
        return boyut.HasValue ? (png, boyut.Value) : null;
    }

    /// <summary>
    /// Blocking counterpart of BosaltAsync. Marking the disk as read stops BaytlarAsync from
    /// reloading a file later, file errors are ignored, and Degisti fires with 0 after the
    /// semaphore is released.
    /// </summary>
    public void Temizle()
    {
        _kilit.Wait();
        _png = null;
        _genislik = _yukseklik = 0;
        _diskOkundu = true;
        try { if (File.Exists(DiskDosya)) File.Delete(DiskDosya); } catch { }
        _kilit.Release();
        Degisti?.Invoke(this, 0);
    }

    /// <summary>
    /// The flag is checked once without the lock and again under it, so concurrent first callers
    /// read the file once. Because the flag is set before reading, a missing, unreadable or
    /// malformed file is not retried.
    /// </summary>
    private async Task<byte[]?> BaytlarAsync()
    {
        if (_diskOkundu) return _png;
        await _kilit.WaitAsync().ConfigureAwait(false);
        try
        {
            if (_diskOkundu) return _png;
            _diskOkundu = true;
            if (!File.Exists(DiskDosya)) return null;
            var png = await File.ReadAllBytesAsync(DiskDosya).ConfigureAwait(false);
            // Takes the size from the IHDR header instead of decoding; a short file or a zero size
            // counts as no logo.
            var olcu = PngOlcusu(png);
            if (olcu == null) return null;
            _png = png;
            (_genislik, _yukseklik) = olcu.Value;
            return _png;
        }
        catch { return null; }
        finally { _kilit.Release(); }
    }

    /// <summary>
    /// Memory is updated first, so a failed disk write still leaves the new logo in use. The write
    /// goes to a per-process temp file that is then moved over the target, which is only ever
    /// replaced by a complete file. Degisti fires outside the lock with the current UTC ticks.
    /// </summary>
    private async Task KilitliYaz(byte[] png, int genislik, int yukseklik)
    {
        await _kilit.WaitAsync().ConfigureAwait(false);
        try
        {
            _png = png;
            _genislik = genislik;
            _yukseklik = yukseklik;
            _diskOkundu = true;
            Directory.CreateDirectory(DiskKlasor);
            var gecici = DiskDosya + "." + Environment.ProcessId + ".tmp";
            await File.WriteAllBytesAsync(gecici, png).ConfigureAwait(false);
            File.Move(gecici, DiskDosya, true);
        }
        catch { }
        finally { _kilit.Release(); }

        Degisti?.Invoke(this, DateTime.UtcNow.Ticks);
    }

    /// <summary>
    /// Awaitable form of Temizle, used for a 404 reply or an SVG that cannot be rendered.
    /// </summary>
    private async Task BosaltAsync()
    {
        await _kilit.WaitAsync().ConfigureAwait(false);
        try
        {
            _png = null;
            _genislik = _yukseklik = 0;
            _diskOkundu = true;
            try { if (File.Exists(DiskDosya)) File.Delete(DiskDosya); } catch { }
        }
        finally { _kilit.Release(); }

        Degisti?.Invoke(this, 0);
    }

    /// <summary>
    /// The page is sized in points equal to the SVG's own units, and the DPI scales it to the
    /// target. For a 200x50 viewBox, olcek is 512/200 = 2.56 and the DPI is round(184.32) = 184.
    /// The 200-point width then renders at 200*184/72 ≈ 511 pixels.
    /// </summary>
    private static (byte[] Png, int Genislik, int Yukseklik)? SvgdenPng(string svg)
    {
        if (string.IsNullOrWhiteSpace(svg)) return null;

        var (kaynakG, kaynakY) = SvgOlcusu(svg);
        if (kaynakG <= 0 || kaynakY <= 0) return null;

        var olcek = RasterUzunKenar / (double)Math.Max(kaynakG, kaynakY);
        byte[]? raster;
        try
        {
            // The license must be set before the first document is built.
            QuestPdfLisans.Kur();
            var belge = Document.Create(doc => doc.Page(page =>
            {
                page.Size(kaynakG, kaynakY, Unit.Point);
                page.Margin(0, Unit.Point);
                page.PageColor(Colors.Transparent);
                // FitArea scales the SVG into a page that already has its aspect ratio, so nothing
                // is distorted.
                page.Content().Svg(SvgImage.FromText(svg)).FitArea();
            }));

            var ayarlar = new ImageGenerationSettings
            {
                ImageFormat = ImageFormat.Png,
                RasterDpi = (int)Math.Round(72 * olcek)
            };
            // Only the first page image is kept; when none comes back, the empty array leads to a
            // null result.
            raster = belge.GenerateImages(ayarlar).FirstOrDefault() ?? Array.Empty<byte>();
        }
        catch { return null; }

        if (raster.Length == 0) return null;
        var kirpilmis = SeffafKenariKirp(raster);
        // When there is nothing to crop or cropping failed, the uncropped raster is kept and its
        // size is read from its PNG header.
        if (kirpilmis.HasValue) return kirpilmis.Value;

        var olcu = PngOlcusu(raster);
        return olcu is { } v ? (raster, v.Genislik, v.Yukseklik) : null;
    }

    /// <summary>
    /// Rasterin şeffaf kenarlarını kırpar; kırpılacak bir şey yoksa null döner.
    /// </summary>
    private static (byte[] Png, int Genislik, int Yukseklik)? SeffafKenariKirp(byte[] png)
    {
        try
        {
            using var akis = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            using (var yazici = new Windows.Storage.Streams.DataWriter(akis))
            {
                yazici.WriteBytes(png);
                yazici.StoreAsync().GetAwaiter().GetResult();
                yazici.FlushAsync().GetAwaiter().GetResult();
                yazici.DetachStream();
            }

            akis.Seek(0);
            var cozucu = Windows.Graphics.Imaging.BitmapDecoder.CreateAsync(akis).GetAwaiter().GetResult();
            var genislik = (int)cozucu.PixelWidth;
            var yukseklik = (int)cozucu.PixelHeight;
            if (genislik <= 0 || yukseklik <= 0) return null;

            // Straight-alpha Bgra8 puts each pixel's alpha in its fourth byte, with
            // premultiplication leaving colours untouched.
            var pikseller = cozucu.GetPixelDataAsync(
                Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8,
                Windows.Graphics.Imaging.BitmapAlphaMode.Straight,
                new Windows.Graphics.Imaging.BitmapTransform(),
                Windows.Graphics.Imaging.ExifOrientationMode.IgnoreExifOrientation,
                Windows.Graphics.Imaging.ColorManagementMode.DoNotColorManage)
                .GetAwaiter().GetResult().DetachPixelData();

            // Bounds start inverted, and each pixel with alpha above 8 widens them. In a
            // 100-pixel-wide image whose visible pixels fill columns 10 through 89, sol=10 and
            // sag=89, which gives a crop width of 80.
            int sol = genislik, sag = -1, ust = yukseklik, alt = -1;
            for (int y = 0; y < yukseklik; y++)
            for (int x = 0; x < genislik; x++)
            {
                int a = pikseller[(y * genislik + x) * 4 + 3];
                if (a <= 8) continue;
                if (x < sol) sol = x;
                if (x > sag) sag = x;
                if (y < ust) ust = y;
                if (y > alt) alt = y;
            }
            // Still inverted means no visible pixel, so a fully transparent image is left as it
            // is.
            if (sag < sol || alt < ust) return null;
            var kirpimGenislik = (uint)(sag - sol + 1);
            var kirpimYukseklik = (uint)(alt - ust + 1);
            // A box covering the whole image means there is nothing to trim.
            if (kirpimGenislik >= genislik && kirpimYukseklik >= yukseklik) return null;

            // Scaled size equals the source size, so Bounds is in the original pixel coordinates.
            var dönüşüm = new Windows.Graphics.Imaging.BitmapTransform
            {
                ScaledWidth = (uint)genislik,
                ScaledHeight = (uint)yukseklik,
                Bounds = new Windows.Graphics.Imaging.BitmapBounds
                {
                    X = (uint)sol,
                    Y = (uint)ust,
                    Width = kirpimGenislik,
                    Height = kirpimYukseklik,
                },
            };

            var kirpik = cozucu.GetPixelDataAsync(
                Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8,
                Windows.Graphics.Imaging.BitmapAlphaMode.Straight,
                dönüşüm,
                Windows.Graphics.Imaging.ExifOrientationMode.IgnoreExifOrientation,
                Windows.Graphics.Imaging.ColorManagementMode.DoNotColorManage)
                .GetAwaiter().GetResult();

            using var cikis = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            {
                var kodec = Windows.Graphics.Imaging.BitmapEncoder.CreateAsync(
                    Windows.Graphics.Imaging.BitmapEncoder.PngEncoderId, cikis)
                    .GetAwaiter().GetResult();
                // Re-encodes only the cropped pixels, keeping the source DPI.
                kodec.SetPixelData(
                    Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8,
                    Windows.Graphics.Imaging.BitmapAlphaMode.Straight,
                    kirpimGenislik, kirpimYukseklik,
                    cozucu.DpiX, cozucu.DpiY,
                    kirpik.DetachPixelData());
                kodec.FlushAsync().GetAwaiter().GetResult();
            }
            // Reads the encoded PNG back into a byte array of the stream's full length.
            cikis.Seek(0);
            var okuyucu = new Windows.Storage.Streams.DataReader(cikis);
            var uzunluk = (uint)cikis.Size;
            okuyucu.LoadAsync(uzunluk).GetAwaiter().GetResult();
            var kirpikPng = new byte[uzunluk];
            okuyucu.ReadBytes(kirpikPng);
            okuyucu.DetachStream();
            return (kirpikPng, (int)kirpimGenislik, (int)kirpimYukseklik);
        }
        catch { return null; }
    }

    /// <summary>
    /// A viewBox takes priority over width and height, with commas treated as spaces. "0 0 200 50"
    /// gives (200, 50), and "0,0,10.4,3.6" gives (10, 4). Otherwise the first width and the first
    /// height anywhere in the text are used. The result is (0, 0) when no size is found, and
    /// SvgdenPng rejects it.
    /// </summary>
    internal static (int Genislik, int Yukseklik) SvgOlcusu(string svg)
    {
        var viewBox = ViewBoxDeseni.Match(svg);
        if (viewBox.Success)
        {
            var parcalar = viewBox.Groups[1].Value.Replace(',', ' ')
                .Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parcalar.Length == 4
                && double.TryParse(parcalar[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var g)
                && double.TryParse(parcalar[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)
                && g > 0 && y > 0)
            {
                // Rounding can reach zero: a viewBox width of 0.3 becomes 0 and the SVG is
                // rejected.
                return ((int)Math.Round(g), (int)Math.Round(y));
            }
        }

        double? genislik = null, yukseklik = null;
        foreach (Match m in OlcuDeseni.Matches(svg))
        {
            if (!double.TryParse(m.Groups[2].Value, NumberStyles.Float,
                    CultureInfo.InvariantCulture, out var deger)) continue;
            if (m.Groups[1].Value.Equals("width", StringComparison.OrdinalIgnoreCase))
                genislik ??= deger;
            else
                yukseklik ??= deger;
        }

        return genislik is > 0 && yukseklik is > 0
            ? ((int)Math.Round(genislik.Value), (int)Math.Round(yukseklik.Value))
            : (0, 0);
    }

    private static (int Genislik, int Yukseklik)? PngOlcusu(byte[] png)
    {
        // PNG belgelerinde IHDR daima önde gelir: 8b imza, 4b uzunluk, 4b ad, 4b genişlik, 4b yükseklik.
        if (png.Length < 24) return null;
        // Big-endian reads; a value with the top bit set turns negative and fails the positive
        // check.
        int g = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
        int y = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
        return g > 0 && y > 0 ? (g, y) : null;
    }
}

/// <summary>
/// QuestPDF lisans türü, ilk belge üretiminden önce bir defa ayarlanır.
/// </summary>
internal static class QuestPdfLisans
{
    private static bool _kuruldu;

    /// <summary>
    /// Sets the QuestPDF license on the first call only; later calls return at once.
    /// </summary>
    public static void Kur()
    {
        if (_kuruldu) return;
        _kuruldu = true;
        QuestPDF.Settings.License = LicenseType.Professional;
    }
}
