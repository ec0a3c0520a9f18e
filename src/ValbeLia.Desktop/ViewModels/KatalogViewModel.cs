/*
 * Drives the catalog page. LoadAsync first paints a cached manifest from the store when the list
 * is empty, then fetches the list from the service, saves it as the new manifest, marks new and
 * updated rows, and splits them into firma, fabrika and other groups. It also removes local files
 * for catalogs no longer listed and shows progress for downloads still running. After every load
 * or cache clear, one background chain prepares thumbnails for current rows and cover previews for
 * the rest; starting a new chain cancels the previous one through the shared _gorselCts.
 * HazirlaAsync returns a local path for a row, downloading it first when the local copy is not
 * current.
 */
using System.Net;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// "Katalogler" sayfasının durum nesnesi.
/// </summary>
public sealed partial class KatalogViewModel : ObservableObject
{
    private readonly IKatalogService _servis;
    private readonly IKatalogDeposu _depo;
    private readonly ISettingsStore _ayarlar;
    /// <summary>
    /// Token source of the image chain now running. GorselleriHazirla swaps it atomically, and the
    /// chain clears it itself only if it still owns the slot.
    /// </summary>
    private CancellationTokenSource? _gorselCts;

    /// <summary>Ekranda listelenen tüm katalog satırları.</summary>
    public BulkObservableCollection<KatalogSatir> Kataloglar { get; }

    /// <summary>Kategorisi "firma" olan satırlar.</summary>
    public BulkObservableCollection<KatalogSatir> Firma { get; }

    /// <summary>Kategorisi "fabrika" olan satırlar.</summary>
    public BulkObservableCollection<KatalogSatir> Fabrika { get; }

    /// <summary>Ne Firma'ya ne Fabrika'ya giren satırlar.</summary>
    public BulkObservableCollection<KatalogSatir> Diger { get; }

    /// <summary>
    /// Each flag is true when its group collection holds at least one row after GruplariKur, so
    /// bindings can tell whether a group is empty.
    /// </summary>
    [ObservableProperty] public partial bool FirmaVar { get; set; }
    [ObservableProperty] public partial bool FabrikaVar { get; set; }
    [ObservableProperty] public partial bool DigerVar { get; set; }

    [ObservableProperty]
    public partial bool IsLoading { get; set; }

    [ObservableProperty]
    public partial string? HataMesaji { get; set; }

    /// <summary>
    /// En son hatanın HTTP durum kodu — varsa; değilse boş kalır.
    /// </summary>
    [ObservableProperty]
    public partial int? HataKodu { get; set; }

    /// <summary>
    /// Ağdan en az bir kez başarıyla liste alınıp alınmadığı. Önbellekten çizilmiş ama ağ
    /// şansı olmamış bir ekranda "size yayın yok" demek yalan olurdu.
    /// </summary>
    [ObservableProperty]
    public partial bool VeriYuklendi { get; set; }

    /// <summary>Ekranda gerçekten görünen satır adedi.</summary>
    public int ToplamAdet => Kataloglar.Count;

    /// <summary>
    /// True only once a network load has succeeded and left the list empty. Cache-only or failed
    /// loads never set VeriYuklendi, so they never report an empty list.
    /// </summary>
    public bool BosMu => VeriYuklendi && Kataloglar.Count == 0;

    /// <summary>
    /// Sayfa başlığı; liste doluysa adedi de gösterir.
    /// </summary>
    public string Baslik => Kataloglar.Count > 0 ? $"Kataloglar ({Kataloglar.Count})" : "Kataloglar";

    /// <summary>
    /// Setting this also raises change notifications for OnbellekMetni and OnbellekVar, because
    /// both are computed from it.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OnbellekMetni), nameof(OnbellekVar))]
    public partial long OnbellekBoyut { get; set; }

    public bool OnbellekVar => OnbellekBoyut > 0L;

    /// <summary>
    /// Picks the unit by strict thresholds: above 1 GiB shows GB, above 1 MiB shows MB, otherwise
    /// KB, with at most one decimal. Example: 1,572,864 bytes exceeds 1,048,576, so it shows 1.5
    /// MB. Exactly 1,073,741,824 bytes is not above the GB limit, so it shows 1024 MB.
    /// </summary>
    public string OnbellekMetni
    {
        get
        {
            if (OnbellekBoyut > 1073741824L)
            {
                return $"Yerelde {(OnbellekBoyut / 1073741824.0).ToString("0.#", Bicimler.Tr)} GB";
            }
            return OnbellekBoyut > 1024 * 1024
                ? $"Yerelde {(OnbellekBoyut / (1024.0 * 1024)).ToString("0.#", Bicimler.Tr)} MB"
                : $"Yerelde {(OnbellekBoyut / 1024.0).ToString("0.#", Bicimler.Tr)} KB";
        }
    }

