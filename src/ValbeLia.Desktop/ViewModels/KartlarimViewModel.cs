namespace ValbeLia.Desktop.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

/// <summary>
/// «Kartlarım» — türe göre (nakit/kart/çek/senet) listelenen ödemeler.
/// Her alt sekmenin verisi, sayfası ve hata durumu ayrı tutulur.
/// Girdi: <see cref="SeciliTur"/> ve <see cref="YukleAsync"/>; çıktı: KartOdemeSatir
/// koleksiyonu + durum bayrakları.
/// </summary>
public sealed partial class KartlarimViewModel : ObservableObject
{
    private readonly IPosService _pos;
    /// <summary>
    /// Per-type state, created on first access by Durum. Results for each tab stay here after the
    /// user switches away.
    /// </summary>
    private readonly Dictionary<MakbuzTuru, TurDurumu> _turler = new();

    public KartlarimViewModel(IPosService pos)
    {
        _pos = pos;
        Kayitlar = new BulkObservableCollection<KartOdemeSatir>();
    }

    /// <summary>Sekmenin veri durumu — tür değişince başkasının listesi karışmaz;
    /// geri dönüşte veri (veya eski hata) KORUNUR. Görünüm o anki <see cref="SeciliTur"/>
    /// için bu durumu gösterir.</summary>
    private TurDurumu Durum(MakbuzTuru tur)
    {
        // An unseen type gets an empty state with VeriYuklendi false. That first YukleAsync then
        // always goes to the service.
        if (!_turler.TryGetValue(tur, out var d))
            d = _turler[tur] = new TurDurumu();
        return d;
    }

    private sealed class TurDurumu
    {
        /// <summary>
        /// The source list for one type. The public Kayitlar collection is only a copy, replaced
        /// wholesale by GorunumuTazele.
        /// </summary>
        public readonly List<KartOdemeSatir> Kayitlar = new();
        public int ToplamSayi;
        public int SonSayfa;
        public bool VeriYuklendi;
        public bool Yukleniyor;
        public bool DahaYukleniyor;
        public string? HataMesaji;
        public int? HataKodu;
    }

    /// <summary>Seçili türdeki ödemeler (tür değişince yenilenir).</summary>
    public BulkObservableCollection<KartOdemeSatir> Kayitlar { get; }

    /// <summary>Aktif alt sekme: nakit, kart, çek, senet. Değişince görünüm o türün
    /// saklı durumuna geçer.</summary>
    [ObservableProperty]
    private MakbuzTuru seciliTur = MakbuzTuru.Kart;

    /// <summary>İlk yükleme sürüyor.</summary>
    [ObservableProperty] private bool isLoading;

    /// <summary>Daha fazla ödeme geliyor.</summary>
    [ObservableProperty] private bool dahaYukleniyor;

    /// <summary>Seçili türdeki veri en az bir kez geldi.</summary>
    [ObservableProperty] private bool veriYuklendi;

    [ObservableProperty] private string? hataMesaji;

    /// <summary>API hatalarında HTTP durum kodu; tekrar denemede sıfırlanır.</summary>
    [ObservableProperty] private int? hataKodu;

    /// <summary>Özetteki toplam sayı (sekmenin altındaki "N işlem").</summary>
    [ObservableProperty] private int toplamSayi;

    /// <summary>Yüklenecek daha fazla ödeme kaldı mı?</summary>
    public bool DahaVar => VeriYuklendi && Kayitlar.Count < ToplamSayi;

    public bool NakitSecili => SeciliTur == MakbuzTuru.Nakit;
    public bool KartSecili => SeciliTur == MakbuzTuru.Kart;
    public bool CekSecili => SeciliTur == MakbuzTuru.Cek;
    public bool SenetSecili => SeciliTur == MakbuzTuru.Senet;

    /// <summary>Boş-durum başlığı — tek kaynak: <see cref="MakbuzTurleri"/>.</summary>
    public string BosBaslik => MakbuzTurleri.BosBaslik(SeciliTur);

    /// <summary>Boş-durum açıklaması — tek kaynak: <see cref="MakbuzTurleri"/>.</summary>
    public string BosAciklama => MakbuzTurleri.BosAciklama(SeciliTur);

