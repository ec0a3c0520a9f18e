using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Bekleyen belge kalemi ekranı için tek satırlık görünüm nesnesi.</summary>
public sealed class BekleyenSiparisSatir : IErisimAdi
{
    /// <summary>
    /// cariGoster is the same for every row of one load. iptalIste sends the request up to the view
    /// model's event.
    /// </summary>
    public BekleyenSiparisSatir(
        BekleyenSiparis s,
        bool cariGoster,
        Action<BekleyenSiparis> iptalIste)
    {
        Kaynak = s;
        CariGoster = cariGoster;
        _iptalIste = iptalIste;
    }

    public BekleyenSiparis Kaynak { get; }

    public void IptalEtIste() => _iptalIste(Kaynak);

    /// <summary>
    /// Falls back to the stock code, then to a dash.
    /// </summary>
    public string Ad => Kaynak.StokIsim ?? Kaynak.StokKodu ?? "—";
    /// <summary>
    /// The code suffix appears only when a name is present too; otherwise the code is already the
    /// Ad or missing.
    /// </summary>
    public bool KodVar => Kaynak.StokIsim is not null && Kaynak.StokKodu is not null;
    public string KodEki => KodVar ? $"({Kaynak.StokKodu})" : string.Empty;
    /// <summary>
    /// The unit is appended only when BirimAdi is set.
    /// </summary>
    public string AcikMiktar => Kaynak.BirimAdi is { } b
        ? $"{Bicim.Miktar(Kaynak.AcikMiktar)} {b}"
        : Bicim.Miktar(Kaynak.AcikMiktar);
    public bool CariGoster { get; }
    public string CariAdi => Kaynak.CariUnvan ?? Kaynak.CariKodu ?? "—";
    public string Tarih => Bicim.Tarih(Kaynak.Tarih);
    public string Belge => Kaynak.BelgeGosterimi;
    /// <summary>
    /// Delivered quantity first, ordered quantity second, each formatted by Bicim.Miktar.
    /// </summary>
    public string TeslimMetni => $"{Bicim.Miktar(Kaynak.TeslimMiktar)} / {Bicim.Miktar(Kaynak.Miktar)}";
    public double TeslimOrani => Kaynak.TeslimOrani;
    public string AcikTutar => Bicim.Tl(Kaynak.AcikTutar);

    /// <summary>
    /// The cari name goes into the accessible text only when the column is visible, matching the
    /// screen.
    /// </summary>
    public string ErisimAdi => ErisimMetni.Birlestir(
        Ad, KodEki, CariGoster ? CariAdi : null, Tarih, Belge,
        $"teslim {TeslimMetni}", $"açık {AcikMiktar}", AcikTutar);

    private readonly Action<BekleyenSiparis> _iptalIste;
}

/// <summary>
/// Bekleyen belge kalemleri: teslimi tamamlanmamış kalemler düz liste halinde dizilir;
/// cari kolonu yalnız birden çok cari geldiyse gösterilir. Arama listeyi yerinde süzer;
/// süzülen liste tek cariye aitse PDF alınabilir.
/// </summary>
public sealed partial class BekleyenSiparisViewModel : ListeEkraniViewModel
{
    /// <summary>
    /// Starts empty with a zero total, so bindings have values before the first load.
    /// </summary>
    public BekleyenSiparisViewModel(ISiparisService siparisler)
    {
        _siparisler = siparisler;
        _tumu = Array.Empty<BekleyenSiparisSatir>();
        Satirlar = new BulkObservableCollection<BekleyenSiparisSatir>();
        GorunenAcikToplam = Bicim.Tl(0m);
    }

    public BulkObservableCollection<BekleyenSiparisSatir> Satirlar { get; }

    /// <summary>
    /// The unfiltered and filtered counts feed the base class's state logic.
    /// </summary>
    protected override int HamSayi => _tumu.Count;
    protected override int GorunenSayi => Satirlar.Count;

    /// <summary>
    /// Counts all loaded items. GorunenAdet counts only the filtered ones.
    /// </summary>
    public string KalemBasligi => $"{_tumu.Count} kalem";
    public string GorunenAdet => Satirlar.Count.ToString(Bicimler.Tr);
    public string GorunenAcikToplam { get; private set; }

