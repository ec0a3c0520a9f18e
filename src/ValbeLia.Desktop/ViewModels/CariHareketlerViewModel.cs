/*
 * Backs a customer-account statement screen. Hazirla sets the account and the optional center
 * code, subscribes once to the draft-invoice store and pulls that account's unreported invoices.
 * LoadAsync then fetches the ledger movements, orders them chronologically, groups them into
 * document rows and computes the ledger balance. The full group rows and drafts stay in private
 * fields, and FiltreyiUygula derives the visible Gruplar and the merged Satirlar from them using
 * the current search text. The shown balance is the ledger balance minus the drafts' total, and it
 * is recomputed whenever either side changes. Group rows expand one at a time and load their
 * detail lines lazily, while receipt PDFs, draft PDFs and whole-statement PDF and Excel exports
 * are built from the same loaded data.
 */
using System.Globalization;
using System.Net;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

using System.Text.RegularExpressions;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Cari ekstresi. Defter hareketleri ve raporlanmamış faturalar tek bir bakiye ekseninde
/// listelenir; hareketler belge gruplarına toplanır. PDF ve Excel çıktıları bu ekrandan alınır.</summary>
public sealed partial class CariHareketlerViewModel : ObservableObject
{
    /// <summary>
    /// Service used for the statement movements, group detail lines, receipt PDFs and draft-invoice
    /// PDFs.
    /// </summary>
    private readonly ICariService _cariler;
    /// <summary>
    /// Shared draft-invoice store; once TaslaklariDinle has subscribed, its Degisti event re-runs
    /// TaslaklariTazele.
    /// </summary>
    private readonly TaslakFaturaDeposu _taslakDeposu;
    /// <summary>
    /// Together with _srmrkKodu this identifies the loaded statement; while it is null, LoadAsync
    /// does nothing and the draft list stays empty.
    /// </summary>
    private string? _cariKod;
    private string? _srmrkKodu;
    // Şu anda açık olan grup; başka bir grup açılınca bu kapatılır.
    private CariHareketGrupSatir? _acikGrup;
    /// <summary>
    /// Chronologically ordered movements from the last successful load; exports, the return-waybill
    /// check and the Excel/PDF availability flags all read this, never the filtered view.
    /// </summary>
    private IReadOnlyList<CariHareket> _tumHareketler;

    /// <summary>
    /// Every group row before filtering; the search only narrows this list into Gruplar, so
    /// clearing the search restores all rows without reloading.
    /// </summary>
    private List<CariHareketGrupSatir> _tumSatirlar;
    /// <summary>
    /// Unfiltered drafts of the current account as last read from the store.
    /// </summary>
    private IReadOnlyList<TaslakFatura> _taslaklar;
    /// <summary>
    /// Ensures the store event is subscribed at most once per instance, however often Hazirla is
    /// called.
    /// </summary>
    private bool _taslakDinleniyor;
    /// <summary>
    /// Ledger balance from the last load; while it is null, BakiyeHazir stays false and the
    /// estimate treats the ledger as zero.
    /// </summary>
    private decimal? _hesaplananBakiye;

    public CariHareketlerViewModel(ICariService cariler, TaslakFaturaDeposu taslakDeposu)
    {
        _cariler = cariler;
        _taslakDeposu = taslakDeposu;
        _tumHareketler = [];
        _tumSatirlar = [];
        _taslaklar = [];
        Gruplar = new BulkObservableCollection<CariHareketGrupSatir>();
        Satirlar = new BulkObservableCollection<object>();
    }

    public BulkObservableCollection<CariHareketGrupSatir> Gruplar { get; }
    /// <summary>
    /// Holds both CariHareketGrupSatir and TaslakFaturaSatir items, hence the object element type.
    /// </summary>
    public BulkObservableCollection<object> Satirlar { get; }

    [ObservableProperty] public partial string AramaMetni { get; set; } = string.Empty;

    /// <summary>Arama kutusu yalnız en az altı grup satırı olan ekstrede gösterilir.</summary>
    public bool FiltreGosterilsin => _tumSatirlar.Count >= EkstreSuzgeci.FiltreEsigi;

    /// <summary>Kutuda bir şey yazıyor mu.</summary>
    public bool AramaDolu => AramaMetni.Length > 0;