    public KatalogViewModel(IKatalogService servis, IKatalogDeposu depo, ISettingsStore ayarlar)
    {
        _servis = servis;
        _depo = depo;
        _ayarlar = ayarlar;
        Kataloglar = [];
        Firma = [];
        Fabrika = [];
        Diger = [];
    }

    /// <summary>
    /// Generated command. A call made while IsLoading is true returns at once, so overlapping loads
    /// are ignored.
    /// </summary>
    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default)
    {
        if (IsLoading)
        {
            return;
        }
        IsLoading = true;
        HataMesaji = null;
        HataKodu = null;

        _depo.ArtiklariTemizle();
        // Önbellek varsa önce onu çiz, ardından ağ listesiyle yenile.
        if (Kataloglar.Count == 0)
        {
            // The cache is drawn only when no rows are shown yet. Later reloads keep the current
            // rows until the network answer replaces them.
            IReadOnlyList<Core.Models.Katalog>? onbellek = _depo.ManifestOku();
            if (onbellek is { Count: > 0 })
            {
                var ilk = onbellek.Select(k => new KatalogSatir(k)).ToList();
                foreach (KatalogSatir s in ilk)
                {
                    s.DurumTazele(_depo);
                }
                // TOPLU geçiş — kaydırma listesi her elemanda kendini tekrar ölçmesin diye.
                Kataloglar.ReplaceAll(ilk);
                GruplariKur(ilk);
                OnbellekBoyut = _depo.ToplamBoyut();
                // These computed properties have no backing field that notifies, so they must be
                // raised by hand after the collections change.
                OnPropertyChanged(nameof(BosMu));
                OnPropertyChanged(nameof(ToplamAdet));
                OnPropertyChanged(nameof(Baslik));
                // Images start at once for the cached rows. The call at the end of the method
                // cancels this chain and restarts it on the rows then shown.
                GorselleriHazirla([.. Kataloglar]);
            }
        }
        try
        {
            IReadOnlyList<Core.Models.Katalog> listesi = await _servis.GetKataloglarAsync(ct);
            ct.ThrowIfCancellationRequested(); // iptal edildiyse bu yanıt alakasız — hiçbir şey yapma
            // The fresh list is saved before the screen is updated, so a later start can draw it
            // from cache.
            _depo.ManifestYaz(listesi);

            var satirlar = listesi.Select(k => new KatalogSatir(k)).ToList();
            foreach (KatalogSatir s in satirlar)
            {
                s.DurumTazele(_depo);
            }

            // Highlights are read from settings before BildirimleriGoruldu records this list as
            // seen.
            KatalogBildirimi.Vurgular vurgular = KatalogYeniIsaret.Vurgulari(_ayarlar, listesi);
            foreach (KatalogSatir s in satirlar)
            {
                // An updated row is also flagged Yeni. For example, an id found only in
                // Guncellenen gets Guncellendi true and Yeni true.
                s.Guncellendi = vurgular.Guncellenen.Contains(s.Kaynak.Id);
                s.Yeni = s.Guncellendi || vurgular.Yeni.Contains(s.Kaynak.Id);
            }
            KatalogYeniIsaret.BildirimleriGoruldu(_ayarlar, listesi);

            // TOPLU geçiş — kaydırma listesi her elemanda kendini tekrar ölçmesin diye.
            Kataloglar.ReplaceAll(satirlar);
            GruplariKur(satirlar);

            // Artık sunucuda olmayan katalogların yerel dosyaları temizlenir.
            _depo.YetimleriTemizle(listesi.Select(k => k.Id).ToHashSet(StringComparer.Ordinal));
            // Size is read after orphan removal, so it reflects the deleted files.
            OnbellekBoyut = _depo.ToplamBoyut();

            // Önceden başlamış ve hâlâ süren indirmelerin ilerlemesi satırlarda gösterilir.
            foreach (KatalogSatir s in satirlar)
            {
                if (_depo.Suruyor(s.Kaynak))
                {
                    // Not awaited. Each running download is followed in the background without
                    // holding up the load.
                    _ = SurenIndirmeyiTakipEtAsync(s);
                }
            }
            // Set only on the success path, so BosMu stays false after cache-only or failed loads.
            VeriYuklendi = true;
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
        }
        catch (Exception ex)
        {
            // HataKodu is set only when ApiHata.Kod returns a status; otherwise it stays null.
            HttpStatusCode? kod = ApiHata.Kod(ex);
            HataKodu = kod.HasValue ? (int)kod.Value : null;
            HataMesaji = ApiHata.Mesaj(ex);
        }
        finally
        {
            IsLoading = false;
            // Raised in finally, so the derived properties refresh after success, error or
            // cancellation alike.
            OnPropertyChanged(nameof(BosMu));
            OnPropertyChanged(nameof(ToplamAdet));
            OnPropertyChanged(nameof(Baslik));
        }
        // Sits outside the try, so it also runs after an error, restarting the image chain on
        // whatever rows are now shown.
        GorselleriHazirla([.. Kataloglar]);
    }

    private void GruplariKur(IReadOnlyList<KatalogSatir> satirlar)
    {
        List<KatalogSatir> firma = satirlar.Where(s => KategoriMi(s, "firma")).ToList();
        List<KatalogSatir> fabrika = satirlar.Where(s => KategoriMi(s, "fabrika")).ToList();
        // Rows in neither group land here, including rows whose Kategori is null or any other
        // value.
        List<KatalogSatir> diger = satirlar.Except(firma).Except(fabrika).ToList();

        Firma.ReplaceAll(firma);
        Fabrika.ReplaceAll(fabrika);
        Diger.ReplaceAll(diger);
        FirmaVar = firma.Count > 0;
        FabrikaVar = fabrika.Count > 0;
        DigerVar = diger.Count > 0;
    }

    /// <summary>
    /// Küçük resim/kapak hazırlama zincirini başlatır. Aynı anda tek hazırlama zinciri.
    /// </summary>
    private void GorselleriHazirla(IReadOnlyList<KatalogSatir> satirlar)
    {
        var yeni = new CancellationTokenSource();
        // The new source is installed before the old one is cancelled, so at any moment only one
        // chain owns the slot.
        CancellationTokenSource? eski = Interlocked.Exchange(ref _gorselCts, yeni);
        eski?.Cancel(); // bir önceki hazırlama zinciri durur — yarışmaz
        // Not awaited. The chain runs in the background and disposes its own token source.
        _ = GorselDongusuAsync(satirlar, yeni);
    }

    /// <summary>
    /// Walks the rows in order. A current row gets a thumbnail if it lacks one, and any other row
    /// gets a cover preview if it lacks one. Cancellation is checked after each await, so a
    /// superseded chain stops before it touches a row.
    /// </summary>
    private async Task GorselDongusuAsync(
        IReadOnlyList<KatalogSatir> satirlar,
        CancellationTokenSource cts)
    {
        CancellationToken token = cts.Token;
        bool uretildi = false;
        try
        {
            foreach (KatalogSatir s in satirlar)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (s.Guncel)
                {
                    if (!s.KucukResimVar)
                    {
                        string? yol = await _depo.KucukResimHazirlaAsync(s.Kaynak, token)
                            .ConfigureAwait(true); // ARAYÜZE dön
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        if (yol is not null)
                        {
                            await s.KucukResmiUygulaAsync(yol);
                            uretildi = true;
                        }
                    }
                }
                else if (!s.KapakVar)
                {
                    string? yol = await _depo.OnizlemeHazirlaAsync(s.Kaynak, token)
                        .ConfigureAwait(true); // ARAYÜZE dön
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (yol is not null)
                    {
                        await s.KapagiUygulaAsync(yol);
                        uretildi = true;
                    }
                }
            }

            if (uretildi && !token.IsCancellationRequested)
            {
                OnbellekBoyut = _depo.ToplamBoyut(); // toplam gerçekten değiştiyse (yoksa PropertyChanged bile atmaz)
            }
        }
        catch (OperationCanceledException)
        {
            // Yeni bir hazırlama zinciri bunu iptal etti.
        }
        finally
        {
            // Clears the field only if it still holds this chain's source, so a newer chain's
            // source is never erased. It then disposes its own source.
            Interlocked.CompareExchange(ref _gorselCts, null, cts);
            cts.Dispose();
        }
    }

    /// <summary>
    /// Opening a row drops its new and updated marks first. If the local copy is current, its path
    /// is returned. Otherwise the item is downloaded with progress on a 0–100 scale, starting from
    /// the last stored ratio; a SonOran of 0.4 shows 40. Cancellation or an error returns null, and
    /// only an error sets HataMesaji.
    /// </summary>
    public async Task<string?> HazirlaAsync(KatalogSatir satir, CancellationToken ct = default)
    {
        if (satir.Yeni)
        {
            KatalogYeniIsaret.Kaldir(_ayarlar, satir.Kaynak.Id);
            satir.Yeni = false;
            satir.Guncellendi = false;
        }
        if (_depo.GuncelMi(satir.Kaynak))
        {
            return _depo.YerelYol(satir.Kaynak);
        }

        satir.Indiriliyor = true;
        satir.Ilerleme = _depo.SonOran(satir.Kaynak) * 100;
        HataMesaji = null;
        try
        {
            var ilerleme = new Progress<double>(o => satir.Ilerleme = o * 100);
            string yol = await _depo.IndirAsync(satir.Kaynak, ilerleme, ct);
            // Once the full file exists, the preview is deleted and the cover cleared. Thumbnail
            // creation then starts without being awaited.
            _depo.OnizlemeSil(satir.Kaynak);
            await satir.KapagiUygulaAsync(null);
            satir.DurumTazele(_depo);
            OnbellekBoyut = _depo.ToplamBoyut();
            _ = KucukResimUretAsync(satir);
            return yol;
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (Exception ex)
        {
            HataMesaji = $"'{satir.Ad}' indirilemedi: {ApiHata.Mesaj(ex)}";
            return null;
        }
        finally
        {
            // The progress state is reset whether the download succeeded, failed or was cancelled.
            satir.Indiriliyor = false;
            satir.Ilerleme = 0;
            satir.DurumTazele(_depo);
        }
    }

    /// <summary>
    /// Errors are swallowed and the row stays as it is. No token is passed, so cancelling the image
    /// chain does not stop this work.
    /// </summary>
    private async Task KucukResimUretAsync(KatalogSatir satir)
    {
        try
        {
            string? yol = await _depo.KucukResimHazirlaAsync(satir.Kaynak, default).ConfigureAwait(true);
            if (yol is null)
            {
                return;
            }
            await satir.KucukResmiUygulaAsync(yol);
            OnbellekBoyut = _depo.ToplamBoyut();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Calls IndirAsync for an item the store reports as still running, only to show its progress.
    /// Failures are ignored. The finally refreshes state and size, and only when the row is now
    /// current does it swap the preview for a thumbnail.
    /// </summary>
    private async Task SurenIndirmeyiTakipEtAsync(KatalogSatir satir)
    {
        satir.Indiriliyor = true;
        satir.Ilerleme = _depo.SonOran(satir.Kaynak) * 100;
        try
        {
            try
            {
                var ilerleme = new Progress<double>(o => satir.Ilerleme = o * 100);
                await _depo.IndirAsync(satir.Kaynak, ilerleme, default);
            }
            catch (Exception)
            {
            }
        }
        finally
        {
            satir.Indiriliyor = false;
            satir.Ilerleme = 0;
            satir.DurumTazele(_depo);
            OnbellekBoyut = _depo.ToplamBoyut();
            if (satir.Guncel)
            {
                _depo.OnizlemeSil(satir.Kaynak);
                await satir.KapagiUygulaAsync(null);
                _ = KucukResimUretAsync(satir);
            }
        }
    }

    [RelayCommand]
    private async Task OnbellegiTemizleAsync()
    {
        // After the store is cleared, every row refreshes its state and drops its thumbnail, and
        // then the image chain restarts.
        _depo.Temizle();
        foreach (KatalogSatir s in Kataloglar)
        {
            s.DurumTazele(_depo);
            await s.KucukResmiUygulaAsync(null); // eski küçük resim ekranda kalmasın
        }
        OnbellekBoyut = _depo.ToplamBoyut();
        GorselleriHazirla([.. Kataloglar]);
    }

    /// <summary>
    /// The comparison is case-insensitive and ordinal; a null Kategori never matches.
    /// </summary>
    internal static bool KategoriMi(KatalogSatir s, string ad)
    {
        return string.Equals(s.Kategori, ad, StringComparison.OrdinalIgnoreCase);
    }
}