    /// <summary>Filtrelenmiş listenin tek carisine ait bir kalem (PDF menüsü) — birden çok cari varken null.</summary>
    public BekleyenSiparis? PdfCarisi { get; private set; }

    /// <summary>PDF düğmesinin görünürlüğü: tek cari varken mi.</summary>
    public bool PdfVar => PdfCarisi is not null && Satirlar.Count > 0;

    /// <summary>Tek cari varsa gösterilen cari/firma adı.</summary>
    public string FirmaAdi => PdfCarisi is { } c ? c.CariUnvan ?? c.CariKodu ?? string.Empty : string.Empty;
    public bool FirmaAdiVar => FirmaAdi.Length > 0;

    public int ToplamAdet => _tumu.Count;

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default)
    {
        // A load requested while one is running is dropped, not queued.
        if (IsLoading) return;

        IsLoading = true;
        HataMesaji = null;
        HataKodu = null;

        try
        {
            var gelen = await _siparisler.GetBekleyenSiparislerimAsync(ct);
            // A response that arrives after cancellation is thrown away rather than shown.
            ct.ThrowIfCancellationRequested();

            // Cari kolonu yalnız birden çok cari varsa gösterilir.
            var cariGoster = gelen.Select(x => x.CariKodu ?? string.Empty)
                                  .Distinct(StringComparer.OrdinalIgnoreCase).Count() > 1;

            // Column visibility is fixed per load from the unfiltered list, so searching never
            // toggles it. Codes compare case-insensitively and null counts as one empty code.
            _tumu = gelen
                .Select(x => new BekleyenSiparisSatir(x, cariGoster, IptalIste))
                .ToList();
            VeriYuklendi = true;
            FiltreyiUygula();
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Sayfadan çıkıldı — bu bir hata değil, sonucu ekrana basmanın anlamı yok.
            return;
        }
        catch (Exception ex)
        {
            // Cancellations for which SayfaKapandiMi is false end up here and are shown as errors.
            HataKodu = ApiHata.Kod(ex) is { } s ? (int)s : null;
            HataMesaji = ApiHata.Mesaj(ex);
        }
        finally
        {
            // Also runs after a swallowed cancellation, so IsLoading is always cleared.
            IsLoading = false;
            DurumlariTazele();
        }
    }

    /// <summary>Arama kutusunu boşalt (Esc). Tekrar Backspace'lemeye gerek kalmaz.</summary>
    public void AramayiTemizle() => AramaMetni = string.Empty;

    /// <summary>Bir satırda "İptal et" istendi; onaylatmak ekrana kalır.</summary>
    public event EventHandler<BekleyenSiparis>? IptalIstendi;

    /// <summary>
    /// With no subscriber the request is silently ignored.
    /// </summary>
    private void IptalIste(BekleyenSiparis satir) => IptalIstendi?.Invoke(this, satir);

    /// <summary>
    /// Onaylanmış iptal isteğini çalıştırır.
    /// Başarılı da olsa başarısız da olsa listeyi yeniden çeker — yoksa ekran
    /// sunucunun artık tutmadığı bir kaydı göstermeye devam edebilirdi.
    /// </summary>
    public async Task<int> IptalEtAsync(BekleyenSiparis satir, CancellationToken ct = default)
    {
        try
        {
            // An exception still propagates to the caller, but only after the reload in finally.
            return await _siparisler.BekleyenKalemleriIptalEtAsync([satir], ct);
        }
        finally
        {
            // The reload does not use ct. If a load is already running, the IsLoading guard drops
            // it.
            await LoadCommand.ExecuteAsync(null);
        }
    }

    /// <summary>PDF menüsü için filtrelenmiş ham kalemler.</summary>
    public IReadOnlyList<BekleyenSiparis> GorunenKaynaklar() =>
        Satirlar.Select(x => x.Kaynak).ToList();

    /// <summary>Biriken listeyi at — sonraki açılış kendi getirsin.</summary>
    public void Sifirla()
    {
        _tumu = Array.Empty<BekleyenSiparisSatir>();
        Satirlar.ReplaceAll(Array.Empty<BekleyenSiparisSatir>());
        DurumuSifirla();
        PdfCarisi = null;
        GorunenAcikToplam = Bicim.Tl(0m);
        DurumlariTazele();
    }

    // ---- Filtreleme ----

    protected override void AramaDegisti() => FiltreyiUygula();

    private void FiltreyiUygula()
    {
        // No search terms means every row is shown.
        var parcalar = TurkceArama.Parcala(AramaMetni);
        var liste = parcalar.Length == 0
            ? _tumu.ToList()
            : _tumu.Where(x => TurkceArama.IcerirHepsi(x.Kaynak.AramaIndeksi, parcalar)).ToList();

        Satirlar.ReplaceAll(liste);
        // The total covers only the rows left after filtering.
        GorunenAcikToplam = Bicim.Tl(liste.Sum(x => x.Kaynak.AcikTutar));

        // Null codes group as empty. "C1" and "c1" fall into one group because of the
        // case-insensitive comparer.
        var carilar = liste.Select(x => x.Kaynak).GroupBy(
            x => x.CariKodu ?? string.Empty, StringComparer.OrdinalIgnoreCase).ToList();
        // PDF needs exactly one group with a non-blank code. An empty list gives no groups and so
        // null.
        PdfCarisi = carilar.Count == 1 && !string.IsNullOrWhiteSpace(carilar[0].Key)
            ? carilar[0].First()
            : null;

        DurumlariTazele();
    }

    /// <summary>
    /// These getters are computed, so each needs its own change notice after every filter, load or
    /// reset.
    /// </summary>
    protected override void DurumlariTazele()
    {
        base.DurumlariTazele();
        OnPropertyChanged(nameof(KalemBasligi));
        OnPropertyChanged(nameof(GorunenAdet));
        OnPropertyChanged(nameof(GorunenAcikToplam));
        OnPropertyChanged(nameof(PdfCarisi));
        OnPropertyChanged(nameof(PdfVar));
        OnPropertyChanged(nameof(FirmaAdi));
        OnPropertyChanged(nameof(FirmaAdiVar));
        OnPropertyChanged(nameof(ToplamAdet));
    }

    private readonly ISiparisService _siparisler;
    private IReadOnlyList<BekleyenSiparisSatir> _tumu;
}