    /// <summary>Boşluklardan arındırılmış arama metni dolu mu.</summary>
    public bool FiltreAktif => AramaMetni.Trim().Length > 0;

    /// <summary>Süzgecin kaç hareketten kaçını gösterdiğini söyler; bakiye her zaman hesabın tamamına aittir.</summary>
    public string SuzgecOzeti =>
        $"{_tumSatirlar.Count + _taslaklar.Count} hareketten {Satirlar.Count} tanesi · " +
        "bakiye hesabın tamamına ait";

    /// <summary>Hareketi olan, ama aranan metnin hiçbir satırı tutmadığı durum.</summary>
    public bool AramaSonucsuz => (_tumSatirlar.Count > 0 || _taslaklar.Count > 0) && Satirlar.Count == 0;

    /// <summary>Yükleme bitmiş, hata yok ve ne hareket ne de raporlanmamış fatura var.</summary>
    public bool KayitYok => !IsLoading && _tumSatirlar.Count == 0 && _taslaklar.Count == 0 &&
                            string.IsNullOrWhiteSpace(ErrorMessage);

    /// <summary>
    /// Quotes the trimmed search; typing "  abc " shows "abc" in the message.
    /// </summary>
    public string AramaSonucsuzMesaji => "\"" + AramaMetni.Trim() + "\" için sonuç bulunamadı." +
                                          " Aramayı temizleyerek tüm hareketleri görebilirsiniz.";

    /// <summary>Ekrandaki temizle düğmesi ve Esc tuşu bunu çağırır.</summary>
    public void AramayiTemizle() => AramaMetni = string.Empty;

    /// <summary>
    /// Each actual change of the search text, including a reset to empty in Hazirla or Sifirla,
    /// re-runs the filter.
    /// </summary>
    partial void OnAramaMetniChanged(string value) => FiltreyiUygula();

    /// <summary>Gruplar ve raporlanmamış faturalar aynı arama metniyle süzülür, ardından tarih ekseninde
    /// yeniden harmanlanır.</summary>
    private void FiltreyiUygula()
    {
        // A null criterion means no filtering applies, and the complete list is used unchanged.
        Func<HareketGrubu, bool>? olcut = EkstreSuzgeci.Olcut(AramaMetni);
        List<CariHareketGrupSatir> goruntulenen = olcut is null
            ? _tumSatirlar
            : _tumSatirlar.Where(s => olcut(s.Kaynak)).ToList();

        // Gruplar must be refilled first because the merge below reads its contents.
        Gruplar.ReplaceAll(goruntulenen);

        // Raporlanmamış faturalar da aynı arama metniyle süzülür.
        Func<TaslakFatura, bool>? taslakOlcut = EkstreSuzgeci.TaslakOlcut(AramaMetni);
        IReadOnlyList<TaslakFatura> goruntulenenTaslaklar = taslakOlcut is null
            ? _taslaklar
            : [.. _taslaklar.Where(taslakOlcut)];

        // EkstreHarmani merges the visible groups, keyed by their source date, with the filtered
        // drafts; each merged entry becomes a TaslakFaturaSatir wrapper for a draft or the group
        // row itself.
        Satirlar.ReplaceAll(EkstreHarmani.Olustur(Gruplar.ToList(), g => g.Kaynak.Tarih, goruntulenenTaslaklar)
            .Select(object (s) => s.Taslak is { } fatura
                ? new TaslakFaturaSatir(fatura)
                : s.Hareket)
            .ToList());

        // These properties are computed from fields and collections, so they are raised by hand
        // after every refilter.
        OnPropertyChanged(nameof(FiltreGosterilsin));
        OnPropertyChanged(nameof(AramaDolu));
        OnPropertyChanged(nameof(FiltreAktif));
        OnPropertyChanged(nameof(SuzgecOzeti));
        OnPropertyChanged(nameof(AramaSonucsuz));
        OnPropertyChanged(nameof(AramaSonucsuzMesaji));
        OnPropertyChanged(nameof(KayitYok));
    }

    [ObservableProperty] public partial string Baslik { get; set; } = string.Empty;

    /// <summary>Müşterinin unvanı.</summary>
    [NotifyPropertyChangedFor(nameof(MerkezSeridi))]
    [ObservableProperty] public partial string AltBaslik { get; set; } = string.Empty;

