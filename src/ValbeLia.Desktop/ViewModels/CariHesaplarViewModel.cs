using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Cari hesap tablosundaki bir satır — <see cref="HesapSatiri"/>'nin parasal alanları hesaplanmış halde.</summary>
public sealed class CariSatir : IErisimAdi
{
    public CariSatir(HesapSatiri h) => Kaynak = h;

    public HesapSatiri Kaynak { get; }
    /// <summary>
    /// Every row returns the same shared instance, so dragging one column resizes all rows.
    /// </summary>
    public CariKolonDuzeni Kolonlar => CariKolonDuzeni.Ortak;

    /// <summary>Sınıfsal ad görünümü — <c>x:Bind</c> ile parasal alanlara güvenli erişim (positional <see cref="Kaynak"/>
    /// üzerinden <c>{x:Bind Satir.Kaynak.Baslik}</c> yapılsaydı WMC9999 üretirdi).</summary>
    public string Kod => Kaynak.Baslik;
    public string Unvan => Kaynak.AltBaslik;
    public string Tutar => Bicim.Tl(Kaynak.GosterilenTutar);
    public string DurumMetni => Kaynak.Durum.Aciklama();
    public bool AlacakliMi => Kaynak.Durum == BakiyeDurumu.Alacakli;
    public bool BorcluMu => Kaynak.Durum == BakiyeDurumu.Borclu;
    public bool GrMi => Kaynak.GrMi;
    public BakiyeDurumu Durum => Kaynak.Durum;
    public bool TutarVar => Kaynak.Durum != BakiyeDurumu.Sifir;

    /// <summary>
    /// The amount is left out of the accessible name when the balance is zero.
    /// </summary>
    public string ErisimAdi => ErisimMetni.Birlestir(Kod, Unvan, DurumMetni, TutarVar ? Tutar : null);
}

/// <summary>
/// Cari Hesaplar listesinin sütun genişlikleri. Kullanıcı kenarlıktan sürükleyince değişir; tek nesne olan
/// <see cref="Ortak"/> sayesinde bütün satırlar aynı ölçüleri okur.
/// </summary>
public sealed partial class CariKolonDuzeni : ObservableObject
{
    public const double KodVarsayilan = 150;
    public const double UnvanVarsayilan = 420;
    public const double TutarVarsayilan = 200;

    public const double KodMin = 90;
    public const double KodMax = 320;
    public const double UnvanMin = 160;
    public const double UnvanMax = 760;

    private const double KromGenislik = 100; // 16 + 40 + 30 + 10 + 4

    public static CariKolonDuzeni Ortak { get; } = new();

    [ObservableProperty] public partial GridLength KodGenislik { get; set; } = new(KodVarsayilan);
    [ObservableProperty] public partial GridLength UnvanGenislik { get; set; } = new(UnvanVarsayilan);
    [ObservableProperty] public partial GridLength TutarGenislik { get; set; } = new(TutarVarsayilan);

    /// <summary>Sürüklenen genişliği sütunun alt ve üst sınırları içinde tutarak atar.</summary>
    public void KodAyarla(double px) => KodGenislik = new GridLength(Math.Clamp(px, KodMin, KodMax));
    public void UnvanAyarla(double px) => UnvanGenislik = new GridLength(Math.Clamp(px, UnvanMin, UnvanMax));

    /// <summary>
    /// With the defaults: 150 + 420 + 200 + 100 = 870.
    /// </summary>
    public double ToplamGenislik => KodGenislik.Value + UnvanGenislik.Value + TutarGenislik.Value + KromGenislik;

    /// <summary>
    /// ToplamGenislik is computed, so each width change must raise it by hand.
    /// </summary>
    partial void OnKodGenislikChanged(GridLength value) => OnPropertyChanged(nameof(ToplamGenislik));
    partial void OnUnvanGenislikChanged(GridLength value) => OnPropertyChanged(nameof(ToplamGenislik));
    partial void OnTutarGenislikChanged(GridLength value) => OnPropertyChanged(nameof(ToplamGenislik));
}

/// <summary>
/// Cari Hesaplar sayfasının verisi ve yükleme durumu. Burada veri hazırlanır; sayfa yalnız WinUI nesnelerine
/// dokunan kısmı tutar.
/// </summary>
public sealed partial class CariHesaplarViewModel : ObservableObject
{
    private readonly ICariService _cariService;
    private readonly IAuthService _auth;
    private readonly TaslakFaturaDeposu _taslakDeposu;

    public CariHesaplarViewModel(ICariService cariler, IAuthService auth, TaslakFaturaDeposu taslakDeposu)
    {
        _cariService = cariler;
        _auth = auth;
        _taslakDeposu = taslakDeposu;
        Cariler = new BulkObservableCollection<CariSatir>();
        _cariler = Array.Empty<MusteriCari>();
        _grHesaplar = Array.Empty<GrHesap>();
        OzetYukleniyor = true;
    }

    public BulkObservableCollection<CariSatir> Cariler { get; }
    public IReadOnlyList<MusteriCari> SadeceCariler => _cariler;