    /// <summary>Alt sekme seçimi. Aynı sekme seçilirse yalnız sekme bayrakları
    /// tazelenir.</summary>
    public async Task TurSecAsync(MakbuzTuru tur, CancellationToken ct = default)
    {
        // Reselecting the current tab neither reloads nor changes the view. It only re-raises the
        // four selection flags.
        if (SeciliTur == tur) {
            SekmeBayraklariniTazele();
            return;
        }

        SeciliTur = tur;
        await YukleAsync(false, ct);
    }

    /// <summary>
    /// Flags and empty-state texts are raised first. After that, the visible fields are copied from
    /// the newly selected type's saved state.
    /// </summary>
    partial void OnSeciliTurChanged(MakbuzTuru value)
    {
        SekmeBayraklariniTazele();
        OnPropertyChanged(nameof(BosBaslik));
        OnPropertyChanged(nameof(BosAciklama));
        GorunumuTazele();
    }

    private void SekmeBayraklariniTazele()
    {
        OnPropertyChanged(nameof(NakitSecili));
        OnPropertyChanged(nameof(KartSecili));
        OnPropertyChanged(nameof(CekSecili));
        OnPropertyChanged(nameof(SenetSecili));
    }

    private void GorunumuTazele()
    {
        var durum = Durum(SeciliTur);
        Kayitlar.ReplaceAll(durum.Kayitlar);
        IsLoading = durum.Yukleniyor;
        DahaYukleniyor = durum.DahaYukleniyor;
        VeriYuklendi = durum.VeriYuklendi;
        HataMesaji = durum.HataMesaji;
        HataKodu = durum.HataKodu;
        ToplamSayi = durum.ToplamSayi;
        OnPropertyChanged(nameof(DahaVar));
    }

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default) => await YukleAsync(false, ct);

    /// <summary>Sayfa açılışından çağrılır: zaten yüklüyse yenilemez. Tekrar /
    /// reset sonrası <paramref name="zorla"/> ile yeniden çekilir.</summary>
    public Task YukleAsync(bool zorla, CancellationToken ct = default) =>
        YukleAsync(SeciliTur, zorla, ct);

    private async Task YukleAsync(MakbuzTuru tur, bool zorla, CancellationToken ct)
    {
        var durum = Durum(tur);
        // One first-page load per type at a time. A second call during the await returns at once.
        if (durum.Yukleniyor) return;
        if (durum.VeriYuklendi && !zorla) return;

        durum.Yukleniyor = true;
        durum.HataMesaji = null;
        durum.HataKodu = null;
        // A load for a tab that is not visible must not overwrite the visible list. Its state is
        // shown later when that tab is selected.
        if (tur == SeciliTur) GorunumuTazele();
        try {
            var sayfa = await _pos.GetKartlarimAsync(tur, 1, PosService.SayfaBoyutu, ct);
            // A response that arrives after cancellation is dropped, and the old rows stay.
            ct.ThrowIfCancellationRequested();
            durum.Kayitlar.Clear();
            durum.Kayitlar.AddRange(sayfa.Kayitlar.Select(k => new KartOdemeSatir(k)));
            durum.ToplamSayi = sayfa.ToplamSayi;
            // Paging restarts from this page. DahaYukleAsync requests SonSayfa + 1, so page 2
            // comes next.
            durum.SonSayfa = 1;
            durum.VeriYuklendi = true;
        } catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct)) {
        } catch (Exception ex) {
            // HataKodu stays null when the exception carries no HTTP status.
            durum.HataKodu = ApiHata.Kod(ex) is { } c ? (int)c : null;
            durum.HataMesaji = ApiHata.Mesaj(ex);
        } finally {
            durum.Yukleniyor = false;
            // The user may have switched tabs during the await, so the view is refreshed only if
            // this type is still selected. A cancellation not caused by page close is not filtered
            // out above; it lands in the general catch and is shown as an error.
            if (tur == SeciliTur) GorunumuTazele();
        }
    }

    [RelayCommand]
    private async Task DahaYukleAsync(CancellationToken ct = default)
    {
        // The type is captured before the await, so the page is added to the tab that requested
        // it, even if the selection changes meanwhile.
        var tur = SeciliTur;
        var durum = Durum(tur);
        // At this point tur equals SeciliTur, so DahaVar reflects this type's data.
        if (durum.Yukleniyor || durum.DahaYukleniyor || !DahaVar) return;
        var sonrakiSayfa = durum.SonSayfa + 1;

        durum.DahaYukleniyor = true;
        if (tur == SeciliTur) GorunumuTazele();
        try {
            var sayfa = await _pos.GetKartlarimAsync(tur, sonrakiSayfa, PosService.SayfaBoyutu, ct);
            ct.ThrowIfCancellationRequested();
            // Sayfalama kayması: aynı satır iki kez gelebilir → yalnız yeniler eklenir.
            var mevcut = durum.Kayitlar.Select(k => k.Anahtar).ToHashSet(StringComparer.Ordinal);
            // HashSet.Add returns false for a key already present, so duplicates are skipped,
            // including within the same page. For example, with A,B held and B,C arriving, only C
            // is added.
            durum.Kayitlar.AddRange(sayfa.Kayitlar.Where(k => mevcut.Add(k.Anahtar)).Select(k => new KartOdemeSatir(k)));
            durum.ToplamSayi = sayfa.ToplamSayi;
            // The page number advances only on success. After a failure the same page is requested
            // again.
            durum.SonSayfa = sonrakiSayfa;
        } catch (OperationCanceledException) {
        } catch (Exception) {
            // Devam-etme hatası sayfayı/özeti BOZMAZ — var olan liste korunur.
        } finally {
            durum.DahaYukleniyor = false;
            if (tur == SeciliTur) GorunumuTazele();
        }
    }

    [RelayCommand]
    private async Task TekrarDeneAsync(CancellationToken ct = default) => await YukleAsync(true, ct);

    /// <summary>Kart ödemesi tamamlandıktan sonra Kart sekmesini seçer ve
    /// zorla yeniler.</summary>
    public async Task KartOdemesiSonrasiTazeleAsync(CancellationToken ct = default)
    {
        // Setting the tab first shows Kart's saved state. The forced load then names Kart
        // directly.
        SeciliTur = MakbuzTuru.Kart;
        await YukleAsync(MakbuzTuru.Kart, true, ct);
    }

    /// <summary>Oturum değişince (çıkış) bütün sekme durumları sıfırlanır —
    /// önceki operatörün verisi/hatası yeni oturumda karışmasın. Sekme seçimi de
    /// varsayılana döner (Kart).</summary>
    public void Sifirla()
    {
        // A load still awaiting writes into its old state object, which is no longer in the
        // dictionary, so its result never reaches the view.
        _turler.Clear();
        SeciliTur = MakbuzTuru.Kart;
        // If the tab was already Kart, no change event fires, so the view is refreshed here
        // explicitly.
        GorunumuTazele();
    }
}