    /// <summary>Seçili merkez; ekranda küçük bir şerit olarak görünür.</summary>
    [NotifyPropertyChangedFor(nameof(MerkezSeridi))]
    [ObservableProperty] public partial string? MerkezKodu { get; set; }

    /// <summary>
    /// Shows " · CODE" only when a center code is set and differs from the title, ignoring case and
    /// surrounding spaces; code "ANKARA" with title "ankara " yields an empty strip.
    /// </summary>
    public string MerkezSeridi => !string.IsNullOrWhiteSpace(MerkezKodu) &&
                                  !string.Equals(MerkezKodu.Trim(), AltBaslik.Trim(), StringComparison.OrdinalIgnoreCase)
        ? " · " + MerkezKodu
        : string.Empty;

    /// <summary>
    /// KayitYok reads IsLoading and ErrorMessage, so changes to either re-evaluate it.
    /// </summary>
    [NotifyPropertyChangedFor(nameof(KayitYok))]
    [ObservableProperty] public partial bool IsLoading { get; set; }

    [NotifyPropertyChangedFor(nameof(KayitYok))]
    [ObservableProperty] public partial string? ErrorMessage { get; set; }

    /// <summary>Son hatanın HTTP durum kodu.</summary>
    [ObservableProperty] public partial int? HataKodu { get; set; }

    /// <summary>Seçili merkez sunucu tarafından reddedildi.</summary>
    [ObservableProperty] public partial bool MerkezHatasi { get; set; }

    [ObservableProperty] public partial bool VeriYuklendi { get; set; }

    [ObservableProperty] public partial string GuncelBakiye { get; set; } = "₺0,00";

    [ObservableProperty] public partial string BakiyeDurumMetni { get; set; } = string.Empty;

    [ObservableProperty] public partial bool BakiyeAlacakMi { get; set; }

    /// <summary>Taslak deposunun yüklemesi sonuçlandı mı.</summary>
    [ObservableProperty]
    public partial bool TaslakSonuclandi { get; set; }

    /// <summary>
    /// BakiyeHazir and KirilimVar both read this flag and are computed properties, so they are
    /// raised here.
    /// </summary>
    partial void OnTaslakSonuclandiChanged(bool value)
    {
        OnPropertyChanged(nameof(BakiyeHazir));
        OnPropertyChanged(nameof(KirilimVar));
    }

    /// <summary>
    /// Recomputed from _taslaklar on every read, so it always reflects the current draft list.
    /// </summary>
    public TaslakOzeti TaslakOzeti => TaslakOzeti.Hesapla(_taslaklar);

    /// <summary>Defter bakiyesi hesaplandı ve taslak deposunun yüklemesi sonuçlandı.</summary>
    public bool BakiyeHazir => _hesaplananBakiye is not null && TaslakSonuclandi;

    /// <summary>Bakiye hazır ve raporlanmamış fatura varsa bakiye kırılımı gösterilir.</summary>
    public bool KirilimVar => BakiyeHazir && !TaslakOzeti.BosMu;

    public string BakiyeBasligi => TaslakOzeti.BosMu ? "Güncel Bakiye" : "Güncel Bakiye (bekleyenler dahil)";

    /// <summary>Ekstrede iade irsaliyesi var mı.</summary>
    public bool IadeIrsaliyeVar => _tumHareketler.Any(h => h.IadeIrsaliyeMi);

    public string BekleyenIbaresi => IadeIrsaliyeVar
        ? "Bekleyen irsaliyeler dahil (iadeler KDV hariç)"
        : "Bekleyen irsaliyeler dahil";

    public string IadeKdvNotu => "İade faturanızı kestiğinizde KDV'si de bakiyenizden düşülür.";

    /// <summary>
    /// Shows zero while no ledger balance has been computed.
    /// </summary>
    public string DefterBakiyesi => Bicim.Tl(_hesaplananBakiye ?? 0m);
    public string TaslakKirilimEtiketi => $"Kestiğiniz, henüz işlenmemiş ({TaslakOzeti.Adet})";
    public string TaslakKirilimTutari => "− " + Bicim.Tl(TaslakOzeti.Tutar);