    private IReadOnlyList<MusteriCari> _cariler;

    private IReadOnlyList<GrHesap> _grHesaplar;

    private CancellationTokenSource? _oturumCts;

    /// <summary>
    /// Sayfadan çıkınca ağ isteklerini iptal eder; liste, yükleme işaretçisi ve özet sıfırlanır, böylece kullanıcı
    /// geri gelince veri yeniden istenir.
    /// </summary>
    public void Sifirla()
    {
        // Cancel before Dispose so requests still running see the cancellation.
        _oturumCts?.Cancel();
        _oturumCts?.Dispose();
        _oturumCts = null;
        Cariler.ReplaceAll(Array.Empty<CariSatir>());
        _cariler = Array.Empty<MusteriCari>();
        _grHesaplar = Array.Empty<GrHesap>();
        VeriYuklendi = false;
        ErrorMessage = null;
        HataKodu = null;
        Ozet = null;
        OzetYukleniyor = true;
        // TekHesap is computed from Cariler and has no change notification of its own.
        OnPropertyChanged(nameof(TekHesap));
        OzetiTazele();
    }

    /// <summary>
    /// The source is created lazily. After Sifirla nulls it, the next load gets a fresh,
    /// uncancelled one.
    /// </summary>
    private CancellationToken OturumToken => (_oturumCts ??= new CancellationTokenSource()).Token;

    [ObservableProperty] public partial bool IsLoading { get; set; }
    [ObservableProperty] public partial string? ErrorMessage { get; set; }

    /// <summary>Hatanın HTTP kodu; hata yoksa null.</summary>
    [ObservableProperty] public partial int? HataKodu { get; set; }

    // === Özet bandı ===

    [ObservableProperty] public partial bool VeriYuklendi { get; set; }

    /// <summary>Her cariye ayrı hareket getirilip tek özet halinde birleştirilir.</summary>
    [ObservableProperty] public partial BakiyeOzeti? Ozet { get; set; }

    /// <summary>Özet için hareketler yüklenirken true.</summary>
    [ObservableProperty] public partial bool OzetYukleniyor { get; set; } = true;

    // === Tekli hesap (liste tek kartken) ===

    /// <summary>Listede tek hesap varsa onun satırı, yoksa null.</summary>
    public HesapSatiri? TekHesap => Cariler.Count == 1 ? Cariler[0].Kaynak : null;

    public bool OzetBandiVar => Cariler.Count > 0;
    public int HesapSayisi => Cariler.Count;
    /// <summary>Bant etiketi: hesap yoksa boş, tek hesapta onun kodu, çok hesapta hesap sayısı.</summary>
    public string HesapSayisiMetni => Cariler.Count switch { 0 => "", 1 => Cariler[0].Kod, var n => $"{n} hesap" };

    /// <summary>
    /// This is a signed sum, so opposite balances cancel: 500 and -800 give -300. The status comes
    /// from the sign, and the amount is shown as 300.
    /// </summary>
    private decimal ToplamBakiye => Cariler.Sum(x => x.Kaynak.Bakiye);
    public BakiyeDurumu ToplamDurum => ToplamBakiye.Durum();
    public string ToplamTutar => Bicim.Tl(Math.Abs(ToplamBakiye));
    public string ToplamEtiket => ToplamDurum == BakiyeDurumu.Sifir ? ToplamDurum.Aciklama() : $"Toplam {ToplamDurum.Aciklama()}";

    private void OzetiTazele()
    {
        OnPropertyChanged(nameof(OzetBandiVar));
        OnPropertyChanged(nameof(HesapSayisi));
        OnPropertyChanged(nameof(HesapSayisiMetni));
        OnPropertyChanged(nameof(ToplamDurum));
        OnPropertyChanged(nameof(ToplamTutar));
        OnPropertyChanged(nameof(ToplamEtiket));
    }

    /// <summary>Özeti temizler ve verileri zorla yeniden yükler.</summary>
    public Task YenidenYukleAsync(CancellationToken ct = default)
    {
        Ozet = null; // bayat bant yeniden yükleme süresince gösterilmesin
        OzetYukleniyor = true;
        return YukleAsync(zorla: true, ct);
    }

    [RelayCommand]
    private Task YenidenYukle(CancellationToken ct = default) => YenidenYukleAsync(ct);

    [RelayCommand]
    private Task LoadAsync(CancellationToken ct = default) => YukleAsync(zorla: false, ct);

