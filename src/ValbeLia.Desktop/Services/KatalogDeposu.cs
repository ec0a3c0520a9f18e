using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Kataloglar (PDF) bu bilgisayarda <c>LocalAppData\ValbeLia\Kataloglar</c> altında tutulur;
/// çevrimdışı okuma için gereklidir.
///
/// Sürüm sayacı <see cref="ISettingsStore"/> içinde durur (anahtar: <c>katalog_surum_{id}</c>);
/// dosya adı olarak Id'nin dosya adına uygun hâli kullanılır.
/// </summary>
public sealed class KatalogDeposu : IKatalogDeposu
{
    private readonly IHttpClientFactory _fabrika;
    private readonly ISettingsStore _ayarlar;

    private const string SurumAnahtarOnEki = "katalog_surum_";
    private const string OnizlemeSurumOnEki = "katalog_onizleme_surum_";
    private const string KucukSurumOnEki = "katalog_kucuk_surum_";
    private const string OnizlemeEki = ".onizleme.jpg";
    private const string KucukEki = ".kucuk.png";
    private const string GeciciEki = ".indiriliyor";

    /// <summary>
    /// Manifest şeması; şeması farklı olan manifest okunmaz.
    /// </summary>
    private const int ManifestSemasi = 1;

    // Aynı katalog bir kez iner; aynı anda gelen talepler aynı görevi paylaşır ve arayüze aynı
    // oranı verir.
    private readonly ConcurrentDictionary<string, Indirme> _aktif = new();

    /// <summary>Artıkları oturum başına tek kez süpür.</summary>
    private int _artikSupurmeYapildi;

    public KatalogDeposu(IHttpClientFactory fabrika, ISettingsStore ayarlar)
    {
        _fabrika = fabrika;
        _ayarlar = ayarlar;
    }

    /// <summary>
    /// Every access re-runs CreateDirectory, which does nothing if the folder exists. Callers can
    /// therefore write to the folder without checking it first.
    /// </summary>
    private static string Klasor
    {
        get
        {
            var yol = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ValbeLia", "Kataloglar");
            Directory.CreateDirectory(yol);
            return yol;
        }
    }

    /// <summary>
    /// The file name comes from Guvenli(Id), so an Id "abc" maps to "abc.pdf" in Klasor.
    /// </summary>
    public string YerelYol(Katalog katalog) => Path.Combine(Klasor, Guvenli(katalog.Id) + ".pdf");

    private static string OnizlemeYolu(Katalog katalog) =>
        Path.Combine(Klasor, Guvenli(katalog.Id) + OnizlemeEki);

    private static string KucukResimYolu(Katalog katalog) =>
        Path.Combine(Klasor, Guvenli(katalog.Id) + KucukEki);

    public bool IndirilmisMi(Katalog katalog) => File.Exists(YerelYol(katalog));

    // ---------- Manifest (çevrimdışı katalog listesi) ----------
    // Son bilinen katalog listesi diske yazılır; çevrimdışı açılışta aynı yerden okunur.
    private static string ManifestYolu => Path.Combine(Klasor, "manifest.json");

    /// <summary>
    /// Null means no usable manifest: the file is missing, unreadable or malformed, has another
    /// schema, or has an empty list. A missing list throws here and is caught below.
    /// </summary>
    public IReadOnlyList<Katalog>? ManifestOku()
    {
        try
        {
            if (!File.Exists(ManifestYolu))
                return null;
            using var akis = File.OpenRead(ManifestYolu);
            var kayit = JsonSerializer.Deserialize<ManifestKaydi>(akis);
            // Şeması bilinmeyen ya da boş manifest okunmaz.
            var okunur = kayit is not null && kayit.Sema == ManifestSemasi && kayit.Kataloglar.Count > 0;
            return okunur ? kayit!.Kataloglar : null;
        }
        catch
        {
            return null; // bozuk/erişilemez manifest uygulamayı çökertmez
        }
    }