    private void TaslaklariDinle()
    {
        if (_taslakDinleniyor) return;
        _taslakDinleniyor = true;
        // Any store change re-reads the drafts for whichever account is current at that moment.
        _taslakDeposu.Degisti += (_, _) => TaslaklariTazele();
    }

    private void TaslaklariTazele()
    {
        // Without an account the list is empty, and a null result from the store is also turned
        // into an empty list.
        _taslaklar = _cariKod is not null
            ? _taslakDeposu.CariSatirlari(_cariKod) ?? []
            : [];
        TaslakSonuclandi = _taslakDeposu.Durum.Sonuclandi;
        // Yeni taslaklar da etkin aramadan geçirilir.
        FiltreyiUygula();
        BakiyeyiTazele();
    }

    private void BakiyeyiTazele()
    {
        // Ledger 1,000 with drafts totaling 250 gives 750; ledger 100 with drafts of 250 gives
        // −150.
        decimal tahminiBakiye = (_hesaplananBakiye ?? 0m) - TaslakOzeti.Tutar;
        // Displayed as an absolute amount, so −150 shows as 150; the sign is carried by the status
        // text and BakiyeAlacakMi instead.
        GuncelBakiye = Bicim.Tl(Math.Abs(tahminiBakiye));
        BakiyeDurumMetni = tahminiBakiye.Durum().Aciklama();
        BakiyeAlacakMi = tahminiBakiye < 0;
        OnPropertyChanged(nameof(TaslakOzeti));
        OnPropertyChanged(nameof(BakiyeHazir));
        OnPropertyChanged(nameof(KirilimVar));
        OnPropertyChanged(nameof(BakiyeBasligi));
        OnPropertyChanged(nameof(IadeIrsaliyeVar));
        OnPropertyChanged(nameof(BekleyenIbaresi));
        OnPropertyChanged(nameof(DefterBakiyesi));
        OnPropertyChanged(nameof(TaslakKirilimEtiketi));
        OnPropertyChanged(nameof(TaslakKirilimTutari));
    }

    [ObservableProperty] public partial string? BelgeHatasi { get; set; }

    /// <summary>Excel'e aktarım yalnız yüklenmiş hareket varsa sunulur.</summary>
    public bool ExcelVar => _tumHareketler.Count > 0;

    public string ExcelDosyaAdi => CariEkstreXlsx.DosyaAdi(_cariKod);

    /// <summary>Yüklenmiş ekstrenin Excel kopyası.</summary>
    public byte[] EkstreExcelUret() => CariEkstreXlsx.Uret(_tumHareketler, _taslaklar);

    public bool PdfVar => _tumHareketler.Count > 0;

    public string PdfDosyaAdi => CariEkstrePdf.DosyaAdi(_cariKod);

    public string PdfBasligi => "Cari Hareket Föyü";

    /// <summary>
    /// Built from all loaded movements and drafts, not the filtered view; the optional logo is
    /// passed through as given.
    /// </summary>
    public byte[] EkstrePdfUret((byte[] Bayt, LogoOlcu.Olcu Olcu)? musteriLogo = null) =>
        _tumHareketler.Count == 0
            ? null!
            : CariEkstrePdf.Uret(_cariKod, AltBaslik, _tumHareketler, _taslaklar, musteriLogo);

    /// <summary>Ekranı bir cari için hazırlar; başka bir ekstreye geçilirse önceki veriler temizlenir.</summary>
    public void Hazirla(string cariKod, string unvan, string? srmrkKodu = null)
    {
        // The center code goes through MerkezReddi.Temizle before the comparison and before it is
        // stored, so both use the same value.
        srmrkKodu = MerkezReddi.Temizle(srmrkKodu);

        // Data is cleared only when the account/center identity changes; preparing the same
        // statement again keeps the rows, search and balance already loaded.
        if (EkstreKimligi.Of(_cariKod, _srmrkKodu) != EkstreKimligi.Of(cariKod, srmrkKodu))
        {
            Gruplar.ReplaceAll([]);
            Satirlar.ReplaceAll([]);
            _tumSatirlar = [];
            _tumHareketler = [];
            _taslaklar = [];
            _hesaplananBakiye = null;
            AramaMetni = string.Empty;
            OnPropertyChanged(nameof(ExcelVar));
            OnPropertyChanged(nameof(PdfVar));
            OnPropertyChanged(nameof(FiltreGosterilsin));
            OnPropertyChanged(nameof(FiltreAktif));
            OnPropertyChanged(nameof(SuzgecOzeti));
            OnPropertyChanged(nameof(AramaSonucsuz));
            // The open-group reference points at a row that was just removed, so it is dropped.
            _acikGrup = null;
            VeriYuklendi = false;
            ErrorMessage = null;
            HataKodu = null;
            MerkezHatasi = false;
            BelgeHatasi = null;
        }

        _cariKod = cariKod;
        _srmrkKodu = srmrkKodu;
        Baslik = cariKod;
        AltBaslik = unvan;
        MerkezKodu = srmrkKodu;
        // Subscribe first, then read this account's drafts, which also refilters and recomputes
        // the balance.
        TaslaklariDinle();
        TaslaklariTazele();
    }