    private async Task YukleAsync(bool zorla, CancellationToken ct)
    {
        // The skip applies only when data is loaded and non-empty, so an empty result is requested
        // again on every visit.
        if (!zorla && VeriYuklendi && Cariler.Count > 0)
        {
            return;
        }

        // Either the caller's token or the session token, which Sifirla cancels, stops all three
        // requests.
        using var baglantili = CancellationTokenSource.CreateLinkedTokenSource(ct, OturumToken);
        ct = baglantili.Token;
        IsLoading = true;
        ErrorMessage = null;
        HataKodu = null;
        try
        {
            var cariIs = _cariService.GetCarilerimAsync(ct);
            var grIs = GrHesaplariCekAsync(ct);   // cari isteğiyle paralel
            var taslakIs = TaslaklariCekAsync(ct);
            // The combined exception is ignored on purpose: WhenAll only waits for all three to
            // finish, and awaiting cariIs below rethrows its own exception with its original type
            // so the catch filters can match it. The other two tasks catch their errors
            // internally.
            try { await Task.WhenAll(cariIs, grIs, taslakIs); } catch { /* alttakiler tekil sonlanır */ }

            var liste = await cariIs;
            var gr = await grIs;
            await taslakIs;                       // hata içeride yakalanır, çökertmez
            // Both helper tasks swallow cancellation and return normally. Without this check, a
            // cancelled load could still overwrite the list with an empty GR result.
            ct.ThrowIfCancellationRequested();

            var taslakToplamlari = _taslakDeposu.Toplamlar();

            // Each cari is copied with its draft total. A code with no drafts gets the
            // dictionary's default value.
            _cariler = liste
                .Select(c => c with { TaslakTutari = taslakToplamlari.GetValueOrDefault(c.Kod) })
                .ToList();
            _grHesaplar = gr;
            Cariler.ReplaceAll(HesapSatiri.Dizi(_cariler, gr).Select(h => new CariSatir(h)).ToList());
            VeriYuklendi = true;
            OnPropertyChanged(nameof(TekHesap));
            OzetiTazele();
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Sayfadan ayrıldı — veri yok.
        }
        catch (Exception ex)
        {
            var kod = ApiHata.Kod(ex);
            HataKodu = kod is null ? null : (int)kod;
            ErrorMessage = $"Cari hesaplarınız alınamadı: {ApiHata.Mesaj(ex)}";
        }
        finally
        {
            IsLoading = false;
            // When caris exist, the summary flag stays on for OzetiYukleAsync to clear. A GR-only
            // or failed load clears it here.
            if (_cariler.Count == 0)
            {
                OzetYukleniyor = false; // hata/iptal: yükleniyor işareti açıkta kalmasın
            }
        }
    }

    private async Task<IReadOnlyList<GrHesap>> GrHesaplariCekAsync(CancellationToken ct)
    {
        // A null user counts as not blocked, so the request is sent.
        if (_auth.CurrentUser?.Engelli(IslemId.Gr.Key()) ?? false)
        {
            return Array.Empty<GrHesap>();   // yetki yoksa istek atma
        }

        // A GR failure only hides GR accounts. The cari list still loads.
        try { return await _cariService.GetGrHesaplarimAsync(ct); }
        catch { return Array.Empty<GrHesap>(); }
    }

    private async Task TaslaklariCekAsync(CancellationToken ct)
    {
        try
        {
            var taslaklar = await _cariService.GetTaslakFaturalarimAsync(ct);
            // A result arriving after cancellation is not written to the store.
            ct.ThrowIfCancellationRequested();
            _taslakDeposu.Yaz(taslaklar);
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Sayfadan ayrıldı — depo değiştirilmez.
        }
        catch
        {
            // The store is marked as failed instead of rethrowing, so the cari list is not lost.
            _taslakDeposu.HataylaSonuclandi();
        }
    }

    /// <summary>Özet bandının verisi — her cari karta ayrı hareket istenir; GR kartı hareket istemez.
    /// Hata olursa özet null kalır.</summary>
    public async Task OzetiYukleAsync(CancellationToken ct = default)
    {
        // The summary is computed once per visit. YenidenYukleAsync and Sifirla null it so it is
        // computed again.
        if (Ozet is not null || _cariler.Count == 0)
        {
            OzetYukleniyor = false;   // yalnız GR hesabı var ya da özet zaten hesaplanmış
            return;
        }

        using var baglantili = CancellationTokenSource.CreateLinkedTokenSource(ct, OturumToken);
        ct = baglantili.Token;
        OzetYukleniyor = true;
        try
        {
            // This is a snapshot, so a reload replacing _cariler during the await cannot mix
            // movements and balances from different lists.
            var kaynaklar = _cariler;
            // There is one request per cari, all in parallel. Any single failure drops the whole
            // summary.
            var hareketler = await Task.WhenAll(kaynaklar.Select(c => _cariService.GetHareketlerAsync(c.Kod, ct: ct)));
            ct.ThrowIfCancellationRequested();
            Ozet = BakiyeOzeti.Hesapla(kaynaklar.Sum(c => c.EtkinBakiye)
                                       + _grHesaplar.Sum(g => g.Bakiye),
                                       hareketler, _taslakDeposu.Durum.Faturalar);
        }
        catch (OperationCanceledException)
        {
            // Sayfadan çıkıldı — sonraki ziyaret yeniden hesaplar (Ozet null kalır).
        }
        catch
        {
            Ozet = null; // ızgara dürüstçe "—" gösterir
        }
        finally
        {
            OzetYukleniyor = false;
        }
    }
}
