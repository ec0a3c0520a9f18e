/*
 * Loads stock item images through three cache layers: decoded bitmaps in memory, raw bytes on disk
 * under local app data, and an HTTP download through a named client. Each lookup first turns the
 * stock code and image stamp into a relative path, and that path is the key for every dictionary
 * and for the disk file name. Concurrent requests for the same path share one in-flight task,
 * which removes itself when it finishes. Paths that return 404 or 410, or whose bytes will not
 * decode, are remembered and answered with null from then on. Other failures also yield null but
 * leave the path open for a later retry.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;

namespace ValbeLia.Desktop.Services
{
    public sealed class StokResimDeposu
    {
        private readonly IHttpClientFactory _fabrika;
        /// <summary>
        /// Decoded bitmaps keyed by relative path. Only successfully decoded images are stored
        /// here, so a hit can be returned without further checks.
        /// </summary>
        private readonly ConcurrentDictionary<string, BitmapImage> _ram;
        /// <summary>
        /// Also filled when bytes arrive but cannot be decoded. The bool value is never read; only
        /// the presence of the key matters.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> _kalici; // 404 olan yollar — tekrar denenmez
        /// <summary>
        /// Lets a second caller asking for the same path while it is loading await the same task
        /// instead of starting another disk read or download.
        /// </summary>
        private readonly ConcurrentDictionary<string, Task<BitmapImage>> _ucustakiler;
        // Windows'un WIC/WebP kod cozucusu eksik olabilir (Microsoft.WebpImageExtension). O
        // zaman HER WebP BitmapImage.SetSourceAsync'te sessizce basarisiz oluyordu — kullaniciya
        // hicbir sey gorunmuyordu ("resimler gozukmuyor"). Tek sefer teshis logu, sebebi gorunur kilar.
        private int _cozucuUyarisiYazildi;

        public StokResimDeposu(IHttpClientFactory fabrika)
        {
            _fabrika = fabrika;
            // Ordinal comparers make the keys match byte-for-byte, so paths that differ only in
            // letter case are cached separately.
            _ram = new ConcurrentDictionary<string, BitmapImage>(StringComparer.Ordinal);
            _kalici = new ConcurrentDictionary<string, bool>(StringComparer.Ordinal);
            _ucustakiler = new ConcurrentDictionary<string, Task<BitmapImage>>(StringComparer.Ordinal);
        }

        /// <summary>
        /// Resmi RAM onbelleginden dondurur; yoksa diskten ya da agdan getirmeyi baslatir.
        /// Resim yolu yoksa veya resim kalici olarak alinamiyorsa null doner.
        /// </summary>
        public Task<BitmapImage> ResimAsync(string stokKodu, string resimDamga)
        {
            string yol = ValbeLia.Core.Util.StokResimYolu.Goreli(stokKodu, resimDamga);
            // A null path means there is nothing to load, so null is returned without touching any
            // cache.
            if (yol == null) return Task.FromResult<BitmapImage>(null);
            if (_ram.TryGetValue(yol, out var bmp)) return Task.FromResult(bmp);
            // Permanent misses are checked only after the RAM hit, and before a new fetch is
            // joined or started.
            if (_kalici.ContainsKey(yol)) return Task.FromResult<BitmapImage>(null);
            return _ucustakiler.GetOrAdd(yol, GetirAsync);
        }

        private async Task<BitmapImage> GetirAsync(string yol)
        {
            try
            {
                // A disk hit skips the network. A null from the download means 404/410 (already
                // marked permanent) or another non-success status (left retryable).
                byte[] bayt = DisktenOku(yol) ?? await AgdanIndirAsync(yol); // RAM miss → disk → ag
                if (bayt == null) return null;
                var bmp = await GorseleCevirAsync(bayt);
                if (bmp == null) // bayt geldi ama Windows cozemedi (WebP codec eksik olabilir)
                {
                    // Marking the path means later calls return null at once instead of reading or
                    // downloading the same undecodable bytes again.
                    _kalici[yol] = true;
                    CozucuUyarisiniBirKezYaz(bayt.Length);
                    return null;
                }
                _ram[yol] = bmp;
                return bmp;
            }
            catch
            {
                // Exceptions from the network or decoding are not recorded in _kalici, so the next
                // ResimAsync call for this path tries again.
                return null; // yer tutucu kalir; sonra tekrar denenebilir
            }
            finally
            {
                // Runs on every exit path. Without it, a failed task would stay in the dictionary
                // and be handed to every later caller.
                _ucustakiler.TryRemove(yol, out _);
            }
        }

        private void CozucuUyarisiniBirKezYaz(int baytSayisi)
        {
            // Exchange returns the previous value, so only the first caller across all threads
            // sees 0 and writes the log line.
            if (Interlocked.Exchange(ref _cozucuUyarisiYazildi, 1) != 0) return;
            CokmeGunlugu.Bilgi(
                $"stok resmi cozulemedi ({baytSayisi} bayt geldi) — WebP kod cozucusu eksik olabilir " +
                "(Microsoft.WebpImageExtension). Kalem satirlarinda yer tutucu cizilecek.");
        }

        private async Task<byte[]> AgdanIndirAsync(string yol)
        {
            var client = _fabrika.CreateClient("ValbeLiaStokResim");
            using var yanit = await client.GetAsync(yol);
            // Only 404 and 410 count as permanent; a status such as 500 returns null without
            // marking and is retried later.
            if (yanit.StatusCode is HttpStatusCode.NotFound or HttpStatusCode.Gone)
            { _kalici[yol] = true; return null; } // olmayan resim tekrar istenmez
            if (!yanit.IsSuccessStatusCode) return null;
            var bayt = await yanit.Content.ReadAsByteArrayAsync();
            // Only bytes from a successful response reach the disk cache.
            DiskeYaz(yol, bayt);
            return bayt;
        }

        private static readonly string DiskKlasor = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "ValbeLia", "stok-resim");

        /// <summary>
        /// byte[] → InMemoryRandomAccessStream → DataWriter → Seek(0) → SetSourceAsync.
        /// Cozulemeyen (genisligi 0 kalan) resim icin null doner.
        /// </summary>
        private static async Task<BitmapImage> GorseleCevirAsync(byte[] bayt)
        {
            using var akis = new InMemoryRandomAccessStream();
            using (var yazici = new DataWriter(akis))
            {
                yazici.WriteBytes(bayt);
                await yazici.StoreAsync();
                await yazici.FlushAsync();
                // Detaching keeps the stream open when the writer is disposed; otherwise akis
                // would be closed before it is decoded.
                yazici.DetachStream();
            }
            // Writing leaves the position at the end, so it is rewound before the decoder reads
            // from the stream.
            akis.Seek(0);
            // ~48dp thumb-a gore kucuk cozunurluk; tam boyut gereksiz bellek.
            var bmp = new BitmapImage { DecodePixelWidth = 48 };
            await bmp.SetSourceAsync(akis);
            // A width of 0 after SetSourceAsync means nothing was decoded.
            return bmp.PixelWidth > 0 ? bmp : null;
        }

        private static string DiskYolu(string goreliYol)
        {
            // The file name is the first 16 hex characters (8 bytes) of the SHA-256 of the UTF-8
            // path, which gives a flat, fixed-length name with no path separators.
            var hash = Convert.ToHexString(
                System.Security.Cryptography.SHA256.HashData(
                    System.Text.Encoding.UTF8.GetBytes(goreliYol))).Substring(0, 16);
            return Path.Combine(DiskKlasor, hash + ".img");
        }

        private static byte[] DisktenOku(string goreliYol)
        {
            try
            {
                var p = DiskYolu(goreliYol);
                // A missing file or any read error counts as a cache miss, and the caller then
                // downloads the image.
                return File.Exists(p) ? File.ReadAllBytes(p) : null;
            }
            catch { return null; }
        }

        private static void DiskeYaz(string goreliYol, byte[] bayt)
        {
            try
            {
                Directory.CreateDirectory(DiskKlasor);
                var p = DiskYolu(goreliYol);
                var tmp = p + ".tmp";
                // Writing to a .tmp file first and then moving it over the final name means a
                // reader never sees a half-written .img. Any IO error is swallowed, so a disk
                // failure never changes the bytes that are returned.
                File.WriteAllBytes(tmp, bayt);
                File.Move(tmp, p, overwrite: true);
            }
            catch { }
        }
    }
}