    /// <summary>
    /// Unlike the reset in Hazirla, this also clears the titles, the displayed balance,
    /// TaslakSonuclandi and IsLoading.
    /// </summary>
    public void Sifirla()
    {
        // Ekran önbellekte tutulduğu için önceki müşterinin verileri burada tamamen temizlenir.
        _cariKod = null;
        _srmrkKodu = null;
        Gruplar.ReplaceAll([]);
        Satirlar.ReplaceAll([]);
        _tumSatirlar = [];
        _tumHareketler = [];
        _taslaklar = [];
        _hesaplananBakiye = null;
        // Keeps BakiyeHazir false until the next refresh reads the store's state again.
        TaslakSonuclandi = false;
        AramaMetni = string.Empty;
        OnPropertyChanged(nameof(ExcelVar));
        OnPropertyChanged(nameof(PdfVar));
        OnPropertyChanged(nameof(FiltreGosterilsin));
        OnPropertyChanged(nameof(FiltreAktif));
        OnPropertyChanged(nameof(SuzgecOzeti));
        OnPropertyChanged(nameof(AramaSonucsuz));
        _acikGrup = null;
        Baslik = string.Empty;
        AltBaslik = string.Empty;
        MerkezKodu = null;
        GuncelBakiye = "₺0,00";
        BakiyeDurumMetni = string.Empty;
        BakiyeAlacakMi = false;
        VeriYuklendi = false;
        ErrorMessage = null;
        HataKodu = null;
        MerkezHatasi = false;
        BelgeHatasi = null;
        IsLoading = false;
    }

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(_cariKod))
            return;

        // Errors from any previous attempt are cleared before the request starts.
        IsLoading = true;
        ErrorMessage = null;
        HataKodu = null;
        MerkezHatasi = false;
        BelgeHatasi = null;

        try
        {
            IReadOnlyList<CariHareket> hareketler = await _cariler.GetHareketlerAsync(_cariKod, _srmrkKodu, ct);
            // Stops here if cancellation arrived during the await, so a late result is not
            // applied.
            ct.ThrowIfCancellationRequested();

            // Ordering comes before grouping and balance calculation, and both of those work on
            // this ordered list.
            IReadOnlyList<CariHareket> ekstre = EkstreSirasi.KronolojikArtan(hareketler);
            // The row objects are about to be replaced, so the previous open row no longer
            // applies.
            _acikGrup = null;
            _tumHareketler = ekstre;
            _tumSatirlar = HareketGrubu.Hesapla(ekstre).Select(g => new CariHareketGrupSatir(g)).ToList();
            // The new rows are filtered with whatever search text is already in the box.
            FiltreyiUygula();
            OnPropertyChanged(nameof(ExcelVar));
            OnPropertyChanged(nameof(PdfVar));

            // The ledger balance comes from the ordered statement, and BakiyeyiTazele then
            // subtracts the drafts from it.
            _hesaplananBakiye = EkstreSirasi.GuncelBakiye(ekstre);
            BakiyeyiTazele();

            VeriYuklendi = true;
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
        }
        catch (Exception ex)
        {
            // Only cancellations that ApiHata.SayfaKapandiMi accepts are swallowed above; any
            // other exception, including other cancellations, lands here. MerkezReddi.Mesaj uses
            // the status code, the error body's code and whether a center is chosen to decide if
            // this is a center rejection, whose message replaces the generic one.
            int? kod = ApiHata.Kod(ex).HasValue ? (int)ApiHata.Kod(ex)!.Value : null;
            HataKodu = kod;
            var merkezMesaji = MerkezReddi.Mesaj(kod, ApiHata.Govde(ex)?.Kod, _srmrkKodu is not null);
            MerkezHatasi = merkezMesaji is not null;
            ErrorMessage = merkezMesaji ?? "Ekstre alınamadı: " + ApiHata.Mesaj(ex);
        }
        finally
        {
            // Runs even after a silent cancellation, so the loading indicator never sticks.
            IsLoading = false;
        }
    }

    /// <summary>Grup satırını açar ya da kapatır; detay satırları ilk açılışta yüklenir.</summary>
    public async Task GrupGenisletAsync(CariHareketGrupSatir satir, CancellationToken ct = default)
    {
        if (!satir.AkordeonVarMi) return;

        // A second click on an open row closes it without reloading anything.
        if (satir.Genisletildi)
        {
            satir.Genisletildi = false;
            _acikGrup = null;
            return;
        }

        // At most one group stays open: the previous one is collapsed before this one opens.
        if (_acikGrup is { } acik && !ReferenceEquals(acik, satir))
            acik.Genisletildi = false;

        satir.Genisletildi = true;
        _acikGrup = satir;

        // Detail lines are fetched only once per row object; later openings reuse them.
        if (satir.AltSatirlarYuklendi)
            return;

        if (string.IsNullOrWhiteSpace(_cariKod))
            return;

        // Cleared in finally; on failure or cancellation AltSatirlarYuklendi stays false, so the
        // next opening tries again.
        satir.AltSatirYukleniyor = true;

        try
        {
            IReadOnlyList<CariHareket> detay = await DetaySatirlariGetirAsync(_cariKod, satir.Kaynak, _srmrkKodu, ct);
            ct.ThrowIfCancellationRequested();

            satir.AltSatirlar.ReplaceAll(detay.Select(h => new CariHareketAltSatir(h)).ToList());
            satir.AltSatirlarYuklendi = true;
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            satir.AltSatirYukleniyor = false;
        }
    }

    /// <summary>Detay sorgularını sırayla dener; ilk boş olmayan sonuç döner, hiçbiri tutmazsa grubun
    /// ekstredeki kendi satırları döner.</summary>
    private async Task<IReadOnlyList<CariHareket>> DetaySatirlariGetirAsync(
        string cariKod, HareketGrubu grup, string? srmrkKodu, CancellationToken ct)
    {
        // Queries run in the order HareketDetaySorgusu.Zincir returns them, and the first
        // non-empty answer wins.
        foreach (HareketDetaySorgusu sorgu in HareketDetaySorgusu.Zincir(grup))
        {
            ct.ThrowIfCancellationRequested();
            try
            {
                IReadOnlyList<CariHareket> satirlar = await _cariler.GetHareketDetaySatirlariAsync(cariKod, sorgu, srmrkKodu, ct);
                if (satirlar.Count > 0)
                    return satirlar;
            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates instead of moving on to the next query;
                // GrupGenisletAsync then absorbs it.
                throw;
            }
            catch
            {
                // Detay hatasında sıradaki sorguya geçilir.
            }
        }

        // If every query is empty or fails, the group's own statement lines serve as its details.
        return grup.Satirlar;
    }

    public const string MakbuzPdfAlinamadi = "Bu makbuzun çıktısı alınamıyor.";

    /// <summary>Makbuz çıktısını evrak türü, seri ve sıra numarasıyla indirir.</summary>
    public async Task<MakbuzPdfBelgesi?> MakbuzPdfIndirAsync(
        CariHareketGrupSatir satir, CancellationToken ct = default)
    {
        HareketGrubu evrak = satir.Kaynak;
        // Rows that cannot produce a receipt set the error text right away without calling the
        // service.
        if (!evrak.MakbuzPdfAlinabilir)
        {
            BelgeHatasi = MakbuzPdfAlinamadi;
            return null;
        }

        satir.PdfIndiriliyor = true;
        BelgeHatasi = null;

        try
        {
            string? seri = evrak.Seri;
            byte[] pdf = await _cariler.GetMakbuzPdfAsync(evrak.EvrakTip, seri, evrak.Sira, ct);
            ct.ThrowIfCancellationRequested();

            return new MakbuzPdfBelgesi(MakbuzBasligi(evrak.EvrakTip), pdf,
                MakbuzDosyaAdi(evrak.EvrakTip, seri, evrak.Sira));
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (Exception ex)
        {
            // A 404 gets the fixed friendly text; any other failure shows the API's message.
            BelgeHatasi = ApiHata.Kod(ex) == HttpStatusCode.NotFound ? MakbuzPdfAlinamadi : ApiHata.Mesaj(ex);
            return null;
        }
        finally
        {
            satir.PdfIndiriliyor = false;
        }
    }

    public const string TaslakPdfAlinamadi = "Bu faturanın PDF'i şu an alınamıyor.";

    /// <summary>Raporlanmamış faturanın PDF'ini uuid'siyle indirir.</summary>
    public async Task<MakbuzPdfBelgesi?> TaslakPdfIndirAsync(
        TaslakFaturaSatir satir, CancellationToken ct = default)
    {
        TaslakFatura fatura = satir.Kaynak;
        if (!fatura.PdfAlinabilir)
        {
            BelgeHatasi = TaslakPdfAlinamadi;
            return null;
        }

        satir.PdfIndiriliyor = true;
        BelgeHatasi = null;

        try
        {
            byte[] pdf = await _cariler.GetTaslakFaturaPdfAsync(fatura.Uuid, ct);
            ct.ThrowIfCancellationRequested();

            return new MakbuzPdfBelgesi("Bekleyen Fatura", pdf, TaslakDosyaAdi(fatura));
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (Exception ex)
        {
            // As with receipts, a 404 maps to the fixed text and other failures show the API
            // message.
            BelgeHatasi = ApiHata.Kod(ex) == HttpStatusCode.NotFound ? TaslakPdfAlinamadi : ApiHata.Mesaj(ex);
            return null;
        }
        finally
        {
            satir.PdfIndiriliyor = false;
        }
    }

    /// <summary>Belge numarası varsa o, yoksa tarih dosya adına girer.</summary>
    private static string TaslakDosyaAdi(TaslakFatura fatura)
    {
        string? no = fatura.BelgeNo?.Trim();
        // The document number is used if it is non-blank; otherwise the date is written in
        // invariant yyyy-MM-dd form. With neither, the name ends up as just "Bekleyen Fatura"
        // after trimming.
        string kimlik = no is { Length: > 0 } ? no : fatura.Tarih?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? string.Empty;
        return DosyaAdiYasakli().Replace($"Bekleyen Fatura {kimlik}", "_").Trim();
    }

    /// <summary>
    /// Maps the receipt type to its title; any type not listed falls back to "Makbuz".
    /// </summary>
    private static string MakbuzBasligi(int evrakTip) => evrakTip switch
    {
        1  => "Tahsilat Makbuzu",
        64 => "Tediye Makbuzu",
        34 => "Gelen Havale Makbuzu",
        35 => "Gönderilen Havale Makbuzu",
        43 => "Çek İade Giriş Bordrosu",
        66 => "Senet Çıkış Bordrosu",
        44 => "Senet İade Giriş Bordrosu",
        48 => "Senet İade Çıkış Bordrosu",
        80 => "Çek İade Bordrosu",
        86 => "Karşılıksız Çek İade Bordrosu",
        84 => "Protestolu Senet İade Bordrosu",
        78 => "Senet İade Bordrosu",
        81 => "Teminat Çek İade Bordrosu",
        _  => "Makbuz",
    };

    private static string MakbuzDosyaAdi(int evrakTip, string? seri, int sira)
    {
        // Series " A " with number 12 gives "A-12"; a null or blank series gives just "12".
        string belgeNo = seri?.Trim() is { Length: > 0 } ? $"{seri.Trim()}-{sira}" : sira.ToString(CultureInfo.InvariantCulture);
        // Disallowed characters become underscores, so type 35 with "A-12" yields "G_nderilen
        // Havale Makbuzu A-12".
        return DosyaAdiYasakli().Replace($"{MakbuzBasligi(evrakTip)} {belgeNo}", "_").Trim();
    }

    /// <summary>Dosya adında izin verilmeyen karakterler.</summary>
    [GeneratedRegex(@"[^A-Za-z0-9 ._-]")]
    private static partial Regex DosyaAdiYasakli();
}