    public void ManifestYaz(IReadOnlyList<Katalog> kataloglar)
    {
        // Boş liste yazılmaz: yazılsaydı son bilinen kataloglar çevrimdışı okunamazdı.
        if (kataloglar.Count == 0)
            return;
        try
        {
            // Geçici dosyaya yaz + Move — okuyan taraf yarım dosyayla karşılaşmaz.
            var gecici = ManifestYolu + GeciciEki;
            // The using block closes the temp file before Move. An open handle would make the move
            // fail.
            using (var akis = File.Create(gecici))
                JsonSerializer.Serialize(akis, new ManifestKaydi(ManifestSemasi, kataloglar));
            File.Move(gecici, ManifestYolu, overwrite: true);
        }
        catch
        {
            // sessiz: bir sonraki yazma tekrar dener
        }
    }

    /// <summary>
    /// Versions are compared as plain strings: stored "3" against catalog "4" gives GuncelMi false
    /// and GuncellemeVarMi true. Without a PDF on disk, both methods return false.
    /// </summary>
    public bool GuncelMi(Katalog katalog) =>
        IndirilmisMi(katalog) && IndirilmisSurum(katalog.Id) == katalog.Versiyon;

    public bool GuncellemeVarMi(Katalog katalog) =>
        IndirilmisMi(katalog) && IndirilmisSurum(katalog.Id) != katalog.Versiyon;

    private string IndirilmisSurum(string id) => _ayarlar.Get(SurumAnahtarOnEki + Guvenli(id));

    public bool Suruyor(Katalog katalog) => _aktif.ContainsKey(katalog.Id);

    /// <summary>
    /// Returns 0 when no download for this Id is running.
    /// </summary>
    public double SonOran(Katalog katalog) =>
        _aktif.TryGetValue(katalog.Id, out var indirme) ? indirme.SonOran : 0;

    public async Task<string> IndirAsync(Katalog katalog, IProgress<double>? ilerleme = null,
        CancellationToken ct = default)
    {
        var hedef = YerelYol(katalog);
        if (GuncelMi(katalog))
            return hedef;

        // While a download is running, callers with the same Id get the same Indirme. Baslat
        // guarantees its task is created only once.
        var indirme = _aktif.GetOrAdd(katalog.Id, _ => new Indirme());
        // İptal yalnız bu çağıranın beklemesini keser; indirme diğer bekleyenler için sürer.
        var gorev = indirme.Baslat(() => CalistirAsync(katalog, hedef, indirme));
        // Subscribes after Baslat so the caller immediately receives the current ratio, even when
        // joining late.
        indirme.Abone(ilerleme);
        // The finally removes this caller's progress sink, so a cancelled or finished waiter gets
        // no further reports.
        try { return await gorev.WaitAsync(ct).ConfigureAwait(false); }
        finally { indirme.Birak(ilerleme); }
    }

    private async Task<string> CalistirAsync(Katalog katalog, string hedef, Indirme indirme)
    {
        // The entry leaves _aktif on success and on failure. The next IndirAsync then starts a
        // fresh Indirme, and Suruyor turns false.
        try { return await IndirmeyiYurutAsync(katalog, hedef, indirme).ConfigureAwait(false); }
        finally { _aktif.TryRemove(katalog.Id, out _); }
    }