/// <summary>Cari hareket altındaki tekil işlem — tahsilat/ödeme/çek/senet/diğer.</summary>
public sealed class CariHareketAltSatir
{
    public CariHareketAltSatir(CariHareket h) => Kaynak = h;

    public CariHareket Kaynak { get; }
    public string Tarih => Bicim.Tarih(Kaynak.Tarih);
    /// <summary>
    /// With no payment type the direction name is shown.
    /// </summary>
    public string Etiket => Kaynak.OdemeTuru ?? Kaynak.YonAdi;
    public string Aciklama => Kaynak.CekSenetOzeti ?? Kaynak.Aciklama;
    /// <summary>
    /// A zero amount shows as empty text, not as a formatted zero.
    /// </summary>
    public string Borc => Kaynak.Borc != 0 ? Bicim.Tutar(Kaynak.Borc) : string.Empty;
    public string Alacak => Kaynak.Alacak != 0 ? Bicim.Tutar(Kaynak.Alacak) : string.Empty;
    /// <summary>
    /// Equal debit and credit count as the debit side.
    /// </summary>
    public bool AlacakMi => Kaynak.Alacak > Kaynak.Borc;
}

public sealed partial class CariHareketGrupSatir : ObservableObject, IErisimAdi
{
    /// <summary>
    /// Sub-rows start empty; the view model fills them on first expand.
    /// </summary>
    public CariHareketGrupSatir(HareketGrubu grup)
    {
        Kaynak = grup;
        AltSatirlar = new BulkObservableCollection<CariHareketAltSatir>();
    }

    public HareketGrubu Kaynak { get; }

    public string Tarih => Bicim.Tarih(Kaynak.Tarih);
    public string EvrakTipAdi => Kaynak.EvrakTipAdi;
    public string BelgeNo => Kaynak.BelgeReferansi;
    public string Aciklama => Kaynak.AciklamaSeridi;
    public string Borc => Kaynak.Borc != 0 ? Bicim.Tutar(Kaynak.Borc) : string.Empty;
    public string Alacak => Kaynak.Alacak != 0 ? Bicim.Tutar(Kaynak.Alacak) : string.Empty;

