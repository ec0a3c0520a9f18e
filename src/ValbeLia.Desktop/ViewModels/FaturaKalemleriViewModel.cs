/*
 * Shows the lines and totals of one invoice. Hazirla stores the invoice id, date and document
 * number and clears what the previous invoice left behind. LoadAsync then fetches the items
 * through IFaturaService: the full row list goes into _tumu and the VAT summary into KdvSatirlari.
 * FiltreyiUygula copies the rows that match the search into Satirlar, and AramaDegisti reruns it.
 * The card, header and button properties are all computed from _kalemler, so DurumlariTazele has
 * to announce every one of them after each change. Hazirla must run before LoadAsync, because
 * LoadAsync returns at once while FaturaGuid is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Bir faturanın kalemleri: toplam kartı (ara toplam, iskonto, KDV oran oran, genel
/// toplam), belgenin ait olduğu hesap ve aranabilir kalem listesi. PDF düğmesi faturanın
/// çıktı türüne göre (satıcının orijinali ya da kendi PDF'imiz) değişir.
/// </summary>
public sealed partial class FaturaKalemleriViewModel : ListeEkraniViewModel
{
    private readonly IFaturaService _faturalar;
    /// <summary>
    /// Null until a load succeeds; every total falls back to 0 or empty text through it.
    /// </summary>
    private FaturaKalemleri? _kalemler;
    /// <summary>
    /// All rows of the loaded invoice, unfiltered; Satirlar holds the filtered subset, and HamSayi
    /// and GorunenSayi report the two counts.
    /// </summary>
    private IReadOnlyList<FaturaSatirGorunum> _tumu;
    /// <summary>
    /// Used only to build KalemBasligi; when it and BelgeNo are both blank the header falls back to
    /// "Fatura Kalemleri".
    /// </summary>
    private string? _tarih;

    public FaturaKalemleriViewModel(IFaturaService faturalar)
    {
        _faturalar = faturalar;
        _tumu = Array.Empty<FaturaSatirGorunum>();
        Satirlar = new BulkObservableCollection<FaturaSatirGorunum>();
        KdvSatirlari = new BulkObservableCollection<KdvOzetGorunum>();
    }

    public BulkObservableCollection<FaturaSatirGorunum> Satirlar { get; }
    public BulkObservableCollection<KdvOzetGorunum> KdvSatirlari { get; }

    protected override int HamSayi => _tumu.Count;
    protected override int GorunenSayi => Satirlar.Count;

    public string? FaturaGuid { get; private set; }
    public string? BelgeNo { get; private set; }

    /// <summary>Ekran hata metnini bu adla bağlar.</summary>
    public string? ErrorMessage => HataMesaji;

    /// <summary>Başlık: belge numarası ve tarih.</summary>
    public string KalemBasligi =>
        string.Join(" · ", new[] { BelgeNo, _tarih }.Where(p => !string.IsNullOrWhiteSpace(p))) is { Length: > 0 } b
            ? b
            : "Fatura Kalemleri";

    /// <summary>
    /// False both before a load and when the loaded data says the totals should be hidden.
    /// </summary>
    public bool ToplamVar => _kalemler?.ToplamGosterilsin == true;
    /// <summary>
    /// Each amount falls back to 0 when nothing is loaded, so the card shows a formatted zero
    /// rather than an empty text.
    /// </summary>
    public string GenelToplam => Bicim.Tl(_kalemler?.GenelToplamGosterim ?? 0m);
    public string KdvMatrahi => Bicim.Tl(_kalemler?.KdvMatrahi ?? 0m);
    public string IskontoToplam => Bicim.Tl(_kalemler?.IskontoToplam ?? 0m);
    public string AraToplam => Bicim.Tl(_kalemler?.AraToplam ?? 0m);

    /// <summary>Gerçek bir iskonto varsa iskonto tutarı vurgulanır.</summary>
    public bool IskontoVurgulu => _kalemler?.GercekIskontoVar == true;

    /// <summary>
    /// With nothing loaded the output type is Yok, which hides the button and leaves its text and
    /// tooltip empty.
    /// </summary>
    private FaturaCiktisi CiktiTuru => _kalemler?.CiktiTuru ?? FaturaCiktisi.Yok;

    /// <summary>Satıcının kendi e-fatura belgesi indirilecekse true.</summary>
    public bool OrijinalMi => CiktiTuru == FaturaCiktisi.Orijinal;

    public bool CiktiDugmesiVar => CiktiTuru != FaturaCiktisi.Yok;

    public string CiktiDugmesiMetni => CiktiTuru switch
    {
        FaturaCiktisi.Orijinal => "Orijinal Fatura",
        FaturaCiktisi.KendiPdf => "PDF",
        _ => string.Empty,
    };

    /// <summary>Orijinal indirilir (indirme simgesi); kendi PDF'imiz belge simgesiyle açılır.</summary>
    public string CiktiDugmesiGlyph => CiktiTuru == FaturaCiktisi.Orijinal ? "\uE896" : "\uE8A5";

    public string CiktiDugmesiIpucu => CiktiTuru switch
    {
        FaturaCiktisi.Orijinal => "Satıcının kendi e-fatura belgesini indir",
        FaturaCiktisi.KendiPdf => "Faturanın PDF çıktısını aç",
        _ => string.Empty,
    };

    public bool GrMu => _kalemler?.GrMu == true;

    /// <summary>Belgenin ait olduğu hesabın adı.</summary>
    public string CariAdi => _kalemler?.CariGosterimAdi ?? string.Empty;
    /// <summary>
    /// False while nothing is loaded as well as when the loaded name is empty.
    /// </summary>
    public bool CariSatiriVar => CariAdi.Length > 0;

    /// <summary>Hesabın kodu: GR belgesinde masraf merkezi, değilse cari kodu.</summary>
    public string AltBaslik => _kalemler is { } k
        ? (k.GrMu ? k.SrmrkKodu ?? k.CariKodu : k.CariKodu) ?? string.Empty
        : string.Empty;

    /// <summary>Ekranı bir fatura için hazırlar; önceki faturanın verileri temizlenir.</summary>
    public void Hazirla(string faturaGuid, string tarih, string belgeNo)
    {
        FaturaGuid = faturaGuid;
        _tarih = tarih;
        BelgeNo = belgeNo;
        // Cleared before the new data arrives so the previous invoice's totals, rows and VAT lines
        // are never shown under the new header.
        _kalemler = null;
        _tumu = Array.Empty<FaturaSatirGorunum>();
        Satirlar.ReplaceAll(Array.Empty<FaturaSatirGorunum>());
        KdvSatirlari.ReplaceAll(Array.Empty<KdvOzetGorunum>());
        DurumuSifirla();
        // Announces the cleared values so the bound view drops the old invoice at once.
        DurumlariTazele();
    }

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default)
    {
        // Without a prepared invoice id there is nothing to request, and the loading state is left
        // untouched.
        if (FaturaGuid is null) return;

        IsLoading = true;
        HataMesaji = null;
        HataKodu = null;
        // Notifies before the await so the view shows the loading state and hides any old error
        // while the request runs.
        DurumlariTazele();

        try
        {
            var kalemler = await _faturalar.GetKalemlerAsync(FaturaGuid, ct);
            // A cancellation that arrives just after the call returns still stops here, so the
            // fields below are not replaced.
            ct.ThrowIfCancellationRequested();

            // Set before FiltreyiUygula, whose DurumlariTazele call then publishes the new totals
            // together with the rows.
            _kalemler = kalemler;
            _tumu = kalemler.Satirlar.Select(s => new FaturaSatirGorunum(s)).ToList();
            KdvSatirlari.ReplaceAll(kalemler.KdvOzetSatirlari.Select(s => new KdvOzetGorunum(s)).ToList());
            VeriYuklendi = true;
            // Uses the current search text, so a search typed before the data arrived still
            // applies to the new rows.
            FiltreyiUygula();
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Sayfadan çıkıldı; sonucu göstermenin anlamı yok.
        }
        catch (Exception ex)
        {
            // The code from ApiHata.Kod is stored as an int when there is one; otherwise HataKodu
            // stays null.
            HataKodu = ApiHata.Kod(ex) is { } s ? (int)s : null;
            HataMesaji = "Fatura kalemleri alınamadı: " + ApiHata.Mesaj(ex);
        }
        finally
        {
            // Runs on success, error and page-closing cancellation alike, so the loading flag is
            // always cleared and the final state announced.
            IsLoading = false;
            DurumlariTazele();
        }
    }

    public void AramayiTemizle() => AramaMetni = string.Empty;

    protected override void AramaDegisti() => FiltreyiUygula();

    private void FiltreyiUygula()
    {
        // With no search tokens every row is shown. Otherwise a row stays only if its AramaIndeksi
        // contains every token.
        var parcalar = TurkceArama.Parcala(AramaMetni);
        Satirlar.ReplaceAll(parcalar.Length == 0
            ? _tumu.ToList()
            : _tumu.Where(x => TurkceArama.IcerirHepsi(x.AramaIndeksi, parcalar)).ToList());
        DurumlariTazele();
    }

    /// <summary>
    /// The computed properties are plain getters over _kalemler and raise nothing themselves, so
    /// each one is announced here after the base notifications.
    /// </summary>
    protected override void DurumlariTazele()
    {
        base.DurumlariTazele();
        OnPropertyChanged(nameof(ErrorMessage));
        OnPropertyChanged(nameof(KalemBasligi));
        OnPropertyChanged(nameof(ToplamVar));
        OnPropertyChanged(nameof(GenelToplam));
        OnPropertyChanged(nameof(KdvMatrahi));
        OnPropertyChanged(nameof(IskontoToplam));
        OnPropertyChanged(nameof(AraToplam));
        OnPropertyChanged(nameof(IskontoVurgulu));
        OnPropertyChanged(nameof(OrijinalMi));
        OnPropertyChanged(nameof(CiktiDugmesiVar));
        OnPropertyChanged(nameof(CiktiDugmesiMetni));
        OnPropertyChanged(nameof(CiktiDugmesiGlyph));
        OnPropertyChanged(nameof(CiktiDugmesiIpucu));
        OnPropertyChanged(nameof(GrMu));
        OnPropertyChanged(nameof(CariAdi));
        OnPropertyChanged(nameof(CariSatiriVar));
        OnPropertyChanged(nameof(AltBaslik));
    }
}