    private async Task<string> IndirmeyiYurutAsync(Katalog katalog, string hedef, Indirme indirme)
    {
        var gecici = hedef + GeciciEki;
        var istemci = _fabrika.CreateClient("ValbeLiaDosyaIndirme");
        var adres = Adres(katalog.DosyaUrl);

        // ResponseHeadersRead returns once the headers arrive, so the body is streamed rather than
        // buffered whole. No temp file exists yet, so a failure here leaves nothing to clean up.
        using var yanit = await istemci.GetAsync(adres, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
        yanit.EnsureSuccessStatusCode();
        // Without Content-Length, toplam is 0 and no progress is reported at all.
        var toplam = yanit.Content.Headers.ContentLength ?? 0L;

        // The network filter must come before the general IOException filter, which would
        // otherwise also catch socket failures. All writing goes to the temp file, so the existing
        // PDF is replaced only by the final Move.
        try
        {
            using (var kaynak = await yanit.Content.ReadAsStreamAsync().ConfigureAwait(false))
            using (var cikti = File.Create(gecici))
            {
                // 81920 bytes stays below the 85,000-byte large-object-heap threshold.
                var tampon = new byte[81920];
                long okunanToplam = 0;
                // Starting at -1 makes the first chunk always report.
                double sonRapor = -1;

                int okunan;
                while ((okunan = await kaynak.ReadAsync(tampon).ConfigureAwait(false)) > 0)
                {
                    await cikti.WriteAsync(tampon.AsMemory(0, okunan)).ConfigureAwait(false);
                    okunanToplam += okunan;

                    if (toplam <= 0)
                        continue;
                    // Arayüzü boğmamak için her %0,5'te bir ya da sonda bildir.
                    var oran = Math.Min(okunanToplam / (double)toplam, 1d);
                    // Example: at 10,000,000 bytes, a report is sent about every 50,000 bytes, so
                    // about 200 reports in total.
                    if (oran - sonRapor >= 0.005 || oran >= 1)
                    {
                        sonRapor = oran;
                        indirme.Bildir(oran);
                    }
                }
            }

            // Runs after both streams are disposed, so neither file is still held open.
            File.Move(gecici, hedef, overwrite: true);
        }
        catch (Exception ex) when (ex is HttpIOException
            || (ex is IOException io && io.InnerException is System.Net.Sockets.SocketException))
        {
            TemizSil(gecici);
            throw new InvalidOperationException(
                "Bağlantı yarıda kesildi. Elinizdeki katalog olduğu gibi duruyor; tekrar deneyebilirsiniz.");
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            TemizSil(gecici);
            throw new InvalidOperationException(
                "Katalog diske yazılamadı. Dosya başka bir programda açık olabilir; kapatıp tekrar deneyin.");
        }
        catch
        {
            TemizSil(gecici); // yarım dosya kalmasın
            throw;
        }

        // The version is recorded only after the move succeeds. A failed download keeps the old
        // counter, so GuncellemeVarMi stays true.
        _ayarlar.Set(SurumAnahtarOnEki + Guvenli(katalog.Id), katalog.Versiyon);
        return hedef;
    }

    // ---------- Kapak önizlemesi ----------
    // PDF indirilmemiş kataloglar için sunucudaki önizleme görseli indirilir.
    // Önizleme hatası hiçbir zaman dışarı sızmaz.

    /// <summary>Önizleme görselinin yolu; PDF elimizde ya da <see cref="Katalog.OnizlemeUrl"/> yoksa null.</summary>
    public async Task<string?> OnizlemeHazirlaAsync(Katalog katalog, CancellationToken ct = default)
    {
        if (IndirilmisMi(katalog))
            return null; // PDF varken önizleme gerekmez

        var hedef = OnizlemeYolu(katalog);
        var surumAnahtari = OnizlemeSurumOnEki + Guvenli(katalog.Id);
        // A stored version that differs from Versiyon forces a fresh download of the preview.
        if (File.Exists(hedef) && _ayarlar.Get(surumAnahtari) == katalog.Versiyon)
            return hedef;

        var adres = katalog.OnizlemeUrl;
        if (string.IsNullOrEmpty(adres))
            return null;

        var gecici = hedef + GeciciEki;
        try
        {
            var istemci = _fabrika.CreateClient("ValbeLiaDosyaIndirme");
            var veri = await istemci.GetByteArrayAsync(Adres(adres), ct).ConfigureAwait(false);
            // An empty response writes no file and records no version.
            if (veri.Length == 0)
                return null;

            await File.WriteAllBytesAsync(gecici, veri, ct).ConfigureAwait(false);
            File.Move(gecici, hedef, overwrite: true);
            _ayarlar.Set(surumAnahtari, katalog.Versiyon);
            return hedef;
        }
        catch (OperationCanceledException)
        {
            TemizSil(gecici);
            return null;
        }
        catch (Exception)
        {
            // Ağ / HTTP hatası / yarım indirme — önizleme yoksa yoktur.
            TemizSil(gecici);
            return null;
        }
    }

    public void OnizlemeSil(Katalog katalog)
    {
        TemizSil(OnizlemeYolu(katalog));
        _ayarlar.Set(OnizlemeSurumOnEki + Guvenli(katalog.Id), null);
    }

    // ---------- Küçük resim (açılış ekranı için) ----------
    // Yalnız güncel indirilmiş PDF'in ilk sayfasından üretilir.

    /// <summary>Küçük resmin yolu (ilk sayfa görseli); PDF güncel değilse ya da üretilemezse null.</summary>
    public async Task<string?> KucukResimHazirlaAsync(Katalog katalog, CancellationToken ct = default)
    {
        if (!GuncelMi(katalog))
            return null;

        var hedef = KucukResimYolu(katalog);
        var surumAnahtari = KucukSurumOnEki + Guvenli(katalog.Id);
        if (File.Exists(hedef) && _ayarlar.Get(surumAnahtari) == katalog.Versiyon)
            return hedef;

        var gecici = hedef + GeciciEki;
        try
        {
            // FileShare.Read lets other readers open the PDF while the thumbnail is rendered.
            await using var pdf = new FileStream(YerelYol(katalog), FileMode.Open, FileAccess.Read, FileShare.Read,
                bufferSize: 16384, useAsync: true);
            var belge = await Windows.Data.Pdf.PdfDocument.LoadFromStreamAsync(pdf.AsRandomAccessStream()).AsTask(ct)
                .ConfigureAwait(true);
            if (belge.PageCount == 0)
                return null;

            using var sayfa = belge.GetPage(0);
            using var akis = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            Windows.Data.Pdf.PdfPageRenderOptions secenek = new()
                { DestinationWidth = 600 }; // yükseklik verilmez: oran korunur
            await sayfa.RenderToStreamAsync(akis, secenek).AsTask(ct).ConfigureAwait(true);
            // Rendering leaves the position at the end of the stream. Without this rewind, the
            // copy below would write nothing.
            akis.Seek(0);

            await using var okuyucu = akis.AsStreamForRead();
            await using (var cikti = new FileStream(gecici, FileMode.Create, FileAccess.Write, FileShare.None,
                bufferSize: 16384, useAsync: true))
                await okuyucu.CopyToAsync(cikti, ct).ConfigureAwait(true);

            // The temp file is closed when its using block ends, so the move can replace the
            // target.
            File.Move(gecici, hedef, overwrite: true);
            _ayarlar.Set(surumAnahtari, katalog.Versiyon);
            return hedef;
        }
        catch (OperationCanceledException)
        {
            TemizSil(gecici);
            return null;
        }
        catch (Exception)
        {
            // hasarlı PDF / parola / az bellek — yarım küçük resim silinir
            TemizSil(gecici);
            return null;
        }
    }

    /// <summary>Açılış küçük resmini ve sürüm kaydını siler.</summary>
    public void KucukResimSil(Katalog katalog)
    {
        TemizSil(KucukResimYolu(katalog));
        _ayarlar.Set(KucukSurumOnEki + Guvenli(katalog.Id), null);
    }

    // ---------- Yönetim ekranı ----------

    public void Temizle()
    {
        // Dosya + sürüm sayacı birlikte düşer: sayaçta kalan bir sürüm, dosya geri indirilince
        // yanlışlıkla "güncel" sayılırdı. Liste, dosyalar silinmeden önce alınır.
        var bilinenler = DiskteBilinenSurumler().ToList();

        // Geçici dosyalar ve süren indirmelerin dosyaları dışında hepsini sil
        try
        {
            // This also deletes manifest.json, which matches neither exception.
            foreach (var yol in Directory.EnumerateFiles(Klasor, "*", SearchOption.TopDirectoryOnly))
                if (!yol.EndsWith(GeciciEki, StringComparison.OrdinalIgnoreCase) && !SurenDosyaMi(yol))
                    TemizSil(yol);
        }
        catch (DirectoryNotFoundException) { }
        catch (IOException) { }

        // ToList above enumerates the lazy iterator before anything is deleted. Enumerating
        // afterwards would find no files and clear no keys.
        foreach (var (ad, onEk) in bilinenler)
            _ayarlar.Set(onEk + ad, null);
    }

    public long ToplamBoyut()
    {
        try
        {
            // Includes every top-level file: manifest, previews, thumbnails and leftover temp
            // files.
            return new DirectoryInfo(Klasor).EnumerateFiles("*", SearchOption.TopDirectoryOnly)
                .Sum(f => f.Length);
        }
        catch (DirectoryNotFoundException)
        {
            return 0;
        }
        catch (IOException)
        {
            return 0;
        }
    }

    // ---------- Artıkların silinmesi ----------
    public void ArtiklariTemizle()
    {
        // Süren indirmeye ait olmayan yarım .indiriliyor dosyaları ve eski önizleme klasörü; oturumda bir kez.
        if (Interlocked.Exchange(ref _artikSupurmeYapildi, 1) != 0)
            return;
        try
        {
            // Leftovers include manifest.json.indiriliyor and preview/thumbnail temp files.
            // SurenDosyaMi protects only a running PDF and its temp file.
            foreach (var yol in Directory.EnumerateFiles(Klasor, "*.indiriliyor", SearchOption.TopDirectoryOnly))
                if (!SurenDosyaMi(yol))
                    TemizSil(yol);
        }
        catch (DirectoryNotFoundException) { }
        catch (IOException) { }

        EskiOnizlemeKlasorunuSupur();
    }

    /// <summary>Eski önizlemelerin ayrı klasörünü (LocalAppData\ValbeLia\KatalogOnizleme) siler;
    /// önizlemeler artık Kataloglar klasöründe tutuluyor.</summary>
    private static void EskiOnizlemeKlasorunuSupur()
    {
        try
        {
            var eski = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ValbeLia", "KatalogOnizleme");
            if (Directory.Exists(eski))
                Directory.Delete(eski, recursive: true);
        }
        catch (IOException) { }
        catch (UnauthorizedAccessException) { }
    }

    public void YetimleriTemizle(IReadOnlySet<string> gecerliIdler)
    {
        // Geçerli liste boşsa dayanak yok — hiçbir şey silinmez.
        if (gecerliIdler.Count == 0)
            return;

        // Ids pass through Guvenli so they compare against file names. Comparison ignores case,
        // like file names on Windows.
        var gecerli = new HashSet<string>(gecerliIdler.Select(Guvenli), StringComparer.OrdinalIgnoreCase);

        // Üç dosya türü: .pdf (katalog), .onizleme.jpg (kapak önizlemesi), .kucuk.png (açılış küçük resmi).
        void Supur(string desen, string sonek, string surumOnEki)
        {
            try
            {
                foreach (var yol in Directory.EnumerateFiles(Klasor, desen, SearchOption.TopDirectoryOnly))
                {
                    var ad = Path.GetFileName(yol);
                    // A pattern with a three-letter extension such as "*.pdf" can also match
                    // longer extensions, so the suffix is checked again here.
                    if (!ad.EndsWith(sonek, StringComparison.OrdinalIgnoreCase))
                        continue;

                    // Example: "abc.onizleme.jpg" with suffix ".onizleme.jpg" gives Id "abc".
                    var id = ad[..^sonek.Length];
                    if (gecerli.Contains(id) || _aktif.ContainsKey(id))
                        continue;

                    TemizSil(yol);
                    _ayarlar.Set(surumOnEki + id, null);
                }
            }
            catch (DirectoryNotFoundException) { }
            catch (IOException) { }
        }

        Supur("*.pdf", ".pdf", SurumAnahtarOnEki);
        Supur("*.onizleme.jpg", OnizlemeEki, OnizlemeSurumOnEki);
        Supur("*.kucuk.png", KucukEki, KucukSurumOnEki);
    }

    /// <summary>Diskteki her dosya için (dosya adındaki Id, sürüm anahtarı ön eki).</summary>
    private static IEnumerable<(string Ad, string OnEki)> DiskteBilinenSurumler()
    {
        string[] klasorDosyalari;
        // The file list is taken up front because C# forbids yield return inside a try that has a
        // catch clause. Example: "abc.kucuk.png" yields ("abc", "katalog_kucuk_surum_").
        try { klasorDosyalari = Directory.GetFiles(Klasor, "*", SearchOption.TopDirectoryOnly); }
        catch (DirectoryNotFoundException) { yield break; }
        catch (IOException) { yield break; }

        foreach (var yol in klasorDosyalari)
        {
            var ad = Path.GetFileName(yol);
            if (ad.EndsWith(OnizlemeEki, StringComparison.OrdinalIgnoreCase))
                yield return (ad[..^OnizlemeEki.Length], OnizlemeSurumOnEki);
            else if (ad.EndsWith(KucukEki, StringComparison.OrdinalIgnoreCase))
                yield return (ad[..^KucukEki.Length], KucukSurumOnEki);
            else if (ad.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                yield return (ad[..^".pdf".Length], SurumAnahtarOnEki);
        }
    }

    /// <summary>Dosya şu an inen bir kataloğun PDF'i ya da geçici dosyası mı.</summary>
    private bool SurenDosyaMi(string yol)
    {
        var ad = Path.GetFileName(yol);
        foreach (var id in _aktif.Keys)
        {
            var guvenli = Guvenli(id);
            // Only PDF downloads are tracked in _aktif, so only "<id>.pdf" and
            // "<id>.pdf.indiriliyor" count as in progress.
            if (ad.Equals(guvenli + ".pdf", StringComparison.OrdinalIgnoreCase)
                || ad.Equals(guvenli + ".pdf" + GeciciEki, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    // ---------- Yardımcılar ----------

    /// <summary>HTTP adreslerini HTTPS'e çevirir; diğer adresler olduğu gibi kalır.</summary>
    private static string Adres(string url) =>
        url.StartsWith("http", StringComparison.OrdinalIgnoreCase)
            ? url.Replace("http://", "https://", StringComparison.OrdinalIgnoreCase)
            : url;

    /// <summary>
    /// A missing file or a locked file is skipped without throwing, so cleanup paths never fail
    /// because of it.
    /// </summary>
    private static void TemizSil(string yol)
    {
        try
        {
            if (File.Exists(yol))
                File.Delete(yol);
        }
        catch (IOException) { /* başka bir süreç tutuyor; bir sonraki silmede giderilir */ }
        catch (UnauthorizedAccessException) { }
    }

    private static string Guvenli(string id)
    {
        // GUID'ler dosya adına birebir oturur; değillerse bile diske yol atlamamalı.
        var temiz = id.Trim();
        // Example: on Windows, "a/b" becomes "a_b".
        foreach (var harf in Path.GetInvalidFileNameChars())
            temiz = temiz.Replace(harf, '_');
        // An Id that is empty after trimming still gets a usable file name.
        return string.IsNullOrEmpty(temiz) ? "katalog" : temiz;
    }

    /// <summary>
    /// Diske yazılan manifestin içeriği: şema numarası ve katalog listesi.
    /// </summary>
    private sealed record ManifestKaydi(int Sema, IReadOnlyList<Katalog> Kataloglar);

    /// <summary>Aynı katalog için tek indirme: aboneler ilerlemeyi alır, hepsi aynı görevi bekler.</summary>
    private sealed class Indirme
    {
        // Abone listesi ve son oran aynı kilitle korunur.
        private readonly Lock _kilit = new();
        private readonly List<IProgress<double>> _aboneler = new();
        private Task<string>? _gorev;

        public double SonOran { get; private set; }

        public Task<string> Baslat(Func<Task<string>> uretici)
        {
            // ??= inside the lock makes concurrent callers share one task and run the producer
            // only once.
            using (_kilit.EnterScope())
                return _gorev ??= uretici();
        }

        public void Abone(IProgress<double>? p)
        {
            if (p is null)
                return;

            // Geç katılan son oranı hemen alır.
            double suAn;
            using (_kilit.EnterScope())
            {
                _aboneler.Add(p);
                suAn = SonOran;
            }

            // Reported outside the lock so the subscriber's callback cannot block other threads on
            // _kilit.
            p.Report(suAn);
        }

        public void Birak(IProgress<double>? p)
        {
            if (p is null)
                return;

            using (_kilit.EnterScope())
                _aboneler.Remove(p);
        }

        public void Bildir(double oran)
        {
            IProgress<double>[] kopya;
            using (_kilit.EnterScope())
            {
                SonOran = oran;
                kopya = _aboneler.ToArray(); // bildirimler kilit dışında yapılır
            }

            // Iterates over the copy, so Abone or Birak can change the list during reports.
            foreach (var abone in kopya)
                abone.Report(oran);
        }
    }
}
