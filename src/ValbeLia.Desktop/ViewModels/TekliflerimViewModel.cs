/*
 * Lists the quotes the salesperson has given, and expands any one of them in place to show its
 * items. YukleAsync loads the quotes through ISiparisService once, or again on Yenile, and wraps
 * each one in a TeklifSatir. FiltreyiUygula puts the rows that match the search into Satirlar and
 * recomputes the visible count and total. TeklifSecAsync opens or closes a quote's items in
 * Kalemler. It may run concurrently, so after its await it writes results only if that quote is
 * still selected. Sec keeps each row's Secili flag in step with SeciliTeklif, and Sifirla empties
 * everything so another dealer's quotes are not kept.
 */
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

/// <summary>Bir teklif satırı.</summary>
public sealed partial class TeklifSatir : ObservableObject, IErisimAdi
{
    public TeklifSatir(Teklif t)
    {
        Kaynak = t;
        // Built once in the constructor from the quote's data and read on every filter pass.
        AramaIndeksi = AramaIndeksiKur(t);
    }

    public Teklif Kaynak { get; }
    public string BelgeNo => Kaynak.BelgeNo;
    public string Tutar => Bicim.Tl(Kaynak.GenelToplam);

    /// <summary>
    /// Blank parts are dropped. If the formatted date is blank, the text is just "&lt;count&gt;
    /// kalem" with no leading separator.
    /// </summary>
    public string TarihVeKalem =>
        string.Join(" • ", new[] { Bicim.Tarih(Kaynak.Tarih), $"{Kaynak.SatirSayisi} kalem" }.Where(p => !string.IsNullOrWhiteSpace(p)));

    public string DurumEtiketi => Kaynak.Durum.Etiket();
    public bool DurumBekliyor => Kaynak.Durum == TeklifDurumu.Bekliyor;
    /// <summary>
    /// Both a completed quote and one that became an order count as a good outcome.
    /// </summary>
    public bool DurumIyi => Kaynak.Durum is TeklifDurumu.Tamamlandi or TeklifDurumu.SiparisOldu;
    public bool DurumKapandi => Kaynak.Durum == TeklifDurumu.Kapandi;
    public bool Tiklanabilir => Kaynak.KalemlereGidilebilir;

    /// <summary>
    /// A quote whose items cannot be fetched is dimmed to half opacity. TeklifSecAsync still
    /// accepts it and shows an error instead of items.
    /// </summary>
    public double Opaklik => Tiklanabilir ? 1.0 : 0.50;

    /// <summary>
    /// Set by TekliflerimViewModel.Sec, which clears the previous row first so only one row is
    /// marked.
    /// </summary>
    [ObservableProperty] private bool secili;

    public string AramaIndeksi { get; }
    public string ErisimAdi => ErisimMetni.Birlestir(BelgeNo, TarihVeKalem, Tutar, DurumEtiketi);

    // Belge no, tarih, etiket, tutar ve tutarın rakam dökümü: "1574" rakamlarıyla
    // da tutsun.
    private static string AramaIndeksiKur(Teklif t)
    {
        var tutar = Bicim.Tl(t.GenelToplam);
        var sb = new System.Text.StringBuilder();
        sb.Append(t.BelgeNo).Append(' ');
        sb.Append(Bicim.Tarih(t.Tarih)).Append(' ');
        sb.Append(t.Durum.Etiket()).Append(' ');
        sb.Append(tutar).Append(' ');
        // A digits-only copy of the formatted amount, so typed digits match even where the
        // formatted text puts group or decimal marks between them.
        sb.Append(new string(tutar.Where(char.IsDigit).ToArray()));
        // The whole index is normalized once here, not on each filter pass.
        return TurkceArama.Normalize(sb.ToString());
    }
}

/// <summary>Teklif kaleminin görüntü hâli.</summary>
public sealed class TeklifKalemSatir : IErisimAdi
{
    public TeklifKalemSatir(TeklifKalemi k) => Kaynak = k;

    public TeklifKalemi Kaynak { get; }

    public string Ad => Kaynak.StokIsim;

    /// <summary>
    /// Ad kodun kendisiyse kod eki basılmaz — yoksa aynı kod iki kez çıkıyordu.
    /// </summary>
    public bool KodVar => Kaynak.StokKod.Length > 0 && !string.Equals(Kaynak.StokKod, Kaynak.StokIsim, System.StringComparison.Ordinal);
    /// <summary>
    /// For example, code "A1" with name "Vida" gives "(A1)", while code "A1" with name "A1" gives
    /// an empty suffix.
    /// </summary>
    public string KodEki => KodVar ? "(" + Kaynak.StokKod + ")" : string.Empty;