/// <summary>Taksit seçici satırı (taksit sayısı + aylık/toplam tutar).</summary>
public sealed partial class TaksitSatir : ObservableObject
{
    private decimal _tutar;

    public TaksitSatir(int adet, decimal tutar, bool secili)
    {
        _tutar = tutar;
        Adet = adet;
        Secili = secili;
    }

    /// <summary>Taksit sayısı (≤1 → Tek Çekim).</summary>
    public int Adet { get; }

    /// <summary>
    /// Adet of 0 or below is also treated as a single payment. This also keeps AylikText from
    /// dividing by zero.
    /// </summary>
    public string Baslik => Adet <= 1 ? "Tek Çekim" : $"{Adet} Taksit";
    /// <summary>
    /// The monthly amount is total divided by count, e.g. 1000 / 3 = 333.33… The rounding is left
    /// to Bicim.Tl.
    /// </summary>
    public string AylikText => Adet <= 1 ? string.Empty : "Aylık " + Bicim.Tl(_tutar / Adet);
    public string Toplam => Bicim.Tl(_tutar);
    public string ErisimAdi => ErisimMetni.Birlestir(Baslik, AylikText,
        "toplam " + Toplam, Secili ? "seçili" : null);

    /// <summary>
    /// Only Secili can change. Adet and the amount are fixed at construction, so ErisimAdi depends
    /// on it alone.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ErisimAdi))] private bool secili;
}