    /// <summary>Bakiyenin kendisi (<see cref="BakiyeAlacakMi"/> borç/alacak ayrımını zaten taşıyor).</summary>
    public string Bakiye => Bicim.Tutar(Math.Abs(Kaynak.Bakiye ?? 0));

    // --- Belge türü damgaları ---

    /// <summary>Taslak belge mi.</summary>
    public bool TaslakMi => Kaynak.TaslakMi;
    public bool IrsaliyeMi => Kaynak.IrsaliyeMi;
    public bool IadeIrsaliyeMi => Kaynak.IadeIrsaliyeMi;
    public bool FiyatFarkiMi => Kaynak.FiyatFarkiMi;

    /// <summary>Kalemlerine gidilebilen belge mi (satır tıklanabilir).</summary>
    public bool Tiklanabilir => Kaynak.KalemlereGidilebilir;

    /// <summary>
    /// Satırın altında yerinde açılacak işlemler var mı? <see cref="Tiklanabilir"/>'den
    /// ayrı bir kuraldır.
    /// </summary>
    public bool AkordeonVarMi => Kaynak.AkordeonVarMi;

    /// <summary>Bakiye alacak yönünde mi (bakiye &lt; 0).</summary>
    public bool BakiyeAlacakMi => Kaynak.Bakiye is < 0;

    // --- Akordeon (yerinde genişleme) durumu ---

    /// <summary>
    /// Alttaki işlemler bu satırda açık mı? Durum nesnenin kendisinde durduğu için
    /// sekme değiştirip geri gelince açık kalır.
    /// </summary>
    [ObservableProperty]
    public partial bool Genisletildi { get; set; }

    [ObservableProperty]
    public partial bool AltSatirYukleniyor { get; set; }

    /// <summary>
    /// Filled once, on the first expand that loads successfully.
    /// </summary>
    public BulkObservableCollection<CariHareketAltSatir> AltSatirlar { get; }

    /// <summary>Akordeon açıldığında bir kez çekilir; tekrar açılırsa tekrar istenmez.</summary>
    public bool AltSatirlarYuklendi { get; set; }

    /// <summary>Bu satırda makbuz PDF düğmesi gösterilmeli mi?</summary>
    public bool MakbuzPdfVar => Kaynak.MakbuzPdfAlinabilir;

    [ObservableProperty]
    public partial bool PdfIndiriliyor { get; set; }

    /// <summary>Ekran okuyucu için satırın tek açıklaması.</summary>
    public string ErisimAdi => ErisimMetni.Birlestir(
        Tarih, EvrakTipAdi, BelgeNo, Aciklama,
        Borc.Length > 0 ? $"borç {Borc}" : Alacak.Length > 0 ? $"alacak {Alacak}" : null);
}

/// <summary>İndirilen makbuz PDF'i: başlık, içerik ve dosya adı.</summary>
public sealed record MakbuzPdfBelgesi(string Baslik, byte[] Bytes, string DosyaAdi);

/// <summary>Taslak fatura listesinin satır görünüm nesnesi.</summary>
public sealed partial class TaslakFaturaSatir : ObservableObject, IErisimAdi
{
    public TaslakFaturaSatir(TaslakFatura fatura) => Kaynak = fatura;

    public TaslakFatura Kaynak { get; }

    public string Anahtar => Kaynak.Anahtar;
    public string Tarih => Bicim.Tarih(Kaynak.Tarih);
    public string Baslik => Kaynak.Baslik;
    public string BelgeNo => Kaynak.BelgeNo ?? string.Empty;
    public bool PdfVar => Kaynak.PdfAlinabilir;

    /// <summary>PDF inerken düğme pasif kalır.</summary>
    [ObservableProperty]
    public partial bool PdfIndiriliyor { get; set; }

    /// <summary>
    /// A missing amount shows a dash. Non-TL amounts carry the currency code instead of TL
    /// formatting.
    /// </summary>
    public string Tutar => Kaynak.Tutar is { } t
        ? (Kaynak.TlSayilir ? Bicim.Tl(t) : $"{Bicim.Tutar(t)} {Kaynak.DovizKodu}")
        : "—";

    /// <summary>Ekran okuyucu için satırın tek açıklaması.</summary>
    public string ErisimAdi => ErisimMetni.Birlestir(Tarih, Baslik, BelgeNo, Tutar);
}