    /// <summary>
    /// Reads as "&lt;quantity&gt; &lt;unit&gt; × &lt;unit price&gt;". The unit is left out only
    /// when it is null.
    /// </summary>
    public string MiktarVeFiyat =>
        (Kaynak.Birim is { } b ? Bicim.Miktar(Kaynak.Miktar) + " " + b : Bicim.Miktar(Kaynak.Miktar)) + " × " + Bicim.Tl(Kaynak.BirimFiyat);

    public string Tutar => Bicim.Tl(Kaynak.SatirToplam);
    public string ErisimAdi => ErisimMetni.Birlestir(Ad, KodEki, MiktarVeFiyat, Tutar);
}

/// <summary>
/// "Verdiğim Teklifler": satışçının verdiği teklifler, aynı sayfada genişleyen
/// kalemleriyle.
/// </summary>
public sealed partial class TekliflerimViewModel : ListeEkraniViewModel
{
    private readonly ISiparisService _siparisler;
    /// <summary>
    /// All quotes from the last successful load; Satirlar shows the filtered subset.
    /// </summary>
    private IReadOnlyList<TeklifSatir> _tumu;

    /// <summary>
    /// Null means the detail panel is closed. Its Kaynak.Anahtar is compared to decide toggling and
    /// whether results are stale.
    /// </summary>
    [ObservableProperty] private TeklifSatir? seciliTeklif;
    [ObservableProperty] private bool kalemlerYukleniyor;
    [ObservableProperty] private string? kalemHatasi;

    public TekliflerimViewModel(ISiparisService siparisler)
    {
        _siparisler = siparisler;
        _tumu = System.Array.Empty<TeklifSatir>();
        Satirlar = new BulkObservableCollection<TeklifSatir>();
        Kalemler = new BulkObservableCollection<TeklifKalemSatir>();
        // Starts as a formatted zero so the total text is never empty before the first load.
        GorunenToplam = Bicim.Tl(0m);
    }

    public BulkObservableCollection<TeklifSatir> Satirlar { get; }
    public BulkObservableCollection<TeklifKalemSatir> Kalemler { get; }

    protected override int HamSayi => _tumu.Count;
    protected override int GorunenSayi => Satirlar.Count;

    public string TeklifBasligi => $"{_tumu.Count} teklif";
    public string GorunenAdet => Satirlar.Count.ToString(Bicimler.Tr);
    public string GorunenToplam { get; private set; }

    public bool KapsamNotuVar => VeriYuklendi && !GercekHataVar && !ModulHazirDegil;
    public bool DetayAcik => SeciliTeklif is not null;
    /// <summary>
    /// True only when the panel is open, nothing is loading, there is no error and no items came
    /// back. This tells a truly empty quote apart from loading or a failure.
    /// </summary>
    public bool KalemlerBos => DetayAcik && !KalemlerYukleniyor && KalemHatasi is null && Kalemler.Count == 0;
    public bool KalemListesiVar => Kalemler.Count > 0;

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default) => await YukleAsync(false, ct);

    [RelayCommand]
    private async Task YenileAsync(CancellationToken ct = default) => await YukleAsync(true, ct);

    private async Task YukleAsync(bool zorla, CancellationToken ct = default)
    {
        // Ignores a second request while one runs. Once data is loaded, only Yenile (zorla true)
        // fetches again.
        if (IsLoading) return;
        if (VeriYuklendi && !zorla) return;

        IsLoading = true;
        HataMesaji = null;
        HataKodu = null;

        try
        {
            var bulunan = await _siparisler.GetTekliflerimAsync(ct);
            ct.ThrowIfCancellationRequested();
            _tumu = bulunan.Select(x => new TeklifSatir(x)).ToList();
            VeriYuklendi = true;
            // Closes the detail before filtering because the selected row belongs to the old list,
            // which has just been replaced.
            DetayiKapat();
            FiltreyiUygula();
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct)) { }
        catch (System.Exception e)
        {
            // Unlike the invoice screen, the message gets no prefix, and the code is cast straight
            // to int?.
            HataKodu = (int?)ApiHata.Kod(e);
            HataMesaji = ApiHata.Mesaj(e);
        }
        finally
        {
            IsLoading = false;
            DurumlariTazele();
        }
    }

    /// <summary>
    /// Satıra basınca o teklifin kalemleri açılır; ikinci basış kapatır.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions = true)]
    private async Task TeklifSecAsync(TeklifSatir? satir, CancellationToken ct = default)
    {
        if (satir is null) return;

        // A second press on the selected quote closes it instead of reloading.
        if (SeciliTeklif?.Kaynak.Anahtar == satir.Kaynak.Anahtar)
        {
            DetayiKapat();
            return;
        }

        // The row is selected, old items cleared and loading shown before any request, so the
        // panel opens at once.
        Sec(satir);
        Kalemler.ReplaceAll(System.Array.Empty<TeklifKalemSatir>());
        KalemHatasi = null;
        KalemlerYukleniyor = true;
        DurumlariTazele();

        // Quotes that cannot reach their items get a fixed message and no request is made.
        if (!satir.Kaynak.KalemlereGidilebilir)
        {
            KalemlerYukleniyor = false;
            KalemHatasi = "Bu teklifin belge serisi eksik; kalemleri getirilemiyor.";
            DurumlariTazele();
            return;
        }

        try
        {
            var bulunan = await _siparisler.GetTeklifKalemlerimAsync(satir.Kaynak.Seri!, satir.Kaynak.Sira, ct);
            ct.ThrowIfCancellationRequested();

            // Bu arada başka teklife geçildiyse eskiyi gösterme.
            if (SeciliTeklif?.Kaynak.Anahtar != satir.Kaynak.Anahtar) return;

            // Reached only if the quote is still selected after the await, so a slower earlier
            // request never overwrites a newer selection.
            Kalemler.ReplaceAll(bulunan.Select(x => new TeklifKalemSatir(x)).ToList());
            KalemlerYukleniyor = false;
        }
        catch (OperationCanceledException)
        {
            // Any cancellation is caught here. The message is shown only if this quote is still
            // open, and ??= keeps an existing message.
            if (SeciliTeklif?.Kaynak.Anahtar == satir.Kaynak.Anahtar)
            {
                KalemlerYukleniyor = false;
                KalemHatasi ??= "Teklif kalemleri getirilemedi. Tekrar deneyin.";
            }
        }
        catch (System.Exception e)
        {
            // Errors from a quote that is no longer selected are dropped so they do not show under
            // another quote.
            if (SeciliTeklif?.Kaynak.Anahtar != satir.Kaynak.Anahtar) return;
            KalemlerYukleniyor = false;
            KalemHatasi = ApiHata.Mesaj(e);
        }
        finally
        {
            // Runs even on the stale-result returns, so the view always gets the final state.
            DurumlariTazele();
        }
    }

    [RelayCommand]
    private void DetayiKapat()
    {
        // Clears the Secili flag on the old row before emptying the panel.
        Sec(null);
        Kalemler.ReplaceAll(System.Array.Empty<TeklifKalemSatir>());
        KalemlerYukleniyor = false;
        KalemHatasi = null;
        DurumlariTazele();
    }

    public void AramayiTemizle() => AramaMetni = string.Empty;

    /// <summary>Seçimi verilen satıra taşır; önceki satırın işareti kalkar.</summary>
    private void Sec(TeklifSatir? satir)
    {
        // Clears the old row first. When the same row is passed again, the flag ends up true.
        if (SeciliTeklif is not null) SeciliTeklif.Secili = false;
        SeciliTeklif = satir;
        if (satir is not null) satir.Secili = true;
    }

    protected override void AramaDegisti() => FiltreyiUygula();

    private void FiltreyiUygula()
    {
        var parcalar = TurkceArama.Parcala(AramaMetni);
        var goruntu = parcalar.Length == 0
            ? _tumu.ToList()
            : _tumu.Where(x => TurkceArama.IcerirHepsi(x.AramaIndeksi, parcalar)).ToList();

        Satirlar.ReplaceAll(goruntu);
        // The total covers visible rows only. For example, a search that leaves quotes of 100 and
        // 50 shows the formatted sum 150.
        GorunenToplam = Bicim.Tl(goruntu.Sum(x => x.Kaynak.GenelToplam));
        DurumlariTazele();
    }

    protected override void DurumlariTazele()
    {
        base.DurumlariTazele();
        OnPropertyChanged(nameof(TeklifBasligi));
        OnPropertyChanged(nameof(GorunenAdet));
        OnPropertyChanged(nameof(GorunenToplam));
        OnPropertyChanged(nameof(KapsamNotuVar));
        OnPropertyChanged(nameof(DetayAcik));
        OnPropertyChanged(nameof(KalemlerBos));
        OnPropertyChanged(nameof(KalemListesiVar));
    }

    /// <summary>Bayi değişince teklifler de kendi kullanıcısına ait — eskisi kalmasın.</summary>
    public void Sifirla()
    {
        // Closes the detail first so the selected row and its items go before the list is emptied.
        DetayiKapat();
        _tumu = System.Array.Empty<TeklifSatir>();
        Satirlar.ReplaceAll(System.Array.Empty<TeklifSatir>());
        DurumuSifirla();
        DurumlariTazele();
    }
}
